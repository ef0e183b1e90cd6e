/*
 * Reports the outcome of a service bypass action on a set of points as a ServiceBypassPointsReply:
 * the points tried, which action was used, and one result for all of them.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class ServiceBypassPointsReply : IPanelReply
    {
        /// <summary>
        /// Action keeps a public setter while the points and the result are fixed. Only the action
        /// can therefore change after construction, and the result still covers the whole list.
        /// </summary>
        public ServiceBypassPointsReply(List<int> attemptedPoints, ServiceBypassActions action, ActionResults actionResult)
        {
            AttemptedPoints = attemptedPoints;
            Action = action;
            ActionResult = actionResult;
        }

        public List<int> AttemptedPoints { get; private set; }
        public ServiceBypassActions Action { get; set; }
        public ActionResults ActionResult { get; private set; }
        
        public PanelReplyTypes ReplyType
        {
            get{ return PanelReplyTypes.ServiceBypassPointsReply;}
        }
    }
}
