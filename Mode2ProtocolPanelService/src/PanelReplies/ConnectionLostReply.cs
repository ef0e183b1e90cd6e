/*
 * Signals a lost connection, carrying no data beyond its ConnectionLost reply type.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class ConnectionLostReply : IPanelReply
    {
        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.ConnectionLost;}
        }
    }
}
