/*
 * Connects one panel through a shared connection and firmware driver, and serves the panel service
 * interface by turning each request into an operation object. Asynchronous requests go into a
 * PriorityQueue, either once or repeatedly through a Scheduler built on that same queue. The
 * QueueProcessor drains the queue and hands each reply to QueueProcessorDataArrived, which turns
 * it into one of the typed events. Synchronous requests stop the processor, run one operation on a
 * pool thread under a timeout, and then restart the processor. The connect path connects, logs in,
 * checks the product id and authenticates the user, then queues the user name and point metadata
 * blocks that fill the shared point table. Disconnect, the connection-lost handler and Dispose
 * each tear down the scheduler, processor and queue in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Core.Enumerations;
using log4net;
using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.Operations;
using RpsProtocol.PanelService.PanelReplies.ReplyModel;
using RpsProtocol.PanelService.PanelReplies;
using RpsProtocol.PanelService.Queue;
using RpsProtocol.PanelService.Schedule;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;
using Utility = Ssi.Utility.Utilities;

namespace RpsProtocol.PanelService
{
    /// <summary>
    /// After Dispose, Scheduler, the queue processor and the queue are null. Disconnect then skips
    /// the scheduler clear and the hangup, and only terminates the connection.
    /// </summary>
    public class ServiceProvider : IPanelServiceProvider, IDisposable
    {
        /// <summary>
        /// Every operation built in this class receives this connection. Its TimeoutMilliseconds
        /// sets the synchronous wait, and Disconnect terminates it.
        /// </summary>
        private readonly IConnection _connection;
        private readonly ProductIds _productId;
        /// <summary>
        /// This queue is shared by the processor, which takes operations from it, and by the
        /// Scheduler. It is not readonly because Dispose sets it to null.
        /// </summary>
        private PriorityQueue _queue;
        /// <summary>
        /// Dispose sets this to null. MakeSynchronousCall copies it into a local before deferring a
        /// restart.
        /// </summary>
        private QueueProcessor _queueProcessor;
        /// <summary>
        /// Holds the constructor's passcode padded to six characters. It goes to the firmware
        /// driver factory, the connect operation and both login operations.
        /// </summary>
        private readonly string _rpsPasscode;
        private readonly byte _userType;
        /// <summary>
        /// Indexed directly by point number, 0 to 247. Each entry holds a placeholder until a
        /// metadata block reply replaces it. Every point status and point list built here reads its
        /// metadata from this table.
        /// </summary>
        private readonly PointMetaData[] _pointMetadataList;
        private readonly IFirmwareDriver _firmwareDriver;
        private readonly ISessionLog _sessionLog;
        private readonly string _userPasscode;
        /// <summary>
        /// AuthenticateUser accepts the panel's answer only if the returned user index appears in
        /// this list.
        /// </summary>
        private readonly List<int> _userIndexes;
        /// <summary>
        /// Looked up once from the product id. Its counts of areas, doors, points and off-board
        /// outputs bound every loop and filter below.
        /// </summary>
        private readonly PanelTypeFeatures _panelTypeFeatures;

        /// <summary>
        /// Set to null by Dispose. The periodic Request methods and the Terminate methods call it
        /// without a null check.
        /// </summary>
        public IScheduler Scheduler { get; private set; }
        public Dictionary<int, string> ConfiguredAreaNames { get; } = new Dictionary<int, string>();
        /// <summary>
        /// Keyed by user number. SetUserNames and user metadata replies both write it, and only the
        /// replies raise UserNameChanged.
        /// </summary>
        public Dictionary<int, string> ConfiguredUserNames { get; } = new Dictionary<int, string>();
        public Dictionary<int, string> ConfiguredDoorNames { get; } = new Dictionary<int, string>();
        public Dictionary<int, string> ConfiguredOutputNames { get; } = new Dictionary<int, string>();
        public Dictionary<int, PointDetail> ConfiguredPointDetails { get; } = new Dictionary<int, PointDetail>();
        /// <summary>
        /// Returns a new PanelProtocolVersions object on every read.
        /// </summary>
        public PanelProtocolVersions ProtocolVersions => new PanelProtocolVersions();

        /// <summary>
        /// These caches start empty, so description lookups return "" and the action-rights lists
        /// are empty until the Set methods replace them.
        /// </summary>
        private IList<AreaDetail> _areaDetailsFromCache = new List<AreaDetail>();
        private IList<DoorDetail> _doorDetailsFromCache = new List<DoorDetail>();
        private IList<OutputDetail> _outputDetailsFfomCache = new List<OutputDetail>();
        private IList<PointDetail> _pointDetailsFromCache = new List<PointDetail>();
        /// <summary>
        /// This one instance is returned inside every ProtocolFeatures from a successful connect.
        /// Its UserIndex is overwritten on each connect.
        /// </summary>
        private readonly PanelFeatures _panelFeatures = new PanelFeatures { SilenceAlarms = true, SupportsConfiguredUserNames = true };

        /// <summary>
        /// passcode must not be null, because PadLeft is called on it. All collaborators are
        /// created here, so the object is ready to queue work as soon as it is built.
        /// </summary>
        public ServiceProvider(IConnection connection, ProductIds productId, String passcode, byte userType, IEncodingService encodingService, ISessionLog sessionLog, string userPasscode, List<int> userIndexes)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("Instantiating ServiceProvider - connection: {0}, productId: {1}, userType: {2}, encodingService: {3}", connection, productId, userType, encodingService);
            }

            //Init Point DB
            _pointMetadataList = new PointMetaData[248];
            
            // Fills all 248 slots so that any point number from 0 to 247 can be used as an index
            // before metadata arrives.
            for (var index = 0; index < 248; index++)
            {
                // "~" is the marker the metadata handler searches for to decide whether loading is
                // complete. The area is 0 and the point is not configured until real data replaces
                // the entry.
                _pointMetadataList[index] = new PointMetaData(index, 0, "~", false);
            }

            _connection = connection;
            _productId = productId;
            _sessionLog = sessionLog;
            _userPasscode = userPasscode;
            _userIndexes = userIndexes;
            // A single generator is created and handed to the firmware driver, so every operation
            // built on that driver draws from the same sequence.
            var sequenceNumberGenerator = new SequenceNumberGenerator();
            // Shorter passcodes gain leading zeros, so "4321" becomes "004321". Passcodes of six
            // or more characters pass through unchanged.
            _rpsPasscode = passcode.PadLeft(6, '0');
            _userType = userType;
            _panelTypeFeatures = new PanelTypeFeaturesProvider().GetFeatures(_productId);
            _firmwareDriver = FirmwareDriverFactory.GetFirmwareDriver(productId, _connection, encodingService, sequenceNumberGenerator, _sessionLog, _rpsPasscode);
            _queue = new PriorityQueue();
            // The processor and the Scheduler created below are both built on this one queue.
            _queueProcessor = new QueueProcessor(_queue, new PanelTimeOperation(_connection, _firmwareDriver, _sessionLog));
            // These handlers are attached before any operation is queued, so no reply from the
            // login-time queueing is missed.
            _queueProcessor.DataArrived += QueueProcessorDataArrived;
            _queueProcessor.ConnectionLost += QueueProcessorConnectionLost;
            _queueProcessor.PanelOperationFailed += QueueProcessorPanelOperationFailed;
            Scheduler = new Scheduler(_queue);
        }

        private void QueueProcessorPanelOperationFailed(IOperation operation, string message)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("QueueProcessorCommunicationError - message: {0}", message);
            }

            //Try again
            if (operation is PointStatusForBlockOperation)
            {
                // A failed block status read goes back into the queue at Low priority and is not
                // reported. Every other failure reaches PanelOperationFailed subscribers with the
                // operation's type name and the message.
                _queue.Enqueue(operation, QueuePriorities.Low);
            }
            else //Send error to client
            {
                if (PanelOperationFailed != null)
                {
                    PanelOperationFailed(operation.OperationTypeName, message);
                }
            }
        }

        /// <summary>
        /// Teardown after a lost link. The scheduler is cleared first, the processor is stopped,
        /// and only then is the queue emptied and subscribers told.
        /// </summary>
        private void QueueProcessorConnectionLost(string message)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("QueueProcessorConnectionLost - message: {0}", message);
            }

            if (Scheduler != null)
            {
                Scheduler.Clear();
            }

            // Blocks, polling every 100 ms, until the processor reports that it is no longer
            // running.
            WaitForQueueProcessorToStop();

            if (_queue != null)
            {
                // The queue is emptied only after the processor has stopped, so no queued
                // operation is taken out during the clear.
                _queue.Clear();
            }

            if (ConnectionLost != null)
            {
                ConnectionLost(message);
            }
        }

        /// <summary>
        /// replyIsValid is only logged. Each case casts the reply with as, and raises nothing when
        /// the cast gives null or no one subscribes. Reply types without a case are ignored.
        /// </summary>
        private void QueueProcessorDataArrived(bool replyIsValid, IPanelReply reply)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("QueueProcessorDataArrived - valid reply: {0}", replyIsValid);
            }

            switch (reply.ReplyType)
            {
                case ReplyTypes.PanelStatus:
                    var panelStatusReply = reply as PanelStatusReply;
                    if (PanelStatusArrived != null && panelStatusReply != null)
                    {
                        // Copies each status flag from the reply, in the constructor's order, into
                        // a new PanelStatus.
                        PanelStatusArrived(new PanelStatus(
                            panelStatusReply.FirmwareVersion,
                            panelStatusReply.ProductId,
                            panelStatusReply.DualPhoneLines,
                            panelStatusReply.ResetPinLockedDown,
                            panelStatusReply.D5200Responding,
                            panelStatusReply.LogThresholdExceeded,
                            panelStatusReply.LogOverflow,
                            panelStatusReply.PointBusFailure,
                            panelStatusReply.ValidLocalAccess,
                            panelStatusReply.RfReceiveTrouble,
                            panelStatusReply.FailedToCallRps,
                            panelStatusReply.UserCodeTamper,
                            panelStatusReply.SdiFailure,
                            panelStatusReply.CommunicationsFailed,
                            panelStatusReply.AcFailure,
                            panelStatusReply.BatteryState,
                            panelStatusReply.PifCrcFailure,
                            panelStatusReply.PhoneLineFailure,
                            panelStatusReply.ExtraRfPoint));
                    }
                    break;
                case ReplyTypes.PanelTime:
                    var panelTimeReply = reply as PanelTimeReply;
                    if (panelTimeReply != null && PanelTimeArrived != null)
                    {
                        PanelTimeArrived(panelTimeReply.PanelTime);
                    }
                    break;
                case ReplyTypes.AreaStatus:
                    var areaStatusReply = reply as AreaListStatusReply;
                    if (areaStatusReply != null && AreaStatusArrived != null)
                    {
                        // Uses the same builder as RequestAreaStatusSynchronous, so queued and
                        // direct replies carry the same cached descriptions.
                        AreaStatusArrived(BuildAreaStatusCollection(areaStatusReply));
                    }
                    break;
                case ReplyTypes.DoorStatus:
                    var doorListStatusReply = reply as DoorListStatusReply;
                    if (doorListStatusReply != null && DoorStatusArrived != null)
                    {
                        DoorStatusArrived(BuildDoorStatusCollection(doorListStatusReply));
                    }
                    break;
                case ReplyTypes.OutputStatus:
                    var outputListStatusReply = reply as OutputListStatusReply;
                    if (outputListStatusReply != null && OutputStatusArrived != null)
                    {
                        OutputStatusArrived(BuildOutputStatusCollection(outputListStatusReply));
                    }
                    break;
                case ReplyTypes.PointMetadataForBlock:
                    var pointMetadataForBlockReply = reply as PointMetadataForBlockReply;
                    // Only a valid reply updates the table. Each entry overwrites the slot at its
                    // own point number.
                    if (pointMetadataForBlockReply != null && pointMetadataForBlockReply.MessageIsValid)
                    {
                        foreach (var pointReply in pointMetadataForBlockReply.PointMetadataReplyList)
                        {
                            // The reply's area is shifted by one, so area 0 is stored as 1. A
                            // point counts as configured when its PointIndexCode is non-zero.
                            _pointMetadataList[pointReply.PointNumber] = new PointMetaData(pointReply.PointNumber, (pointReply.AreaNumber + 1), pointReply.PointText, pointReply.PointIndexCode != 0);
                        }
                    }

                    //Notify listening UIs if PointMetaData Collection is fully Populated(No "~" Present)
                    if (_pointMetadataList.FirstOrDefault(p => p.PointText == "~") == null)
                    {
                        // The scan runs after every metadata reply, valid or not. Once no "~" text
                        // remains, the flag is set and PointMetaDataLoaded is raised on that reply
                        // and again on each later metadata reply.
                        AllPointMetaDataLoaded = true;
                        if (PointMetaDataLoaded != null)
                        {
                            PointMetaDataLoaded();
                        }
                    }
                    break;
                case ReplyTypes.PointStatusForBlock:
                    var pointStatusForBlockReply = reply as PointStatusForBlockReply;
                    if (pointStatusForBlockReply != null && PointStatusArrived != null)
                    {
                        // Each status is paired with the shared table entry at its point number,
                        // so names and areas appear only after that block's metadata has loaded.
                        PointStatusArrived(new PointStatusCollection(pointStatusForBlockReply.PointStatusReplyList.Select(pointStatusReply => new PointStatus(_pointMetadataList[pointStatusReply.PointNumber], pointStatusReply.PointNumber, pointStatusReply.IsBypassable, pointStatusReply.AreaNumber, pointStatusReply.PointCode, pointStatusReply.LoopStatus, pointStatusReply.HasAlarm, pointStatusReply.HasFireAlarm, pointStatusReply.HasTrouble, pointStatusReply.HasFireTrouble, pointStatusReply.PointState)).ToList()));
                    }
                    break;
                case ReplyTypes.PointStatusForSinglePoint:
                    var pointStatusForSinglePointReply = reply as PointStatusForSinglePointReply;
                    if (pointStatusForSinglePointReply != null && SinglePointStatusArrived != null)
                    {
                        var pointStatusReply = pointStatusForSinglePointReply.PointStatusReply;

                        // Like the block case, the point number indexes the shared metadata table.
                        SinglePointStatusArrived(new PointStatus(_pointMetadataList[pointStatusReply.PointNumber], pointStatusReply.PointNumber, pointStatusReply.IsBypassable, pointStatusReply.AreaNumber, pointStatusReply.PointCode, pointStatusReply.LoopStatus, pointStatusReply.HasAlarm, pointStatusReply.HasFireAlarm, pointStatusReply.HasTrouble, pointStatusReply.HasFireTrouble, pointStatusReply.PointState));
                    }
                    break;
                case ReplyTypes.FaultedPointsList:
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("Received FaultedPointsList");
                    }

                    var faultedPointsReply = reply as FaultedPointsReply;
                    var faultedPoints = new List<PointMetaData>();
                    // The list is filled only when someone subscribes. Point numbers at or beyond
                    // the panel's point count are dropped.
                    if (faultedPointsReply != null && FaultedPointsArrived != null)
                    {
                        foreach (var faultedPoint in faultedPointsReply.FaultededPoints)
                        {
                            // With a 75-point panel, reported numbers 0 to 74 are kept and 75 or
                            // higher are skipped.
                            if (faultedPoint < _panelTypeFeatures.NumberOfPoints)
                            {
                                if (Logger.IsInfoEnabled)
                                {
                                    Logger.InfoFormat("FaultedPoint: Index={0}; Text={1}", faultedPoint, _pointMetadataList[faultedPoint].PointText);
                                }

                                var pointMetadata = _pointMetadataList[faultedPoint];
                                // A new PointMetaData is built from the entry's fields, so
                                // subscribers receive separate objects rather than entries of the
                                // shared table.
                                faultedPoints.Add(new PointMetaData(pointMetadata.PointNumber, pointMetadata.AreaNumber, pointMetadata.PointText, pointMetadata.IsConfigured));
                            }
                        }
                    }

                    // Raised even when nothing passed the filter, with an empty read-only
                    // collection.
                    if (FaultedPointsArrived != null)
                    {
                        FaultedPointsArrived(new ReadOnlyCollection<PointMetaData>(faultedPoints));
                    }
                    break;
                case ReplyTypes.FaultedNotBypassedPointsList:
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("Received FaultedNotBypassedPointsList");
                    }

                    var faultedNotBypassedPointsReply = reply as FaultedNotBypassedPointsReply;
                    var faultedNotBypassedPoints = new List<PointMetaData>();
                    if (faultedNotBypassedPointsReply != null && FaultedNotBypassedPointsArrived != null)
                    {
                        // Uses the same point-count filter and copying as the faulted list,
                        // written as a query.
                        faultedNotBypassedPoints.AddRange(from faultedPointNumber in faultedNotBypassedPointsReply.FaultedPoints where faultedPointNumber < _panelTypeFeatures.NumberOfPoints select _pointMetadataList[faultedPointNumber] into pointMetadata select new PointMetaData(pointMetadata.PointNumber, pointMetadata.AreaNumber, pointMetadata.PointText, pointMetadata.IsConfigured));
                    }

                    if (FaultedNotBypassedPointsArrived != null)
                    {
                        FaultedNotBypassedPointsArrived(new ReadOnlyCollection<PointMetaData>(faultedNotBypassedPoints));
                    }
                    break;
                case ReplyTypes.BypassedPointsList:
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("Received BypassedPointsList");
                    }

                    var bypassedPointsReply = reply as BypassedPointsReply;
                    var bypassedPoints = new List<PointMetaData>();
                    if (bypassedPointsReply != null && BypassedPointsArrived != null)
                    {
                        // Uses the same point-count filter and copying as the faulted list.
                        bypassedPoints.AddRange(from bypassedPointNumber in bypassedPointsReply.BypassedPoints where bypassedPointNumber < _panelTypeFeatures.NumberOfPoints select _pointMetadataList[bypassedPointNumber] into pointMetadata select new PointMetaData(pointMetadata.PointNumber, pointMetadata.AreaNumber, pointMetadata.PointText, pointMetadata.IsConfigured));
                    }

                    if (BypassedPointsArrived != null)
                    {
                        BypassedPointsArrived(new ReadOnlyCollection<PointMetaData>(bypassedPoints));
                    }
                    break;
                case ReplyTypes.UserMetadataForBlockReply:
                    var userMetadataForBlockReply = reply as UserMetadataForBlockReply;
                    // Raises UserNameChanged only when the stored name differs from the arriving
                    // name.
                    if (userMetadataForBlockReply != null)
                    {
                        foreach (var userReply in userMetadataForBlockReply.UserMetadataReplyList)
                        {
                            string oldName;
                            // TryGetValue leaves oldName null for a user number not yet stored. A
                            // first reply naming user 3 "A" raises (3, null, "A"). A repeat with
                            // the same name raises nothing.
                            ConfiguredUserNames.TryGetValue(userReply.UserNumber, out oldName);
                            ConfiguredUserNames[userReply.UserNumber] = userReply.UserName;
                            if (oldName != userReply.UserName && UserNameChanged != null)
                            {
                                UserNameChanged(userReply.UserNumber, oldName, userReply.UserName);
                            }
                        }
                    }
                    break;
                case ReplyTypes.Exception:
                    var exceptionReply = reply as ExceptionReply;
                    if (exceptionReply != null && ProcessingError != null)
                    {
                        // Hands the exception carried in the reply to subscribers, with the name
                        // of the operation it came from.
                        ProcessingError(exceptionReply.Exception, exceptionReply.OperationName);
                    }
                    break;
            }
        }

        /// <summary>
        /// Counts operations waiting in the shared queue, including the ones the Scheduler has
        /// added.
        /// </summary>
        public int NumberOfOperationsQueued { get { return _queue.Count; } }

        public TimeSpan QueueStaleness
        {
            get
            {
                var queueProcessor = this._queueProcessor;
                // Before any message has arrived, TimeOfLastMessage is null and both operands are
                // the current time, so the result is about zero.
                return DateTime.Now - (queueProcessor.TimeOfLastMessage ?? DateTime.Now);
            }
        }

        public void StartQueueProcessor()
        {
            // MakeSynchronousCall stops and restarts the processor around a direct call only when
            // Enabled is set.
            _queueProcessor.Enable();
        }

        /// <summary>
        /// Becomes true once no placeholder text remains in the point table, and stays true.
        /// GetProgrammedPoints returns nothing before that.
        /// </summary>
        public bool AllPointMetaDataLoaded { get; private set; }

        /// <summary>
        /// The status, point-list, single-point, PointMetaDataLoaded, UserNameChanged and
        /// ProcessingError events come from the DataArrived handler. ConnectionLost and
        /// PanelOperationFailed come from the processor's other handlers. The area, door, output
        /// and panel action-rights events and AreaAuthoritiesArrived are raised directly inside
        /// their Request methods.
        /// </summary>
        public event Action<AreaStatusCollection> AreaStatusArrived;
        public event Action<PanelStatus> PanelStatusArrived;
        public event Action<DateTime> PanelTimeArrived;
        public event Action<string> ConnectionLost;
        public event Action<string> NotAuthorized;
        public event Action<Exception, string> ProcessingError;
        public event Action<OutputStatusCollection> OutputStatusArrived;
        public event Action<List<CameraInfo>> CameraInfoArrived;
        public event Action<PointStatusCollection> PointStatusArrived;
        public event Action<ReadOnlyCollection<PointMetaData>> FaultedPointsArrived;
        public event Action<ReadOnlyCollection<PointMetaData>> FaultedNotBypassedPointsArrived;
        public event Action<ReadOnlyCollection<PointMetaData>> BypassedPointsArrived;
        public event Action<PointStatus> SinglePointStatusArrived;
        public event Action<DoorStatusCollection> DoorStatusArrived;
        public event Action<string, string> PanelOperationFailed;
        public event Action PointMetaDataLoaded;
        public event Action<List<AreaAuthorities>> AreaAuthoritiesArrived;
        public event Action<AreaActionRights> AreaActionRightsArrived;
        public event Action<DoorActionRights> DoorActionRightsArrived;
        public event Action<OutputActionRights> OutputActionRightsArrived;
        public event Action<PanelActionRights> PanelActionRightsArrived;
        public event Action<Dictionary<AlarmMemoryPriorities, int>> AlarmEventSummaryArrived;
        public event Action<AlarmEventDetailCollection> AlarmEventDetailArrived;
        public event Action<ArmingEventStatus> ArmingEventStatusArrived;
        public event Action<int, string, string> PointTextChanged;
        public event Action<int, int, int> PointAreaChanged;
        public event Action<int, string, string> AreaTextChanged;
        public event Action<int, string, string> OutputTextChanged;
        public event Action<int, string, string> DoorTextChanged;
        public event Action<int, string, string> UserNameChanged;
        public event Action<PointActionRights> PointActionRightsArrived;
        public event Action<HistoryEventCollection> HistoryArrived;
        public event Action<int> HistoryLastNumberArrived;
        public event Action<BypassPointsEventStatus> BypassPointEventsStatusArrived;
        public event Action<UnbypassPointsEventStatus> UnbypassPointEventsStatusArrived;
        public event Action<BatchMultiPanelStatus> BatchMultiPanelStatusReplyArrived;
        public event Action<BatchMultiPanelInfo> PanelStaticInfoPartArrived;
        public event Action<List<ModuleIPAddressInfoC>> BatchNetInfoReplyArrived;

        #region IConnectionService Members

        /// <summary>
        /// The three steps run in order and the first failure throws ConnectToPanelException. On
        /// success, the authenticated user index is stored on the shared PanelFeatures.
        /// </summary>
        public ProtocolFeatures ConnectToPanelSyncronous()
        {
            if (!PanelConnectSynchronous())
            {
                // A connect reply that is not an Ack, or not an AckOrNakReply at all, is reported
                // as a passcode mismatch.
                throw new ConnectToPanelException { Reason = ConnectToPanelFailedReasons.PasscodeMismatch };
            }

            // Login fails on a non-Ack reply, or when the panel status product id differs from the
            // one given to the constructor. Both are reported as a product mismatch.
            if (!PanelLoginSynchronous())
            {
                throw new ConnectToPanelException { Reason = ConnectToPanelFailedReasons.ProductMismatch };
            }

            // This runs only after a successful login, which has already queued the user name and
            // point metadata reads.
            var userIndex = AuthenticateUser(_userPasscode, _userIndexes);

            if (!userIndex.HasValue)
            {
                throw new ConnectToPanelException { Reason = ConnectToPanelFailedReasons.InvalidUserIndex };
            }

            _panelFeatures.UserIndex = userIndex;
            return new ProtocolFeatures { PanelFeatures = _panelFeatures, PanelTypeFeatures = _panelTypeFeatures };
        }

        /// <summary>
        /// Matches the parameterless overload except that the login operation also carries the data
        /// lock code.
        /// </summary>
        public ProtocolFeatures ConnectToPanelSyncronous(int dataLockCode)
        {
            if (!PanelConnectSynchronous())
            {
                throw new ConnectToPanelException { Reason = ConnectToPanelFailedReasons.PasscodeMismatch };
            }

            if (!PanelLoginSynchronous(dataLockCode))
            {
                throw new ConnectToPanelException { Reason = ConnectToPanelFailedReasons.ProductMismatch };
            }

            var userIndex = AuthenticateUser(_userPasscode, _userIndexes);

            if (!userIndex.HasValue)
            {
                throw new ConnectToPanelException { Reason = ConnectToPanelFailedReasons.InvalidUserIndex };
            }

            _panelFeatures.UserIndex = userIndex;
            return new ProtocolFeatures { PanelFeatures = _panelFeatures, PanelTypeFeatures = _panelTypeFeatures };
        }

        /// <summary>
        /// Stops the processor and runs the connect operation on the calling thread. It does not
        /// use MakeSynchronousCall, so the extra task timeout does not apply.
        /// </summary>
        private bool PanelConnectSynchronous()
        {
            WaitForQueueProcessorToStop();

            // The connect operation receives the connection type, the padded passcode and the user
            // type. Any reply that is not an AckOrNakReply becomes null here.
            var reply = _firmwareDriver.GetConnectOperation(_connection.ConnectionType, _rpsPasscode, _userType).Execute() as AckOrNakReply;
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("PanelConnectSynchronous: Waiting for QueueProcessor to restart.");
            }
            // The processor is restarted whatever the connect reply was, so a failed connect still
            // leaves it running.
            _queueProcessor.Start();
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("QueueProcessor restarted.");
            }
            return (reply != null && reply.ResponseType == PanelResponseTypes.Ack);
        }

        /// <summary>
        /// The scheduler and queue are cleared and the processor stopped; the hangup is then sent
        /// directly before the connection is terminated.
        /// </summary>
        public void Disconnect()
        {
            if (Scheduler != null)
            {
                Scheduler.Clear();
            }

            // The hangup is sent only while the queue exists, which means before Dispose.
            if (_queue != null)
            {
                _queue.Clear();
                // The processor is stopped before the hangup runs directly, so the processor is
                // not running when the hangup executes.
                WaitForQueueProcessorToStop();
                new HangupOperation(_connection, _firmwareDriver, _sessionLog).Execute();
            }

            // The connection is terminated in every case, including after Dispose.
            _connection.Terminate();
        }

        private bool PanelLoginSynchronous()
        {
            // Uses the six-character padded passcode, as the connect operation does.
            var loginOperation = _firmwareDriver.GetLoginOperation(_rpsPasscode);
            return PerformLogin(loginOperation);
        }

        private bool PanelLoginSynchronous(int dataLockCode)
        {
            var loginOperation = _firmwareDriver.GetLoginOperation(_rpsPasscode, dataLockCode);
            return PerformLogin(loginOperation);
        }

        /// <summary>
        /// Returns the login result. On success it also queues every user name block and point
        /// metadata block at Low priority.
        /// </summary>
        private bool PerformLogin(IOperation loginOperation)
        {
            // && short-circuits, so the product check, which makes its own synchronous panel
            // status call, runs only after an Ack.
            var loginOk = MakeSynchronousCall(loginOperation).ResponseType == PanelResponseTypes.Ack && PanelTypeIsCorrect(_productId);
            if (loginOk)
            {
                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Enqueueing GetUserMetadataForBlockOperations");
                }

                // User name blocks are queued before the point metadata blocks.
                RequestConfiguredUserNames();

                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Enqueueing PointMetadataForBlockOperations");
                }

                // 31 blocks of eight points cover point numbers 0 to 247, the size of the metadata
                // table. Replies fill the table through the PointMetadataForBlock case.
                for (byte i = 0; i < 31; i++)
                {
                    var operation = new PointMetadataForBlockOperation(_connection, _firmwareDriver, _sessionLog, i);
                    _queue.Enqueue(operation, QueuePriorities.Low);
                }
            }
            return loginOk;
        }

        /// <summary>
        /// Returns null when the reply is invalid or is not a DataLockReply. Otherwise the lock and
        /// the PIF version are passed on.
        /// </summary>
        public DataLock RequestDataLockSynchronous()
        {
            var operation = new DataLockOperation(_connection, _firmwareDriver, _sessionLog);

            DataLock dataLock = null;

            var reply = MakeSynchronousCall(operation);
            if (reply != null && reply.MessageIsValid)
            {
                var dataLockReply = reply as DataLockReply;
                if (dataLockReply != null)
                    dataLock = new DataLock(dataLockReply.DataLock, dataLockReply.PifVersionNumber);
            }

            return dataLock;
        }

        /// <summary>
        /// An invalid reply gives an empty array, so callers cannot tell a failure from an item
        /// with no data.
        /// </summary>
        public byte[] RequestItemSubitemSynchronous(byte itemNumber, byte subitemNumber)
        {
            var operation = new GetPifItemSubItemOperation(_connection, _firmwareDriver, _sessionLog, itemNumber, subitemNumber);

            var returnValue = new byte[0];

            var reply = MakeSynchronousCall(operation);
            if (reply != null && reply.MessageIsValid)
            {
                returnValue = reply.ReplyDetails.ReplyData;
            }

            return returnValue;
        }

        #endregion

        #region IAreaInfoService Members

        /// <summary>
        /// Returns null when the reply is invalid or of another type. Otherwise the collection
        /// carries cached descriptions.
        /// </summary>
        public AreaStatusCollection RequestAreaStatusSynchronous()
        {
            AreaStatusCollection areaStatusCollection = null;
            var operation = new AreaStatusOperation(_connection, _firmwareDriver, _sessionLog);
            var reply = MakeSynchronousCall(operation) as AreaListStatusReply;
            if (reply != null && reply.MessageIsValid)
            {
                areaStatusCollection = BuildAreaStatusCollection(reply);
            }

            return areaStatusCollection;
        }

        /// <summary>
        /// The reply list must hold at least NumberOfAreas entries. Only the first NumberOfAreas
        /// entries are read, in reply order.
        /// </summary>
        private AreaStatusCollection BuildAreaStatusCollection(AreaListStatusReply reply)
        {
            var areaStatusList = new List<AreaStatus>();
            for (var i = 0; i < _panelTypeFeatures.NumberOfAreas; i++)
            {
                var areaStatusReply = reply.AreaStatusReplyList[i];
                // The reply's arming state is converted through its integer value, so both
                // enumerations must number their members the same way.
                areaStatusList.Add(new AreaStatus(areaStatusReply.AreaNumber, (AreaArmingStates)(int)areaStatusReply.AreaArmingState));
            }

            var areaStatusCollection = new AreaStatusCollection(areaStatusList);
            // Descriptions are looked up by area number after the collection is built.
            foreach (var areaStatus in areaStatusCollection.AreaStatusList)
            {
                areaStatus.Description = GetAreaDescription(areaStatus.AreaNumber);
            }

            return areaStatusCollection;
        }

        private string GetAreaDescription(int areaNumber)
        {
            // The first cached entry with a matching Number wins. "" is returned when none matches
            // or the cache is empty.
            var areaDetail = _areaDetailsFromCache.FirstOrDefault(d => (d.Number == areaNumber));

            if (areaDetail != null)
            {
                return areaDetail.Text;
            }

            return "";
        }

        /// <summary>
        /// The result arrives later through AreaStatusArrived, after the processor runs the
        /// operation.
        /// </summary>
        public void RequestAreaStatus()
        {
            _queue.Enqueue(new AreaStatusOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Immediate);
        }

        public void RequestAreaStatus(int intervalInSeconds)
        {
            // The interval is converted to milliseconds, so 30 becomes 30000.
            Scheduler.Add(new AreaStatusOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000);
        }

        public void RequestAreaText(int areaNumber)
        {
            // not implemented
        }

        public void RequestDoorText(int doorNumber)
        {
            // not implemented
        }

        public void RequestOutputText(int outputNumber)
        {
            // not implemented
        }

        public void RequestPointText(int pointNumber)
        {
            // not implemented
        }

        public void TerminateRequestAreaStatus()
        {
            // A new operation instance is passed here, so whether the scheduled one is removed
            // depends on how the Scheduler compares operations.
            Scheduler.Remove(new AreaStatusOperation(_connection, _firmwareDriver, _sessionLog));
        }

        #endregion

        #region IDoorInfoService Members

        public DoorStatusCollection RequestDoorStatusSynchronous()
        {
            DoorStatusCollection doorStatusCollection = null;

            var operation = new DoorStatusOperation(_connection, _firmwareDriver, _sessionLog);
            var reply = MakeSynchronousCall(operation) as DoorListStatusReply;
            if (reply != null && reply.MessageIsValid)
            {
                doorStatusCollection = BuildDoorStatusCollection(reply);
            }

            return doorStatusCollection;
        }

        /// <summary>
        /// The checks run in a fixed precedence: missing, then inactive, diagnostic, learn and
        /// secure. Only after all of them do unlock or lock decide. A door flagged both missing and
        /// inactive is reported as DoorMissing.
        /// </summary>
        private DoorStatusCollection BuildDoorStatusCollection(DoorListStatusReply doorListStatusReply)
        {
            var doorStatusList = new List<DoorStatus>();
            // The reply list must hold at least NumberOfDoors entries.
            for (var i = 0; i < _panelTypeFeatures.NumberOfDoors; ++i)
            {
                var doorStatusReply = doorListStatusReply.DoorStatusReplyList[i];
                DoorModes doorStatus;
                if (doorStatusReply.DoorMissing)
                {
                    doorStatus = DoorModes.DoorMissing;
                }
                else if (doorStatusReply.DoorInactive)
                {
                    // Inactive doors are left out entirely, so the result can be shorter than
                    // NumberOfDoors.
                    continue;
                }
                else if (doorStatusReply.DiagnosticMode)
                {
                    doorStatus = DoorModes.Diagnostic;
                }
                else if (doorStatusReply.LearnMode)
                {
                    doorStatus = DoorModes.Learn;
                }
                else if (doorStatusReply.SecureMode)
                {
                    doorStatus = DoorModes.Secured;
                }
                else
                {
                    // With no mode flag set, UnlockMode alone decides between Unlocked and Locked.
                    doorStatus = doorStatusReply.UnlockMode ? DoorModes.Unlocked : DoorModes.Locked;
                }

                doorStatusList.Add(new DoorStatus(doorStatusReply.DoorNumber, doorStatus));
            }

            var doorStatusCollection = new DoorStatusCollection(doorStatusList);
            foreach (var doorStatus in doorStatusCollection.DoorStatusList)
            {
                doorStatus.Description = GetDoorDescription(doorStatus.DoorNumber);
            }

            return doorStatusCollection;
        }

        /// <summary>
        /// Door descriptions come from the door cache and follow the same rules as area
        /// descriptions.
        /// </summary>
        private string GetDoorDescription(int doorNumber)
        {
            var doorDetail = _doorDetailsFromCache.FirstOrDefault(d => (d.Number == doorNumber));

            if (doorDetail != null)
            {
                return doorDetail.Text;
            }

            return "";
        }

        /// <summary>
        /// The result arrives through DoorStatusArrived once the processor runs the operation.
        /// </summary>
        public void RequestDoorStatus()
        {
            _queue.Enqueue(new DoorStatusOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Immediate);
        }

        public void RequestDoorStatus(int intervalInSeconds)
        {
            Scheduler.Add(new DoorStatusOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000);
        }

        public void TerminateRequestDoorStatus()
        {
            Scheduler.Remove(new DoorStatusOperation(_connection, _firmwareDriver, _sessionLog));
        }

        /// <summary>
        /// The door commands only queue an Immediate operation and return true at once. A failure
        /// later reaches PanelOperationFailed.
        /// </summary>
        public bool CycleDoorsSynchronous(int door)
        {
            _queue.Enqueue(new CycleDoorsOperation(_connection, _firmwareDriver, _sessionLog, door), QueuePriorities.Immediate);
            return true;
        }

        public bool UnlockDoorsSynchronous(int door)
        {
            _queue.Enqueue(new UnlockDoorsOperation(_connection, _firmwareDriver, _sessionLog, door), QueuePriorities.Immediate);
            return true;
        }

        public bool LockDoorsSynchronous(int door)
        {
            _queue.Enqueue(new LockDoorsOperation(_connection, _firmwareDriver, _sessionLog, door), QueuePriorities.Immediate);
            return true;

        }

        public bool SecureDoorsSynchronous(int door)
        {
            _queue.Enqueue(new SecureDoorsOperation(_connection, _firmwareDriver, _sessionLog, door), QueuePriorities.Immediate);
            return true;
        }

        public bool UnsecureDoorsSynchronous(int door)
        {
            _queue.Enqueue(new UnsecureDoorsOperation(_connection, _firmwareDriver, _sessionLog, door), QueuePriorities.Immediate);
            return true;
        }

        public bool BuzzKeypadsSynchronous(List<bool> buzzKeypadList)
        {
            // The keypad selection list is packed into bytes before it is sent. The result is the
            // reply's MessageIsValid, checked synchronously.
            var operation = new BuzzKeypadsOperation(_connection, _firmwareDriver, _sessionLog, Utility.BoolArrayToByteArray(buzzKeypadList.ToArray()));
            var reply = MakeSynchronousCall(operation);
            return reply.MessageIsValid;
        }

        /// <summary>
        /// Sends the packed keypad selection flags and the text, and waits synchronously for the
        /// reply.
        /// </summary>
        public bool DisplayKeypadTextSynchronous(KeypadTextDisplay keypadTextDisplay)
        {
            var operation = new DisplayKeypadTextOperation(_connection, _firmwareDriver, _sessionLog, Utility.BoolArrayToByteArray(keypadTextDisplay.DisplayOnKeypadIndicators.ToArray()), keypadTextDisplay.DisplayText);
            var reply = MakeSynchronousCall(operation);
            return reply.MessageIsValid;
        }

        #endregion

        #region IOutputInfoService Members

        public OutputStatusCollection RequestOutputStatusSynchronous()
        {
            OutputStatusCollection outputStatusCollection = null;

            var operation = new OutputStatusOperation(_connection, _firmwareDriver, _sessionLog);
            var reply = MakeSynchronousCall(operation) as OutputListStatusReply;
            if (reply != null && reply.MessageIsValid)
            {
                outputStatusCollection = BuildOutputStatusCollection(reply);
            }

            return outputStatusCollection;
        }

        /// <summary>
        /// The reply list must hold at least 256 entries. Outputs 253, 254 and 255 (entries 252 to
        /// 254) are always read as bell, strobe and buzzer, apart from the off-board outputs.
        /// </summary>
        private OutputStatusCollection BuildOutputStatusCollection(OutputListStatusReply outputListStatusReply)
        {
            var outputList = new List<OutputStatus>();
            // Off-board outputs are the first NumberOfOffboardOutputs entries. Their numbers are
            // taken from the reply, not from the loop index.
            for (var outputNumber = 0; outputNumber < _panelTypeFeatures.NumberOfOffboardOutputs; outputNumber++)
            {
                outputList.Add(new OutputStatus(outputListStatusReply.OutputStatusReplyList[outputNumber].OutputNumber, outputListStatusReply.OutputStatusReplyList[outputNumber].IsOn));
            }

            // Entries are offset by one from output numbers, so entry 252 is output 253, the bell.
            // The strobe and buzzer follow the same offset.
            var bellOutput = new OutputStatus(253, outputListStatusReply.OutputStatusReplyList[252].IsOn) { Description = GetOutputDescription(253) };
            var strobeOutput = new OutputStatus(254, outputListStatusReply.OutputStatusReplyList[253].IsOn) { Description = GetOutputDescription(254) };
            var buzzerOutput = new OutputStatus(255, outputListStatusReply.OutputStatusReplyList[254].IsOn) { Description = GetOutputDescription(255) };

            var outputStatusCollection = new OutputStatusCollection(outputList, bellOutput, strobeOutput, buzzerOutput);

            // Descriptions for the listed outputs are filled after construction. The bell, strobe
            // and buzzer got theirs in their initializers.
            foreach (var outputStatus in outputStatusCollection.OutputStatusList)
            {
                outputStatus.Description = GetOutputDescription(outputStatus.OutputNumber);
            }

            return outputStatusCollection;
        }

        private string GetOutputDescription(int outputNumber)
        {
            // Output descriptions come from the output cache. The first entry with a matching
            // Number wins, and "" is returned otherwise.
            var outputDetail = _outputDetailsFfomCache.FirstOrDefault(od => (od.Number == outputNumber));

            if (outputDetail != null)
            {
                return outputDetail.Text;
            }

            return "";
        }

        /// <summary>
        /// The result arrives through OutputStatusArrived once the processor runs the operation.
        /// </summary>
        public void RequestOutputStatus()
        {
            _queue.Enqueue(new OutputStatusOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Immediate);
        }

        public void RequestOutputStatus(int intervalInSeconds)
        {
            Scheduler.Add(new OutputStatusOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000);
        }

        public void TerminateRequestOutputStatus()
        {
            Scheduler.Remove(new OutputStatusOperation(_connection, _firmwareDriver, _sessionLog));
        }

        public bool TurnOnOutputSynchronous(int outputNumber)
        {
            // Convert.ToByte throws OverflowException for numbers outside 0 to 255, such as 300,
            // before anything is queued. true only means the operation was queued.
            _queue.Enqueue(new TurnOnOutputOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(outputNumber)), QueuePriorities.Immediate);
            return true;
        }

        public bool TurnOffOutputSynchronous(int outputNumber)
        {
            _queue.Enqueue(new TurnOffOutputOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(outputNumber)), QueuePriorities.Immediate);
            return true;
        }
        #endregion

        #region IPointInfoService Members

        /// <summary>
        /// Unlike the area, door and output calls, a failure here returns an empty list, not null.
        /// </summary>
        public List<PointStatus> RequestPointStatusSynchronous(int blockNumber)
        {
            var pointStatusList = new List<PointStatus>();

            // Block numbers outside 0 to 255 throw OverflowException in Convert.ToByte.
            var operation = new PointStatusForBlockOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(blockNumber));
            var reply = MakeSynchronousCall(operation) as PointStatusForBlockReply;
            if (reply != null && reply.MessageIsValid)
            {
                // Each status is paired with the shared metadata entry at its point number.
                pointStatusList.AddRange(reply.PointStatusReplyList.Select(pointStatusReply => new PointStatus(_pointMetadataList[pointStatusReply.PointNumber], pointStatusReply.PointNumber, pointStatusReply.IsBypassable, pointStatusReply.AreaNumber, pointStatusReply.PointCode, pointStatusReply.LoopStatus, pointStatusReply.HasAlarm, pointStatusReply.HasFireAlarm, pointStatusReply.HasTrouble, pointStatusReply.HasFireTrouble, pointStatusReply.PointState)));
            }

            return pointStatusList;
        }

        public void RequestPointStatus(int blockNumber)
        {
            // The result arrives through PointStatusArrived once the processor runs the operation.
            _queue.Enqueue(new PointStatusForBlockOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(blockNumber)), QueuePriorities.Immediate);
        }

        public void RequestPointStatus(int intervalInSeconds, int blockNumber)
        {
            // Schedules the single block given, repeating at the given interval in seconds.
            Scheduler.Add(new PointStatusForBlockOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(blockNumber)), intervalInSeconds * 1000);
        }

        public void TerminateRequestPointStatus(int blockNumber)
        {
            Scheduler.Remove(new PointStatusForBlockOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(blockNumber)));
        }

        /// <summary>
        /// Reads every block of eight that holds the panel's points, one after another.
        /// </summary>
        public PointStatusCollection RequestPointStatusSynchronous()
        {
            // Each block is a separate synchronous call, so the processor is stopped and restarted
            // once per block. A failed block adds nothing to the result.
            return new PointStatusCollection(PointBlockNumbers().SelectMany(RequestPointStatusSynchronous).ToList());
        }

        public void RequestPointStatus()
        {
            // Queues one Immediate block operation for each block number.
            foreach (var blockNumber in PointBlockNumbers())
            {
                RequestPointStatus(blockNumber);
            }
        }

        /// <summary>
        /// The public RequestPointStatus(int) takes a block number; through the interface the
        /// argument is the interval, and every block is scheduled.
        /// </summary>
        void IPanelServiceProvider.RequestPointStatus(int intervalInSeconds)
        {
            // Every block is scheduled with the same interval.
            foreach (var blockNumber in PointBlockNumbers())
            {
                RequestPointStatus(intervalInSeconds, blockNumber);
            }
        }

        public void TerminateRequestPointStatus()
        {
            // Removes the schedule for each block number.
            foreach (var blockNumber in PointBlockNumbers())
            {
                TerminateRequestPointStatus(blockNumber);
            }
        }

        private IEnumerable<int> PointBlockNumbers()
        {
            // Rounds up to whole blocks of eight. 248 points give 31 blocks, numbered 0 to 30, and
            // 75 points give 10.
            return Enumerable.Range(0, (_panelTypeFeatures.NumberOfPoints + 7) / 8);
        }

        /// <summary>
        /// Returns null when the reply is invalid or of another type.
        /// </summary>
        public PointStatus RequestSinglePointStatusSynchronous(int pointNumber)
        {
            PointStatus pointStatus = null;

            // Point numbers outside 0 to 255 throw OverflowException in Convert.ToByte.
            var operation = new PointStatusForSinglePointOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(pointNumber));
            var reply = MakeSynchronousCall(operation) as PointStatusForSinglePointReply;
            if (reply != null && reply.MessageIsValid)
            {
                var pointStatusReply = reply.PointStatusReply;

                pointStatus = new PointStatus(_pointMetadataList[pointStatusReply.PointNumber], pointStatusReply.PointNumber, pointStatusReply.IsBypassable, pointStatusReply.AreaNumber, pointStatusReply.PointCode, pointStatusReply.LoopStatus, pointStatusReply.HasAlarm, pointStatusReply.HasFireAlarm, pointStatusReply.HasTrouble, pointStatusReply.HasFireTrouble, pointStatusReply.PointState);
            }

            return pointStatus;
        }

        /// <summary>
        /// The result arrives through SinglePointStatusArrived once the processor runs the
        /// operation.
        /// </summary>
        public void RequestSinglePointStatus(int pointNumber)
        {
            _queue.Enqueue(new PointStatusForSinglePointOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(pointNumber)), QueuePriorities.Immediate);
        }

        public void RequestSinglePointStatus(int intervalInSeconds, int pointNumber)
        {
            Scheduler.Add(new PointStatusForSinglePointOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(pointNumber)), intervalInSeconds * 1000);
        }

        public void TerminateRequestSinglePointStatus(int pointNumber)
        {
            Scheduler.Remove(new PointStatusForSinglePointOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(pointNumber)));
        }

        public PointMetaDataCollection RequestPointMetadataSynchronous(int blockNumber)
        {
            PointMetaDataCollection pointMetadataCollection = null;

            var operation = new PointMetadataForBlockOperation(_connection, _firmwareDriver, _sessionLog, Convert.ToByte(blockNumber));
            var reply = MakeSynchronousCall(operation) as PointMetadataForBlockReply;
            if (reply != null && reply.MessageIsValid)
            {
                // Applies the same area shift and configured test as the queued path. The result
                // is only returned, not stored in the shared metadata table.
                pointMetadataCollection = new PointMetaDataCollection(reply.PointMetadataReplyList.Select(pointMetadataReply => new PointMetaData(pointMetadataReply.PointNumber, pointMetadataReply.AreaNumber + 1, pointMetadataReply.PointText, pointMetadataReply.PointIndexCode != 0)).ToList());
            }

            return pointMetadataCollection;
        }

        /// <summary>
        /// Always returns a collection, which is empty when the reply is invalid.
        /// </summary>
        public ReadOnlyCollection<PointMetaData> RequestFaultedPointsSynchronous(List<int> areaList)
        {
            var faultedPoints = new List<PointMetaData>();
            // The area numbers are packed into bytes for the request.
            var operation = new RequestFaultedPointsOperation(_connection, _firmwareDriver, _sessionLog, Utility.IntListToByteArray(areaList));
            var reply = MakeSynchronousCall(operation) as FaultedPointsReply;
            if (reply != null && reply.MessageIsValid)
            {
                // Uses the same point-count filter and copying as the queued faulted-points reply.
                faultedPoints.AddRange(from faultedPointNumber in reply.FaultededPoints where faultedPointNumber < _panelTypeFeatures.NumberOfPoints select new PointMetaData(_pointMetadataList[faultedPointNumber].PointNumber, _pointMetadataList[faultedPointNumber].AreaNumber, _pointMetadataList[faultedPointNumber].PointText, _pointMetadataList[faultedPointNumber].IsConfigured));
            }

            return new ReadOnlyCollection<PointMetaData>(faultedPoints);
        }

        public void RequestFaultedPoints(List<int> areaList)
        {
            // The result arrives through FaultedPointsArrived once the processor runs the
            // operation.
            _queue.Enqueue(new RequestFaultedPointsOperation(_connection, _firmwareDriver, _sessionLog, Utility.IntListToByteArray(areaList)), QueuePriorities.Immediate);
        }

        public void RequestFaultedPoints(int intervalInSeconds, List<int> areaList)
        {
            Scheduler.Add(new RequestFaultedPointsOperation(_connection, _firmwareDriver, _sessionLog, Utility.IntListToByteArray(areaList)), intervalInSeconds * 1000);
        }

        public void TerminateRequestFaultedPoints(List<int> areaList)
        {
            // A new operation built from the same area list is passed, so removal depends on how
            // the Scheduler compares operations.
            Scheduler.Remove(new RequestFaultedPointsOperation(_connection, _firmwareDriver, _sessionLog, Utility.IntListToByteArray(areaList)));
        }

        #endregion

        #region IPanelInfoService Members

        /// <summary>
        /// Returns null when the reply is invalid. PanelTypeIsCorrect relies on that during login.
        /// </summary>
        public PanelStatus RequestPanelStatusSynchronous()
        {
            var operation = new PanelStatusOperation(_connection, _firmwareDriver, _sessionLog);

            PanelStatus panelStatus = null;

            var reply = MakeSynchronousCall(operation) as PanelStatusReply;
            if (reply != null && reply.MessageIsValid)
            {
                panelStatus = new PanelStatus(reply.FirmwareVersion, reply.ProductId, reply.DualPhoneLines, reply.ResetPinLockedDown, reply.D5200Responding, reply.LogThresholdExceeded, reply.LogOverflow, reply.PointBusFailure, reply.ValidLocalAccess, reply.RfReceiveTrouble, reply.FailedToCallRps, reply.UserCodeTamper, reply.SdiFailure, reply.CommunicationsFailed, reply.AcFailure, reply.BatteryState, reply.PifCrcFailure, reply.PhoneLineFailure, reply.ExtraRfPoint);
            }

            return panelStatus;
        }

        public void RequestPanelStatus()
        {
            _queue.Enqueue(new PanelStatusOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Immediate);
        }

        public void RequestPanelStatus(int intervalInSeconds)
        {
            Scheduler.Add(new PanelStatusOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000);
        }

        public void TerminateRequestPanelStatus()
        {
            Scheduler.Remove(new PanelStatusOperation(_connection, _firmwareDriver, _sessionLog));
        }

        public bool SetPanelTimeSynchronous(DateTime dateTime)
        {
            var operation = new SetPanelTimeOperation(_connection, _firmwareDriver, _sessionLog, dateTime);
            // Only a valid AckReply counts as success. Any other reply type gives false.
            var reply = MakeSynchronousCall(operation) as AckReply;
            return (reply != null && reply.MessageIsValid);
        }

        /// <summary>
        /// Returns null when the time could not be read.
        /// </summary>
        public DateTime? RequestPanelTimeSynchronous()
        {
            var operation = new PanelTimeOperation(_connection, _firmwareDriver, _sessionLog);

            DateTime? panelTime = null;

            var reply = MakeSynchronousCall(operation) as PanelTimeReply;
            if (reply != null && reply.MessageIsValid)
            {
                panelTime = reply.PanelTime;
            }

            return panelTime;
        }

        public void RequestPanelTime()
        {
            _queue.Enqueue(new PanelTimeOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Immediate);
        }

        public void RequestPanelTime(int intervalInSeconds)
        {
            Scheduler.Add(new PanelTimeOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000);
        }

        public void TerminateRequestPanelTime()
        {
            Scheduler.Remove(new PanelTimeOperation(_connection, _firmwareDriver, _sessionLog));
        }

        /// <summary>
        /// Queues the change and returns true without waiting for the panel.
        /// </summary>
        public bool RequestSetPanelTime(DateTime dateTime)
        {
            _queue.Enqueue(new SetPanelTimeOperation(_connection, _firmwareDriver, _sessionLog, dateTime), QueuePriorities.Immediate);
            return true;
        }

        #endregion

        #region IPanelTestService Members

        /// <summary>
        /// true only for an Ack.
        /// </summary>
        public bool PanelTestSynchronous()
        {
            var operation = new PanelTestOperation(_connection, _firmwareDriver, _sessionLog);

            var reply = MakeSynchronousCall(operation);
            return (reply != null && reply.ResponseType == PanelResponseTypes.Ack);
        }

        #endregion

        /// <summary>
        /// Returns an empty list until AllPointMetaDataLoaded is set.
        /// </summary>
        public List<PointMetaData> GetProgrammedPoints()
        {
            var programmedPointNumbers = new List<PointMetaData>();
            if (AllPointMetaDataLoaded)
            {
                // Configured points are returned, and points 127 and 247 are included whether
                // configured or not.
                programmedPointNumbers = _pointMetadataList.Where(p => p.IsConfigured || p.PointNumber == 127 || p.PointNumber == 247).ToList();
            }
            return programmedPointNumbers;
        }

        #region IPanelAuthorities Members

        /// <summary>
        /// Queues the arming and returns true. The area numbers are packed into bytes.
        /// </summary>
        public bool ArmAreaExitDelay(List<int> areaList)
        {
            _queue.Enqueue(new ArmAreasExitDelayOperation(_connection, _firmwareDriver, _sessionLog, Utility.IntListToByteArray(areaList)), QueuePriorities.Immediate);
            return true;
        }

        public bool StayArm(List<int> areaList)
        {
            // Callers receive NotSupportedException.
            throw new NotSupportedException();
        }

        public bool DisarmArea(List<int> areaList)
        {
            // Queues the disarm and returns true. The area numbers are packed into bytes.
            _queue.Enqueue(new DisarmAreasOperation(_connection, _firmwareDriver, _sessionLog, Utility.IntListToByteArray(areaList)), QueuePriorities.Immediate);
            return true;
        }

        public bool SilenceBells(List<int> areaList)
        {
            // Queues the silence command and returns true. The area numbers are packed into bytes.
            _queue.Enqueue(new SilenceBellsOperation(_connection, _firmwareDriver, _sessionLog, Utility.IntListToByteArray(areaList)), QueuePriorities.Immediate);
            return true;
        }

        public bool SilenceBellsDisarmAreas(List<int> areaList)
        {
            // The silence operation is queued before the disarm. Both are Immediate, and the
            // returned value is the disarm's true.
            SilenceBells(areaList);
            return DisarmArea(areaList);
        }

        #endregion

        public void SetAreaNames(IList<AreaDetail> areaNames)
        {
            // The caller's list is kept by reference. Later descriptions and area action rights
            // read it as it is then.
            _areaDetailsFromCache = areaNames;
        }

        public void SetDoorNames(IList<DoorDetail> doorNames)
        {
            // The caller's list is kept by reference. It feeds door descriptions and the length of
            // the door action-rights list.
            _doorDetailsFromCache = doorNames;
        }

        public void SetOutputNames(IList<OutputDetail> outputNames)
        {
            // The caller's list is kept by reference and feeds output descriptions.
            _outputDetailsFfomCache = outputNames;
        }

        public void SetPointDetails(IList<PointDetail> pointDetails)
        {
            _pointDetailsFromCache = pointDetails;
        }

        public void SetUserNames(List<UserDetail> userNames)
        {
            // The cast selects the IList overload. Without it, this call would bind to itself and
            // recurse.
            SetUserNames((IList<UserDetail>)userNames);
        }

        public void SetUserNames(IList<UserDetail> userNames)
        {
            foreach (var userName in userNames)
            {
                // Names are added or overwritten but never removed, and this path raises no
                // UserNameChanged.
                ConfiguredUserNames[userName.Number] = userName.Text;
            }
        }

        /// <summary>
        /// Queues the user name blocks (UserBlocks of UsersPerBlock users) at Low priority. The
        /// names fill ConfiguredUserNames and raise UserNameChanged as they arrive.
        /// </summary>
        public bool RequestConfiguredUserNames()
        {
            // Block numbers 0 to 24 are passed as bytes.
            for (byte i = 0; i < UserBlocks; i++)
            {
                _queue.Enqueue(new UserMetadataForBlockOperation(_connection, _firmwareDriver, _sessionLog, i), QueuePriorities.Low);
            }
            return true;
        }

        private const int UserBlocks = 25;

        private int? AuthenticateUser(string userPasscode, List<int> userIndexes)
        {
            var authenticateUser = new AuthenticateUser(_connection, _firmwareDriver, _sessionLog, userPasscode);
            // Runs as a synchronous call, so the processor is stopped around it.
            var authenticateUserReply = MakeSynchronousCall(authenticateUser) as AuthenticateUserReply;

            // Did we get a valid user index that is in the list of user indexes we are allowed to validate?
            if (authenticateUserReply != null && authenticateUserReply.MessageIsValid && userIndexes.Contains(authenticateUserReply.UserIndex))
            {
                // Both checks must pass: with allowed indexes [1, 5], a returned 5 is accepted and
                // a returned 2 gives null.
                return authenticateUserReply.UserIndex;
            }

            // When no AuthenticateUserReply came back, the log shows an empty index.
            Logger.Info($"AuthenticateUser: User index {(authenticateUserReply == null ? "" : authenticateUserReply.UserIndex.ToString())} not in list of valid user indexes.");
            return null;
        }

        /// <summary>
        /// Built locally from the panel's area count. No panel request is made.
        /// </summary>
        public List<AreaAuthorities> RequestAreaAuthoritiesSynchronous(List<AuthorityTypes> authorities)
        {
            return MakeAreaAuthorities(authorities);
        }

        /// <summary>
        /// Raised at once on the calling thread, not through the queue.
        /// </summary>
        public void RequestAreaAuthorities(List<AuthorityTypes> authorityTypes)
        {
            if (AreaAuthoritiesArrived != null)
            {
                AreaAuthoritiesArrived(MakeAreaAuthorities(authorityTypes));
            }
        }

        public AreaActionRights RequestAreaActionRightsSynchronous(AreaActions areaAction)
        {
            // Numbers run from 1 to the count of cached areas, ignoring the cached Number values.
            // Three cached entries give [1, 2, 3], and an empty cache gives none.
            return new AreaActionRights(areaAction, _areaDetailsFromCache.Select((t, i) => i + 1).ToList());
        }

        public void RequestAreaActionRights(AreaActions areaAction)
        {
            if (AreaActionRightsArrived != null)
            {
                AreaActionRightsArrived(RequestAreaActionRightsSynchronous(areaAction));
            }
        }

        public Dictionary<AreaActions, AreaActionRights> RequestAreaActionRightsSyncronous(List<AreaActions> areaActionList)
        {
            var returnValue = new Dictionary<AreaActions, AreaActionRights>();
            foreach (var item in areaActionList)
            {
                // Dictionary.Add throws ArgumentException if the list names the same action twice.
                returnValue.Add(item, RequestAreaActionRightsSynchronous(item));
            }
            return returnValue;
        }

        /// <summary>
        /// Point rights cover every point of the panel, as the area rights cover the cached areas.
        /// </summary>
        public PointActionRights RequestPointActionRightsSynchronous(PointActions pointAction)
        {
            // Every point number from 0 to NumberOfPoints - 1 is granted, whatever the metadata
            // says.
            return new PointActionRights(pointAction, RequestConfiguredPointsSynchronous());
        }

        public Dictionary<PointActions, PointActionRights> RequestPointActionRightsSynchronous(List<PointActions> pointActionList)
        {
            // ToDictionary throws ArgumentException if an action appears twice.
            return pointActionList.ToDictionary(pointAction => pointAction, RequestPointActionRightsSynchronous);
        }

        public DoorActionRights RequestDoorActionRightsSynchronous(DoorActions doorAction)
        {
            // Numbers run from 1 to the count of cached doors, as area rights do.
            return new DoorActionRights(doorAction, _doorDetailsFromCache.Select((t, i) => i + 1).ToList());
        }

        public void RequestDoorActionRights(DoorActions doorAction)
        {
            if (DoorActionRightsArrived != null)
            {
                DoorActionRightsArrived(RequestDoorActionRightsSynchronous(doorAction));
            }
        }

        public OutputActionRights RequestOutputActionRightsSynchronous(OutputActions outputAction)
        {
            // Output rights are always granted.
            return new OutputActionRights(outputAction, true);
        }

        public void RequestOutputActionRights(OutputActions outputAction)
        {
            if (OutputActionRightsArrived != null)
            {
                OutputActionRightsArrived(RequestOutputActionRightsSynchronous(outputAction));
            }
        }

        public PanelActionRights RequestPanelActionRightsSynchronously(PanelActions panelAction)
        {
            // Panel rights are always granted.
            return new PanelActionRights(panelAction, true);
        }

        public void RequestPanelActionRights(PanelActions panelAction)
        {
            if (PanelActionRightsArrived != null)
            {
                PanelActionRightsArrived(RequestPanelActionRightsSynchronously(panelAction));
            }
        }

        public Dictionary<PanelActions, PanelActionRights> RequestPanelActionRightsSynchronously(List<PanelActions> panelActions)
        {
            // ToDictionary throws ArgumentException if an action appears twice.
            return panelActions.ToDictionary(panelAction => panelAction, RequestPanelActionRightsSynchronously);
        }

        /// <summary>
        /// Areas, doors and outputs are numbered from 1 (four areas give 1 to 4), as their status
        /// replies number them. Points start from 0, as the point blocks number them.
        /// </summary>
        public List<int> RequestConfiguredAreasSynchronous()
        {
            var configuredAreas = new List<int>();

            // Every area up to the panel's count is listed, with no check for configuration.
            for (var area = 1; area <= _panelTypeFeatures.NumberOfAreas; ++area)
            {
                configuredAreas.Add(area);
            }

            return configuredAreas;
        }

        public void RequestAreaTextCrcs()
        {
            // not implemented 
        }

        public void RequestOutputTextCrcs()
        {
            // not implemented 
        }

        public void RequestPointTextCrcs()
        {
            // not implemented 
        }

        /// <summary>
        /// Every door is listed, configured or not.
        /// </summary>
        public List<int> RequestConfiguredDoorsSynchronous()
        {
            var configuredDoors = new List<int>();

            // Door numbers run from 1 to NumberOfDoors.
            for (var door = 1; door <= _panelTypeFeatures.NumberOfDoors; ++door)
            {
                configuredDoors.Add(door);
            }

            return configuredDoors;
        }

        public List<int> RequestConfiguredOutputsSynchronous()
        {
            var configuredOutputs = new List<int>();

            // Only off-board outputs are listed, 1 to NumberOfOffboardOutputs. The bell, strobe
            // and buzzer outputs are excluded.
            for (var output = 1; output <= _panelTypeFeatures.NumberOfOffboardOutputs; ++output)
            {
                configuredOutputs.Add(output);
            }

            return configuredOutputs;
        }

        public List<int> RequestConfiguredPointsSynchronous()
        {
            var configuredPoints = new List<int>();

            // Point numbers run from 0 to NumberOfPoints - 1, matching the point block numbering.
            for (var point = 0; point < _panelTypeFeatures.NumberOfPoints; ++point)
            {
                configuredPoints.Add(point);
            }

            return configuredPoints;
        }

        #region Not implemented

        public Dictionary<AlarmMemoryPriorities, int> RequestAlarmEventSummarySynchronous()
        {
            return new Dictionary<AlarmMemoryPriorities, int>();
        }

        public void RequestAlarmEventSummary()
        {
        }

        public void RequestAlarmEventSummary(int intervalInSeconds)
        {
        }

        public void TerminateAlarmEventSummary()
        {
        }

        public AlarmEventDetailCollection RequestAlarmEventDetailSynchronous(AlarmMemoryPriorities alarmPriority)
        {
            return new AlarmEventDetailCollection();
        }

        public void RequestAlarmEventDetails(AlarmMemoryPriorities alarmPriority)
        {
        }

        public void RequestAlarmEventDetails(AlarmMemoryPriorities alarmPriority, int intervalInSeconds)
        {
        }

        public void TerminateAlarmEventDetails(AlarmMemoryPriorities alarmMemoryPriority)
        {
        }

        /// <summary>
        /// Read from the connection on each access.
        /// </summary>
        public int CommandIntervalSeconds { get { return _connection.CommandIntervalSeconds; } }

        public void RequestCameras()
        {
        }

        public List<int> RequestConfiguredCamerasSynchronous()
        {
            return new List<int>();
        }

        public BatchConfiguredItems RequestBatchConfiguredItems()
        {
            throw new NotSupportedException();
        }

        public BatchUserRights RequestBatchUserRights()
        {
            throw new NotSupportedException();
        }

        public BatchRightsAndConfiguration RequestBatchRightsAndConfiguration()
        {
            throw new NotSupportedException();
        }

        public LanguageTypes RequestUserLanguage(int userIndex)
        {
            return LanguageTypes.English;
        }

        public LanguageTypes RequestUserLanguage(int? userIndex)
        {
            return LanguageTypes.English;
        }

        public Languages RequestUserLanguageSynchronous(int userIndex)
        {
            return Languages.English;
        }

        public int HISTORY_CHUNK_SIZE { get; }

        public void RequestDoorTextCrcs()
        {
        }

        public void BypassPoints(List<int> pointNumbers)
        {
        }

        public void UnBypassPoints(List<int> pointNumbers)
        {
        }

        public void ServiceBypassPoints(List<int> pointNumbers)
        {
        }

        public void ServiceUnBypassPoints(List<int> pointNumbers)
        {
        }

        public void ResetSensors(List<int> areaList)
        {
        }

        public bool RequestSetPanicAlarm()
        {
            return true;
        }

        public bool ForceArmAreaExitDelay(List<int> areaList)
        {
            return true;
        }

        public bool ForceStayArm(List<int> areaList)
        {
            return true;
        }

        public bool StayTwoArm(List<int> areaList)
        {
            return true;
        }

        public bool ForceStayTwoArm(List<int> areaList)
        {
            return true;
        }

        public void RequestPanelHistory(int maxEventNumber)
        {
        }

        public void RequestPanelHistoryChunk(int earliestCachedEventNumber, int count)
        {
        }

        public void RequestPanelLastHistoryEventNumber()
        {
        }

        /// <summary>
        /// Panel status rights and the panel's time; the area list is not used.
        /// </summary>
        public BatchMultiPanelInfo RequestBatchMultiPanelInfo(List<int> areaList)
        {
            // Reads the panel time synchronously. If it cannot be read, GetValueOrDefault yields
            // default(DateTime) rather than null.
            return new BatchMultiPanelInfo
            {
                ActionRights = RequestPanelActionRightsSynchronously(new List<PanelActions> { PanelActions.RequestPanelStatus }),
                PanelTime = RequestPanelTimeSynchronous().GetValueOrDefault()
            };
        }

        public void RequestBatchMultiPanelStatusAsynchronous(int intervalInSeconds, int sendCount = 0)
        {
        }

        public void TerminateBatchMultiPanelStatus()
        {
        }

        public void RequestBatchNetInfoAsynchronous(int intervalInSeconds, int sendCount = 0)
        {
        }

        public void TerminateBatchNetInfo()
        {
        }
        #endregion

        /// <summary>
        /// Every authority type except Events receives the full area list 1 to NumberOfAreas.
        /// Events receives an empty list.
        /// </summary>
        private List<AreaAuthorities> MakeAreaAuthorities(IEnumerable<AuthorityTypes> authorities)
        {
            var allAreasList = new List<int>();
            for (var area = 1; area <= _panelTypeFeatures.NumberOfAreas; area++)
            {
                allAreasList.Add(area);
            }

            var result = new List<AreaAuthorities>();

            // The non-Events entries all share the same allAreasList instance.
            foreach (var authority in authorities)
            {
                // Special case for events - no areas
                result.Add(authority == AuthorityTypes.Events
                    ? new AreaAuthorities(authority, new List<int>())
                    : new AreaAuthorities(authority, allAreasList));
            }

            return result;
        }

        /// <summary>
        /// Tears down in a fixed order: scheduler, then processor, then queue, and nulls each one.
        /// The connection is left open. Dispose expects a single call, since a second call finds
        /// Scheduler null.
        /// </summary>
        public void Dispose()
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Disposing provider");
            }

            // The scheduler is cleared and disposed first, before the processor and queue it was
            // built on.
            Scheduler.Clear();
            Scheduler.Dispose();
            Scheduler = null;

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Scheduler disposed");
            }

            // The processor is disposed before the queue it reads is cleared.
            _queueProcessor.Dispose();
            _queueProcessor = null;

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Queue processor disposed");
            }

            // Clearing comes last. Setting the field to null is what Disconnect later tests before
            // sending a hangup.
            _queue.Clear();
            _queue = null;

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Queue cleared");
            }
        }

        /// <summary>
        /// Runs one operation directly while the processor is paused and returns its reply. A
        /// timeout is turned into a ConnectionLostReply instead of an exception.
        /// </summary>
        private IPanelReply MakeSynchronousCall(IOperation operation)
        {
            if (_queueProcessor.Enabled)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("MakeSynchronousCall({0}). Waiting for QueueProcessor to stop.", operation);
                }
                // If the processor is already stopped, WaitForQueueProcessorToStop returns
                // immediately.
                WaitForQueueProcessorToStop();
            }

            IPanelReply reply;
            Task<IPanelReply> task = null;
            try
            {
                // The operation runs on a pool thread so that the wait below can time out.
                task = Task<IPanelReply>.Factory.StartNew(operation.Execute);
                // Allows the connection timeout plus 5000 ms, so a 10000 ms timeout waits up to
                // 15000 ms.
                if (!task.Wait(_connection.TimeoutMilliseconds + 5000))
                {
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info($"Task {operation} timed out.");
                    }
                    // Thrown only to be caught just below, which turns the timeout into a
                    // ConnectionLostReply. Other exceptions from the task pass to the caller.
                    throw new ConnectionTimeoutException($"Task Timed out in SynchronousCall: {operation.OperationTypeName}");
                }

                reply = task.Result;

            }
            catch (ConnectionTimeoutException ex)
            {
                // The reply is built from the firmware driver, so callers testing MessageIsValid
                // or ResponseType still get a reply object.
                reply = new ConnectionLostReply(_firmwareDriver);
                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("{0} failed due to timeout: {1}", operation, ex);
                }
            }
            // Restarts the processor only when it is enabled, matching the stop above.
            if (_queueProcessor.Enabled)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("MakeSynchronousCall({0}). Waiting for QueueProcessor to restart.", operation);
                }
                // After a timeout the operation may still be running. The restart then waits for
                // it to finish, so the processor does not start while the operation is still
                // executing.
                if (task != null && !task.IsCompleted)
                {
                    // The continuation uses this local copy, so it still reaches the same
                    // processor even after Dispose nulls the field.
                    var queueProcessor = _queueProcessor;
                    task.ContinueWith(t => queueProcessor.Start());
                }
                else
                {
                    _queueProcessor.Start();
                }
                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("QueueProcessor restarted.");
                }
            }
            return reply;
        }

        /// <summary>
        /// Returns at once when there is no processor or it is not running. Otherwise it requests a
        /// stop and blocks until the processor reports it has stopped.
        /// </summary>
        private void WaitForQueueProcessorToStop()
        {
            if (_queueProcessor == null || !_queueProcessor.IsRunning)
            {
                return;
            }

            _queueProcessor.RequestStop();

            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("Requesting queue process to stop");
            }

            // Polls every 100 ms with no upper bound on the wait.
            while (_queueProcessor.IsRunning)
            {
                System.Threading.Thread.Sleep(100);
            }

            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("Queue processor has stopped");
            }
        }

        private bool PanelTypeIsCorrect(ProductIds productId)
        {
            // Makes its own synchronous panel status call, so the processor is paused once more
            // during login.
            var panelStatus = RequestPanelStatusSynchronous();
            return panelStatus != null && panelStatus.ProductId == productId;
        }

        /// <summary>
        /// Identifies the instance by the product id given to the constructor.
        /// </summary>
        public override string ToString()
        {
            return $"ServiceProvider for ProductId: {this._productId}";
        }

        /// <summary>
        /// One logger is shared by all instances. The IsInfoEnabled and IsDebugEnabled checks
        /// around each call skip message formatting when that level is off.
        /// </summary>
        private static readonly ILog Logger = new NullLog();
    }
}
