/*
 * Reports the outcome of an unbypass attempt as an UnbypassPointsReply: the point numbers that
 * were tried and one ActionResults value for all of them.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class UnbypassPointsReply : IPanelReply
    {
        /// <summary>
        /// A single result covers the whole list, so there is no outcome for each point separately.
        /// Both values are fixed once the reply is constructed.
        /// </summary>
        public UnbypassPointsReply(List<int> attemptedPoints, ActionResults actionResult)
        {
            AttemptedPoints = attemptedPoints;
            ActionResult = actionResult;
        }

        public List<int> AttemptedPoints { get; private set; }

        public ActionResults ActionResult { get; private set; }
        
        public PanelReplyTypes ReplyType
        {
            get{ return PanelReplyTypes.UnbypassPointsReply;}
        }
    }
}
