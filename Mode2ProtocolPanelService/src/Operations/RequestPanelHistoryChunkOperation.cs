/*
 * Fetches one block of panel history lying just before the earliest event already cached, stepping
 * backwards through the log. The constructor works out the start and count, trimming the block at
 * event 0; GetCommand sends them, and DecodeReply passes them to the driver, then keeps only
 * events below the earliest cached number and sets AllRetrieved from that filtering. The object
 * returned is the driver's own reply, changed in place.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using System;
    using System.Linq;
    using System.Reflection;

    using log4net;

    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestPanelHistoryChunkOperation : OperationBase
    {
        readonly int _earliestCachedEventNumber;
        readonly int _count;
        readonly IEventLogDataParser _eventLogDataParser;
        readonly int _startingEventNumber;
        /// <summary>
        /// In a static field initializer the current method is the type initializer, so
        /// DeclaringType names this class for the logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public RequestPanelHistoryChunkOperation(
            IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int earliestCachedEventNumber, int count, IEventLogDataParser eventLogDataParser)
            : base(connection, firmwareDriver, sessionLog)
        {
            _earliestCachedEventNumber = earliestCachedEventNumber;
            _count = count;
            // Steps back by count from the earliest cached event, floored at 0: earliest 100 with
            // count 50 gives start 50; earliest 30 with count 50 gives max(0, -20) = 0.
            _startingEventNumber = Math.Max(0, _earliestCachedEventNumber - count);
            Logger.Info(string.Format("RequestPanelHistoryChunkOperation. EarliestCachedEventNumber: {0}, Count: {1}, StartingEventNumber:{2}", _earliestCachedEventNumber, count, _startingEventNumber));
            // When the block starts at 0 the count becomes exactly the number of events below the
            // earliest cached one, so earliest 30 asks for events 0 to 29 rather than 50 events;
            // earliest 0 gives a count of 0.
            if (_startingEventNumber == 0)
            {
                _count = _earliestCachedEventNumber;
            }
            _eventLogDataParser = eventLogDataParser;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPanelHistoryCommand(_startingEventNumber, _count);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            var decoded = FirmwareDriver.DecodeRequestPanelHistoryReply(
                reply, _eventLogDataParser, _startingEventNumber, _count);
            
            // filter out events
            var reply2 = decoded as PanelHistoryReply;
            // Events at or above the earliest cached number are already held, so the list named
            // toIgnore collects only those below it, and that list is what the reply keeps.
            var toIgnore = reply2.HistoryEvents
                .Where(x => x.EventNumber < _earliestCachedEventNumber)
                .ToList();
            
            Logger.Info(string.Format("reply: {0} not cached: {1}", reply2.HistoryEvents.Count, toIgnore.Count));
            // True when the filter dropped at least one event, i.e. the reply reached into the
            // cached range; start 50, count 50 with events 50–99 against earliest 100 drops
            // nothing and gives false, as does an empty reply.
            reply2.AllRetrieved = 
                toIgnore.Count != reply2.HistoryEvents.Count;
            // Replaces the events in place; reply2 and decoded are the same object, so the
            // returned reply carries only the filtered events.
            reply2.HistoryEvents = toIgnore;
            
            Logger.Info(string.Format("All history retrieved: {0}", reply2.AllRetrieved));

            Logger.Info(string.Format("DecodeReply {0}", decoded.ReplyType));
            // Same cast as above, so the events logged here are already the filtered ones.
            var reply1 = decoded as PanelHistoryReply;
            if (reply1 != null)
            {
                Logger.Info("Events:\n" + string.Join("\n", reply1.HistoryEvents));
            }
            return decoded;
        }

        public override string SessionLogDescription
        {
            get
            {
                // The range end is start + count − 1, e.g. start 0 with count 30 logs "0 to 29"; a
                // count of 0 shows an end one below the start.
                return string.Format(
                    "Get Panel History Chunk {0} events from  {1} to {2}", 
                        _count,
                        _startingEventNumber, 
                        _startingEventNumber + _count - 1);
            }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "GetPanelHistoryChunk"; }
        }
    }
}
