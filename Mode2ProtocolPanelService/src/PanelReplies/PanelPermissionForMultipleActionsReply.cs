/*
 * Maps each panel action to whether it is allowed, as a MultiplePanelPermissions reply.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PanelPermissionForMultipleActionsReply : IPanelReply
    {
        public Dictionary<PanelActions, bool> PanelRightsDictionary { get; private set; }

        /// <summary>
        /// Keeps the caller's dictionary. An action missing from it has no entry, so look it up
        /// with TryGetValue rather than the indexer, which throws KeyNotFoundException.
        /// </summary>
        public PanelPermissionForMultipleActionsReply(Dictionary<PanelActions, bool> panelRightsDictionary)
        { PanelRightsDictionary = panelRightsDictionary; }

        public PanelReplyTypes ReplyType
        {
            get
            {
                return PanelReplyTypes.MultiplePanelPermissions;
            }
        }
    }
}
