/*
 * Bundles several kinds of panel information in one BatchMultiPanelInfo reply: action rights,
 * panel time, point lists per area, product and version details, and module identifiers.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class BatchMultiPanelInfoReply : IPanelReply
    {
        /// <summary>
        /// Only the product/version and module objects are created here. ActionRights and
        /// PointsInAreaList stay null, and PanelTime stays at DateTime's default, until a caller
        /// sets them.
        /// </summary>
        public BatchMultiPanelInfoReply()
        {
            panelProductIDandVerInfo = new PanelProductIDandVerInfoC();
            moduleUidInfo = new ModuleUidInfoC();
        }
        public Dictionary<PanelActions, PanelActionRights> ActionRights { get; set; }
        public System.DateTime PanelTime { get; set; }
        public List<PointsInAreaReply> PointsInAreaList { get; set; }
        public PanelProductIDandVerInfoC panelProductIDandVerInfo { get; set; }
        public ModuleUidInfoC moduleUidInfo { get; set; }
        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.BatchMultiPanelInfo;}
        }
    }
}
