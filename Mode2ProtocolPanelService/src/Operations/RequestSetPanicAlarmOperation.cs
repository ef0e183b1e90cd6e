/*
 * Sends the panel's set-panic-alarm command, which takes no arguments, and turns the decoded
 * outcome into a SuccessOrFailureReply of type SetPanicAlarm. With no fields of its own, the class
 * keeps the base hash, and its type name matches its log description.
 */
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class RequestSetPanicAlarmOperation : OperationBase
    {
        public RequestSetPanicAlarmOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog) : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestSetPanicAlarmCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // Passing this ties the reply back to the operation that produced it.
            return new SuccessOrFailureReply(FirmwareDriver.DecodeRequestSetPanicAlarmReply(reply), PanelReplyTypes.SetPanicAlarm, this);
        }

        public override string SessionLogDescription
        {
            get { return "Request Set Panic Alarm"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Active; }
        }

        public override string OperationTypeName
        {
            get { return "Request Set Panic Alarm"; }
        }
    }
}
