/*
 * Builds the firmware command that asks the panel for its last history event number, and turns the
 * raw reply into a HistoryLastEventNumberReply. Both steps are delegated to the firmware driver.
 */
using ServiceModel.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Interfaces;
using System.Reflection;
using Mode2Protocol.PanelService.PanelReplies;
using log4net;

namespace Mode2Protocol.PanelService.Operations
{
    public class RequestPanelLastEventNumberOperation : OperationBase
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public RequestPanelLastEventNumberOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog) : base(connection, firmwareDriver, sessionLog)
        {
        }

        /// <summary>
        /// The command bytes come unchanged from the firmware driver, so their layout depends on
        /// which driver was passed to the constructor.
        /// </summary>
        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPanelLastHistoryNumberCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The driver decodes the raw bytes. The value is logged at info level before being
            // wrapped in the reply object.
            var firstHistoryEventNumber = FirmwareDriver.DecodeRequestPanelLastHistoryNumberReply(reply);
            Log.Info($"RequestPanelLastEventNumber reply is {firstHistoryEventNumber}");
            return new HistoryLastEventNumberReply(firstHistoryEventNumber);
        }

        public override string SessionLogDescription => "Get Last Event Number";
        public override OperationTypes OperationType => OperationTypes.PanelHistory;
        public override string OperationTypeName => "GetPanelHistory";
    }
}
