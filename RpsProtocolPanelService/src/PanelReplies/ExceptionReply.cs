/*
 * Holds an exception and the failed operation's name in the shape of a panel reply, built from an
 * empty message so no panel data stands behind it. After ValidateReply marks it valid, ReplyType
 * is Exception, and both text methods return that enum name, not the exception's message.
 */
using System;
using ServiceModel.Enumerations;
using Ssi.Utility;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{

    /// <summary>
    /// Simple class to pass Exceptions back to the client
    /// </summary>
    public class ExceptionReply : PanelReplyBase
    {
        public ExceptionReply(IFirmwareDriver firmwareDriver, Exception exception, string operationName ) : base(new byte[0], firmwareDriver)
        {
            Exception = exception;
            OperationName = operationName;
        }    

        public Exception Exception { get; private set; }
        public string OperationName { get; private set; }

        #region Implementation of PanelReplyBase

        protected override void ValidateReply()
        {
            MessageIsValid = true;
        }

        public override string DebugDescription()
        {
            return ReplyType.ToString();
        }

        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.Exception : ReplyTypes.Invalid; }
        }

        public override string ToString()
        {
            return ReplyType.ToString();
        }
        #endregion
    }
}
