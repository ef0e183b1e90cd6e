/*
 * Ties an operation to an exception as a PanelOperationFailed reply, so a consumer can see which
 * request failed and with what error.
 */
using Mode2Protocol.PanelService.Enumerations;
using System;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PanelOperationFailedReply : IPanelReply
    {
        /// <summary>
        /// Neither argument is checked. Both are stored as given and cannot be replaced afterwards.
        /// </summary>
        public PanelOperationFailedReply(IOperation operation, Exception ex)
        {
           Operation = operation;
           Exception = ex;
        }
        
        public Exception Exception { get; private set; }

        public IOperation Operation { get; private set; }

        public PanelReplyTypes ReplyType 
        {
            get
            {
                return PanelReplyTypes.PanelOperationFailed;
            }
        }
    }
}
