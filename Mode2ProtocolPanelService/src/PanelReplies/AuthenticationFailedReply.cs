/*
 * Signals a failed authentication as a reply that carries no data beyond its AuthenticationFailed
 * type.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AuthenticationFailedReply : IPanelReply
    {
        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.AuthenticationFailed;}
        }
    }
}
