/*
 * Requests the panel's current time and wraps the firmware driver's decoded result in a panel-time
 * reply. It takes no parameters, so every instance sends the same command, and it is classed as a
 * description operation rather than a status one.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestPanelTimeOperation : OperationBase
    {
        public RequestPanelTimeOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPanelTimeCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new PanelTimeReply(FirmwareDriver.DecodeRequestPanelTimeReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Request Panel Time"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "Request Panel Time"; }
        }
    }
}
