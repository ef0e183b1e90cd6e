/*
 * Builds the command that ends the panel session. It turns the panel's answer into a
 * success-or-failure reply tagged as a session termination.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Mode2Protocol.PanelService.Enumerations;
    using Mode2Protocol.PanelService.Interfaces;
    using Mode2Protocol.PanelService.PanelReplies;
    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class TerminateSessionOperation : OperationBase
    {
        public TerminateSessionOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            // The connection's reply timeout drops to one second before the command bytes are
            // produced. Nothing here restores the earlier value, so the shared connection keeps
            // this timeout after the call.
            Connection.TimeoutMilliseconds = 1000;
            return FirmwareDriver.TerminateSessionCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The driver reduces the raw reply to an action result. Passing this operation lets
            // the reply refer back to the operation that produced it.
            return new SuccessOrFailureReply(FirmwareDriver.DecodeTerminateSessioinReply(reply), PanelReplyTypes.TerminateSession, this);
        }

        public override string SessionLogDescription
        {
            get { return "Terminate Session"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.INDIVIDUAL; }
        }

        public override string OperationTypeName
        {
            get { return "TerminateSession"; }
        }
    }
}
