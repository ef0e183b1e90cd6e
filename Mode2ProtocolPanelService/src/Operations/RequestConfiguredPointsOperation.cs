/*
 * Builds the panel request for the list of configured points and turns the panel's answer into an
 * ID-list reply tagged as configured points. The firmware driver builds the command and decodes
 * the bytes; this class only pairs those steps and names them for the session log, and it holds no
 * state of its own.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestConfiguredPointsOperation : OperationBase
    {
        public RequestConfiguredPointsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestConfiguredPointsCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            var points = FirmwareDriver.DecodeRequestConfiguredPointsReply(reply);
            // The ConfiguredPoints tag is what separates this from the configured-outputs reply,
            // which uses the same IdListReply type.
            return new IdListReply(points, PanelReplyTypes.ConfiguredPoints);
        }

        public override string SessionLogDescription
        {
            get { return "Request Configured Points"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "RequestConfiguredPoints"; }
        }
    }
}
