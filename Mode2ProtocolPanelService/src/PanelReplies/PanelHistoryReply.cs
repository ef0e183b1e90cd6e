/*
 * Gathers history events, together with a flag saying whether all of them have been retrieved, as
 * a PanelHistoryReply.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PanelHistoryReply : IPanelReply
    {
        /// <summary>
        /// The list starts empty rather than null, so events can be added right away, and
        /// AllRetrieved starts false.
        /// </summary>
        public PanelHistoryReply()
        {
            HistoryEvents = new List<HistoryEvent>();
        }
        public List<HistoryEvent> HistoryEvents { get; set; }
        public bool AllRetrieved { get; set; }
        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.PanelHistoryReply;}
        }
    }
}
