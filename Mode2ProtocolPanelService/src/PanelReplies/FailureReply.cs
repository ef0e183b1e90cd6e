/*
 * Describes a failure as a Failure reply, with an operation name, a message and an exception that
 * may be null. All three are set after construction.
 */
using System;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class FailureReply : IPanelReply
    {
        public string OperationName { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }

        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.Failure;}
        }
    }
}
