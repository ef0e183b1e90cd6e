/*
 * Requests the panel's overall status and wraps the firmware driver's decoded result in a
 * panel-status reply. It takes no parameters, so every instance sends the same command; it is
 * classed as a panel-status operation.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestPanelStatusOperation : OperationBase
    {
        public RequestPanelStatusOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPanelStatusCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new PanelStatusReply(FirmwareDriver.DecodeRequestPanelStatusReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Request Panel Status"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelStatus; }
        }

        public override string OperationTypeName
        {
            get { return "RequestPanelStatus"; }
        }
    }
}
