/*
 * Carries a date and time as a PanelTime reply. The value cannot change after construction.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PanelTimeReply : IPanelReply
    {
        public PanelTimeReply(System.DateTime panelTime) { PanelTime = panelTime; }

        public System.DateTime PanelTime { get; private set; }

        public PanelReplyTypes ReplyType
        {
            get{ return PanelReplyTypes.PanelTime;}
        }
    }
}
