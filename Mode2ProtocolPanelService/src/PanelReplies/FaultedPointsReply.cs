/*
 * Lists the numbers of faulted points as a FaultedPoints reply.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class FaultedPointsReply : IPanelReply
    {
        /// <summary>
        /// Stores the caller's list reference without copying or checking it. An empty list gives a
        /// reply with no point numbers.
        /// </summary>
        public FaultedPointsReply(List<int> faultedPoints)
        {
            FaultedPoints = faultedPoints;
        }

        public List<int> FaultedPoints { get; private set; }

        public PanelReplyTypes ReplyType
        {
            get{ return PanelReplyTypes.FaultedPoints;}
        }
    }
}
