using log4net;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Operations
{
    /// <summary>
    /// Single request with no parameters, so equality and hashing fall back to OperationTypeName.
    /// </summary>
    public class RequestAlarmMemorySummaryOperation : OperationBase
    {
        public RequestAlarmMemorySummaryOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            // Takes no arguments; the same command is sent every time.
            return FirmwareDriver.RequestAlarmMemorySummaryCommand();
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The driver decodes the raw bytes, and the result is wrapped for the caller.
            return new AlarmMemorySummaryReply(FirmwareDriver.DecodeAlarmMemorySummaryReply(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Alarm Memory Summary";

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Read;

        public override string OperationTypeName => "AlarmMemorySummary";
    }
}
