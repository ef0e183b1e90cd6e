/*
 * Holds per-action rights as lists of numbers, plus one flag for outputs, in a BatchUserRights
 * reply. Its members are a subset of the rights in BatchRightsAndConfigurationReply, without that
 * class's configured-item lists.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class BatchUserRightsReply : IPanelReply
    {
        /// <summary>
        /// The lists have no initializer, so an unassigned right reads as null rather than as an
        /// empty list.
        /// </summary>
        public List<int> ArmRights { get;set; }
        public List<int> DisarmRights { get; set; }
        public List<int> GetAlarmEventRights { get; set; }
        public List<int> PerimeterArmRights{ get; set; }
        public List<int> ViewAreasRights { get; set; }
        public List<int> CyclDoorRights { get; set; }
        public List<int> SecureDoorRights { get; set; }
        public List<int> UnlockDoorRights { get; set; }
        public bool OutputRights { get; set; }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.BatchUserRights; }
        }
    }
}
