/*
 * Requests the list of points currently faulted and wraps the firmware driver's decoded result in
 * a faulted-points reply. It takes no parameters, so every instance sends the same command, and it
 * is classed as a panel-status operation rather than a description one.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestFaultedPointsOperation : OperationBase
    {
        public RequestFaultedPointsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestFaultedPointsCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new FaultedPointsReply(FirmwareDriver.DecodeRequestFaultedPointsReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Faulted Points"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelStatus; }
        }

        public override string OperationTypeName
        {
            get { return "FaultedPoints"; }
        }
    }
}
