/*
 * Signals a refused request as a NotAuthorized reply, with an optional message that callers set
 * after construction.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class NotAuthorizedReply : IPanelReply
    {
        public string Message { get; set; }
        
        public PanelReplyTypes ReplyType
        {
            get{ return PanelReplyTypes.NotAuthorized;}
        }
    }
}
