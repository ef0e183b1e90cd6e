using System;
using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class BatchMultiPanelInfo
    {
        public Dictionary<PanelActions, PanelActionRights> ActionRights { get; set; }
        public DateTime PanelTime { get; set; }
        public ModuleUidInfoC moduleUidInfo { get; set; }
        public PanelProductIDandVerInfoC panelProductIDandVerInfo { get; set; }
    }
}
