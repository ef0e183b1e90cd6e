/*
 * Builds the panel request for the list of configured outputs and turns the panel's answer into an
 * ID-list reply tagged as configured outputs. The firmware driver supplies both the command bytes
 * and the decoding, so this class only pairs them and labels the exchange for the session log. It
 * takes no parameters beyond the base ones, so every instance sends the same command.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestConfiguredOutputsOperation : OperationBase
    {
        public RequestConfiguredOutputsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestConfiguredOutputsCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            var outputs = FirmwareDriver.DecodeRequestConfiguredOutputsReply(reply);
            // The same IdListReply type also carries configured points, so the ConfiguredOutputs
            // tag is what tells consumers which list this is.
            return new IdListReply(outputs, PanelReplyTypes.ConfiguredOutputs);
        }

        public override string SessionLogDescription
        {
            get { return "Request Configured Outputs"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "RequestConfiguredOutputs"; }
        }
    }
}
