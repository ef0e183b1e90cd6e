/*
 * Requests panel history events newer than the last one already known, asking for a count of 255
 * from a starting number. The start is fixed and logged in the constructor, GetCommand sends it,
 * and DecodeReply hands the raw bytes and the event-log parser straight to the firmware driver,
 * returning the driver's reply without wrapping it.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using log4net;

    using System.Reflection;

    using Interfaces;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestNewerPanelHistoryOperation : OperationBase
    {
        readonly int _lastKnownHistoryEventNumber;
        readonly IEventLogDataParser _eventLogDataParser;
        readonly int _startingEventNumber;
        /// <summary>
        /// In a static field initializer the current method is the type initializer, so
        /// DeclaringType names this class for the logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public RequestNewerPanelHistoryOperation(
            IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int lastKnownHistoryEventNumber, IEventLogDataParser eventLogDataParser)
            : base(connection, firmwareDriver, sessionLog)
        {
            _lastKnownHistoryEventNumber = lastKnownHistoryEventNumber;
            // Zero means nothing is known yet, so history starts at event 0; otherwise it starts
            // just after the last known event, e.g. last known 41 gives a start of 42.
            _startingEventNumber = 
                _lastKnownHistoryEventNumber == 0 ? 
                0 : _lastKnownHistoryEventNumber + 1;
            Logger.Info(string.Format("_startingEventNumber: {0}", _startingEventNumber));
            _eventLogDataParser = eventLogDataParser;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPanelHistoryCommand(_startingEventNumber, 255);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return FirmwareDriver.DecodeRequestPanelHistoryReply(
                reply, _eventLogDataParser);
        }

        public override string SessionLogDescription
        {
            // Shows the last known number, not the starting number actually sent.
            get { return string.Format("Get Panel History after {0}", _lastKnownHistoryEventNumber); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "GetPanelHistoryAfter"; }
        }
    }
}
