/*
 * Requests the status of the panel's outputs and wraps the decoded result in an output-status
 * reply. Unlike the door-status request, the int-keyed dictionary of configured outputs doesn't
 * shape the command, which takes no arguments; it is given only to the decoder, so the reply is
 * read against that set of outputs.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using System.Collections.Generic;

    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestOutputStatusOperation : OperationBase
    {
        private readonly Dictionary<int, string> _configuredOutputs;

        public RequestOutputStatusOperation(
            IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, Dictionary<int, string> configuredOutputs)
            : base(connection, firmwareDriver, sessionLog)
        {
            // Stored as given and read only at decode time, so it must hold the outputs wanted by
            // then.
            _configuredOutputs = configuredOutputs;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestOutputStatusCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new OutputStatusReply(FirmwareDriver.DecodeOutputStatusReply(reply, _configuredOutputs));
        }

        public override string SessionLogDescription
        {
            get { return "Output Status"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelStatus; }
        }

        public override string OperationTypeName
        {
            get { return "OutputStatus"; }
        }
    }
}
