using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class AlarmEventDetailCollection
    {
        public AlarmEventDetailCollection()
        {
            AlarmEvents = new List<AlarmEventDetail>();
        }

        public AlarmMemoryPriorities AlarmPriority { get; set; }
        public List<AlarmEventDetail> AlarmEvents { get; set; }
    }
}
