using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Operations
{
    /// <summary>
    /// Lists the doors configured on the panel.
    /// </summary>
    public class RequestConfiguredDoorsOperation : OperationBase
    {

        public RequestConfiguredDoorsOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestConfiguredDoorsCommand();
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // Shares IdListReply with the area list and is told apart by
            // PanelReplyTypes.ConfiguredDoors.
            return new IdListReply(FirmwareDriver.DecodeRequestConfiguredDoorsReply(reply),
                PanelReplyTypes.ConfiguredDoors);
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Request Configured Doors";

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        public override string OperationTypeName => "RequestConfiguredDoors";
    }
}
