/*
 * Answers whether a single panel action is allowed, as a PanelPermissions reply.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PanelPermissionForActionReply : IPanelReply
    {
        public PanelActions PanelAction { get; private set; }
        public bool IsAllowed { get; private set; }

        /// <summary>
        /// The areaAction argument becomes PanelAction. Any PanelActions value is accepted, and
        /// both values are fixed once the reply is constructed.
        /// </summary>
        public PanelPermissionForActionReply(PanelActions areaAction, bool isAllowed)
        {
            PanelAction = areaAction;
            IsAllowed = isAllowed;
        }

        public PanelReplyTypes ReplyType 
        {
            get
            {
                return PanelReplyTypes.PanelPermissions;
            }
        }
    }
}
