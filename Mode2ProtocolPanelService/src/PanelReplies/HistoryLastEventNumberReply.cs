/*
 * Carries one history event number as a LastHistoryNumber reply. The get-only property makes it
 * unchangeable after construction.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class HistoryLastEventNumberReply : IPanelReply
    {
        public int LastHistoryNumber { get; }  

        public HistoryLastEventNumberReply(int lastHistoryNumber)
        {
            LastHistoryNumber = lastHistoryNumber;
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.LastHistoryNumber; }
        }
    }
}
