using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class BatchMultiPanelStatus
    {
        public PanelStatus panelStatus { get; set; }
        public AreaStatusCollection AreaStatusCollection { get; set; }
        public DoorStatusCollection DoorStatusCollection { get; set; }
        public OutputStatusCollection OutputStatusCollection { get; set; }
        public PointStatusCollection PointStatusCollection { get; set; }
        public Dictionary<AlarmMemoryPriorities, int> alarmPrioritySummary { get; set; }
        public ModuleNetworkStateInfoC moduleNetworkStateInfo { get; set; }
    }
}
