/*
 * Combines the numbers of configured areas, doors, outputs and points with per-action rights lists
 * in one BatchRightsAndConfiguration reply. A single message can therefore describe both which
 * items exist and which actions are permitted on them.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class BatchRightsAndConfigurationReply : IPanelReply
    {
         /// <summary>
         /// Every member is settable and has no initializer, so any list left unassigned is null,
         /// and consumers must check for that before iterating.
         /// </summary>
         public List<int> ConfiguredAreas { get; set; }
        public List<int> ConfiguredDoors { get; set; }
        public List<int> ConfiguredOutputs { get; set; }
        public List<int> ConfiguredPoints { get; set; }

        public List<int> ArmRights { get;set; }
        public List<int> DisarmRights { get; set; }
        public List<int> GetAlarmEventRights { get; set; }
        public List<int> PerimeterArmRights{ get; set; }
        public List<int> ViewAreasRights { get; set; }
        public List<int> ResetSensorsRights { get; set; }
        public List<int> CyclDoorRights { get; set; }
        public List<int> SecureDoorRights { get; set; }
        public List<int> UnlockDoorRights { get; set; }
        /// <summary>
        /// Output rights are a single flag, whereas every other right in this class is a list of
        /// numbers.
        /// </summary>
        public bool OutputRights { get; set; }
        public List<int> ViewPointsRights { get; set; }
        public List<int> BypassPointRights { get; set; }
        public List<int> UnbypassPointRights { get; set; }
        public List<int> IsolatePointRights { get; set; }
        public List<int> UnIsolatePointRights { get; set; }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.BatchRightsAndConfiguration; }
        }
    }
}
