using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ServiceModel.Model
{
    /// <summary>
    /// OutputStatusList holds the off-board outputs; the three fixed outputs (relays A, B and C, or
    /// bell, strobe and buzzer) are kept apart and are null when the panel has none.
    /// </summary>
    public class OutputStatusCollection
    {
        public OutputStatusCollection(List<OutputStatus> outputStatuses) : this(outputStatuses, null, null, null)
        {
        }

        public OutputStatusCollection(List<OutputStatus> outputStatuses, OutputStatus relayAStatus, OutputStatus relayBStatus, OutputStatus relayCStatus)
        {
            InternalOutputStatusList = outputStatuses ?? new List<OutputStatus>();
            OutputStatusList = InternalOutputStatusList.AsReadOnly();
            RelayAStatus = relayAStatus;
            RelayBStatus = relayBStatus;
            RelayCStatus = relayCStatus;
        }

        public ReadOnlyCollection<OutputStatus> OutputStatusList { get; private set; }
        public List<OutputStatus> InternalOutputStatusList { get; private set; }
        public int NumberOfOffboardOutputs { get { return InternalOutputStatusList.Count; } }
        public OutputStatus RelayAStatus { get; private set; }
        public OutputStatus RelayBStatus { get; private set; }
        public OutputStatus RelayCStatus { get; private set; }
    }
}
