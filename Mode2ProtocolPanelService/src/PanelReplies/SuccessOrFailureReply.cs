/*
 * Reports an operation's result under a reply type chosen by the caller, with an optional message
 * set after construction.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    
    public class SuccessOrFailureReply : IPanelReply
    {            
        public SuccessOrFailureReply(ActionResults actionResults, PanelReplyTypes panelReplyType, IOperation operation)
        {
            ActionResult = actionResults;
            ReplyType = panelReplyType;
            Operation = operation;
        }
        
        public ActionResults ActionResult { get; set; }
        /// <summary>
        /// Success is worked out from ActionResult rather than stored. It is true only when the
        /// integer value of ActionResult equals 255, so 255 gives true, while 0 or any other value
        /// gives false.
        /// </summary>
        public bool Success { get { return (int)ActionResult == 255; } }
        public string Message { get; set; }
        public IOperation Operation { get; set; }
        public PanelReplyTypes ReplyType { get; private set; }
    }
}
