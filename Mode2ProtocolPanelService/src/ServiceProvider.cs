/*
 * Runs one panel session over a single connection. Public methods either run an operation on the
 * calling thread through MakeSynchronousCall, or put it on a priority queue, directly or through a
 * scheduler for repeating requests. A queue processor sends queued work in the background once it
 * is enabled. Every background reply returns through QueueProcessorDataArrived, which updates the
 * configured name and point dictionaries and raises the matching event. Connect must come first:
 * it fills the protocol and panel features, initialises the firmware driver and its feature-bit
 * service, and logs the user in. The configured dictionaries are rebuilt from cached names given
 * through the Set methods, with placeholders for gaps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using Ixdalin.FeatureBits;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.FirmwareDrivers;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.Model;
using Mode2Protocol.PanelService.Operations;
using Mode2Protocol.PanelService.PanelReplies;
using Mode2Protocol.PanelService.Queue;
using ServiceModel;
using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;
using BatchConfiguredItemsReply = Mode2Protocol.PanelService.PanelReplies.BatchConfiguredItemsReply;
using BatchNetInfoReply = Mode2Protocol.PanelService.PanelReplies.BatchNetInfoReply;
using ConnectionLostReply = Mode2Protocol.PanelService.PanelReplies.ConnectionLostReply;
using FeatureBitsReply = Mode2Protocol.PanelService.PanelReplies.FeatureBitsReply;
using PanelStatusReply = Mode2Protocol.PanelService.PanelReplies.PanelStatusReply;
using PanelTimeReply = Mode2Protocol.PanelService.PanelReplies.PanelTimeReply;
using SuccessOrFailureReply = Mode2Protocol.PanelService.PanelReplies.SuccessOrFailureReply;
using PanelActionRights = ServiceModel.Model.PanelActionRights;
using AreaActionRights = ServiceModel.Model.AreaActionRights;
using AreaAuthorities = ServiceModel.Model.AreaAuthorities;
using AreaDetail = ServiceModel.Model.AreaDetail;

using AreaStatusCollection = ServiceModel.Model.AreaStatusCollection;
using AreaTextReply = Mode2Protocol.PanelService.PanelReplies.AreaTextReply;
using BatchRightsAndConfiguration = ServiceModel.Model.BatchRightsAndConfiguration;

using DoorActionRights = ServiceModel.Model.DoorActionRights;

using DoorDetail = ServiceModel.Model.DoorDetail;

using DoorStatusCollection = ServiceModel.Model.DoorStatusCollection;
using DoorTextReply = Mode2Protocol.PanelService.PanelReplies.DoorTextReply;
using PanelProtocolVersions = ServiceModel.Model.PanelProtocolVersions;
using ProtocolFeatures = ServiceModel.Model.ProtocolFeatures;
using PanelFeatures = ServiceModel.Model.PanelFeatures;
using OutputActionRights = ServiceModel.Model.OutputActionRights;

using OutputDetail = ServiceModel.Model.OutputDetail;

using OutputStatusCollection = ServiceModel.Model.OutputStatusCollection;
using OutputTextReply = Mode2Protocol.PanelService.PanelReplies.OutputTextReply;
using PointActionRights = ServiceModel.Model.PointActionRights;

using PointDetail = ServiceModel.Model.PointDetail;

using PointStatusCollection = ServiceModel.Model.PointStatusCollection;
using PointTextReply = Mode2Protocol.PanelService.PanelReplies.PointTextReply;
using UserDetail = ServiceModel.Model.UserDetail;

using HistoryEventCollection = ServiceModel.Model.HistoryEventCollection;

using UserSummary = Mode2Protocol.PanelService.Model.UserSummary;

namespace Mode2Protocol.PanelService
{
    /// <summary>
    /// One instance serves one connection. When the queue processor is enabled, a synchronous call
    /// first waits for it to stop and restarts it afterwards, so foreground and background
    /// operations take turns on the connection. Replies to queued work are turned into the events
    /// declared below. Dispose and Disconnect tear down the queue machinery and the session.
    /// </summary>
    public class ServiceProvider : IPanelServiceProvider, IDisposable
    {
        /// <summary>
        /// A single logger shared by every instance, named after this class. Many messages below
        /// are guarded by IsDebugEnabled or IsInfoEnabled so their format strings are only built
        /// when that level is on.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Assigned only by RequestBatchRightsAndConfiguration. It is copied into each
        /// BatchMultiItemsStatus built for the multi-panel status operations, so it stays null
        /// until that batch call has succeeded.
        /// </summary>
        private AreaActionRights _viewAreaRights { get; set; }

        /// <summary>
        /// Names supplied by SetAreaNames. Each configured area id is looked up here to seed
        /// _configuredAreaNames, and the text CRC comparison uses these texts as the cached side.
        /// The field holds the caller's list reference, not a copy.
        /// </summary>
        private IList<AreaDetail> _areaNamesFromCache = new List<AreaDetail>();

        private IList<UserDetail> _userNamesFromCache = new List<UserDetail>();

        /// <summary>
        /// Door names supplied by SetDoorNames. They are read when the door dictionary is rebuilt
        /// and when door text CRCs are compared.
        /// </summary>
        private IList<DoorDetail> _doorNamesFromCache = new List<DoorDetail>();

        /// <summary>
        /// Output names supplied by SetOutputNames. They are read when the output dictionary is
        /// rebuilt and when output text CRCs are compared.
        /// </summary>
        private IList<OutputDetail> _outputNamesFromCache = new List<OutputDetail>();

        /// <summary>
        /// Point details supplied by SetPointDetails. The configured-point rebuilds put these same
        /// PointDetail objects into _configuredPointDetails, so later text and area updates there
        /// also change the objects in this list.
        /// </summary>
        private IList<PointDetail> _pointDetailsFromCache = new List<PointDetail>();

        /// <summary>
        /// Maps area number to name for every area the panel reports as configured. It is cleared
        /// and refilled by both batch methods and by RequestConfigAreasMetadataSynchronous, and
        /// AreaText replies overwrite single entries. While it is empty, the area status methods do
        /// nothing or return null. The same instance is handed to status and alarm operations.
        /// </summary>
        private readonly Dictionary<int ,string> _configuredAreaNames = new Dictionary<int, string>();
        /// <summary>
        /// Filled only from UserNames replies, which add new user numbers and overwrite changed
        /// names. No code here clears it, so entries persist across reconnect attempts on the same
        /// instance.
        /// </summary>
        private readonly Dictionary<int, string> _configuredUserNames = new Dictionary<int, string>();

        /// <summary>
        /// Rebuilt by the batch methods only for panel types that support doors, and by
        /// RequestConfigDoorsMetadataSynchronous. While it is empty, the door status methods do
        /// nothing or return null.
        /// </summary>
        private readonly Dictionary<int ,string> _configuredDoorNames = new Dictionary<int, string>();

        /// <summary>
        /// Rebuilt the same way as the area names. Unlike areas, doors and points, the output
        /// status methods send whatever this holds, even when it is empty.
        /// </summary>
        private readonly Dictionary<int, string> _configuredOutputNames = new Dictionary<int, string>();

        /// <summary>
        /// Maps point number to its detail: text, primary area and secondary area. The point text,
        /// points-in-area and faulted-point paths index it directly, so a point number that was not
        /// loaded here throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, PointDetail> _configuredPointDetails = new Dictionary<int, PointDetail>();
        /// <summary>
        /// Holds one entry per authority type asked for by the last RequestAreaAuthorities call.
        /// AreaAuthorities replies fill the entries, and the combined list is raised once every
        /// entry has been received.
        /// </summary>
        private readonly Dictionary<AuthorityTypes, AreaAuthorityTracker> _areaAuthorityTracker = new Dictionary<AuthorityTypes, AreaAuthorityTracker>();


        /// <summary>
        /// Returns the live dictionary, not a copy. Callers see every later rebuild, and anything
        /// they change feeds into the status and alarm operations built from it.
        /// </summary>
        public Dictionary<int, string> ConfiguredAreaNames
        {
            get { return _configuredAreaNames; }
        }

        public Dictionary<int, string> ConfiguredUserNames
        {
            get { return _configuredUserNames; }
        }

        public Dictionary<int, string> ConfiguredDoorNames
        {
            get { return _configuredDoorNames; }
        }

        public Dictionary<int, string> ConfiguredOutputNames
        {
            get { return _configuredOutputNames; }
        }

        /// <summary>
        /// Returns the live dictionary. Its PointDetail values can be the same objects as those in
        /// the list given to SetPointDetails, so text or area changes show up in both places.
        /// </summary>
        public Dictionary<int, PointDetail> ConfiguredPointDetails
        {
            get { return _configuredPointDetails; }
        }

        /// <summary>
        /// Set by ConnectToPanelSyncronous from the panel's identity reply, after the feature bits
        /// are read. It is null before a connect gets that far.
        /// </summary>
        public PanelProtocolVersions ProtocolVersions { get; private set; }

        public event Action<AreaStatusCollection> AreaStatusArrived;

        public event Action<ServiceModel.Model.PanelStatus> PanelStatusArrived;

        public event Action<DateTime> PanelTimeArrived;

        /// <summary>
        /// Raised from three places. A ConfigurationChanged reply raises it with that text and then
        /// calls Dispose. QueueProcessorConnectionLost raises it after the queue is cleared.
        /// MakeSynchronousCall raises it when a synchronous operation returns ConnectionLost.
        /// </summary>
        public event Action<string> ConnectionLost;

        /// <summary>
        /// Raised with the reply message for queued operations, or with the operation type name
        /// when a synchronous call comes back NotAuthorized.
        /// </summary>
        public event Action<string> NotAuthorized;

        public event Action<Exception, string> ProcessingError;

        public event Action<OutputStatusCollection> OutputStatusArrived;

        public event Action<PointStatusCollection> PointStatusArrived;

        /// <summary>
        /// Carries PointMetaData built from _configuredPointDetails for each faulted point number,
        /// each marked with true as its fourth constructor argument.
        /// </summary>
        public event Action<ReadOnlyCollection<PointMetaData>> FaultedPointsArrived;

        public event Action<DoorStatusCollection> DoorStatusArrived;

        /// <summary>
        /// Carries the operation type name and a message. Failures of text and points-in-area
        /// requests are re-queued for retry instead of being raised here.
        /// </summary>
        public event Action<string, string> PanelOperationFailed;

        public event Action PointMetaDataLoaded;

        /// <summary>
        /// Raised once per RequestAreaAuthorities round, when every requested authority type has
        /// replied.
        /// </summary>
        public event Action<List<AreaAuthorities>> AreaAuthoritiesArrived;

        public event Action<AreaActionRights> AreaActionRightsArrived;

        public event Action<DoorActionRights> DoorActionRightsArrived;

        public event Action<OutputActionRights> OutputActionRightsArrived;

        public event Action<PanelActionRights> PanelActionRightsArrived;

        public event Action<PointActionRights> PointActionRightsArrived;

        public event Action<Dictionary<AlarmMemoryPriorities, int>> AlarmEventSummaryArrived;

        public event Action<HistoryEventCollection> HistoryArrived;

        /// <summary>
        /// Raised before the first history chunk is requested, starting from the number it carries.
        /// </summary>
        public event Action<int> HistoryLastNumberArrived;

        /// <summary>
        /// The events in the collection have already been passed through the alarm rewriter
        /// together with the configured area names.
        /// </summary>
        public event Action<AlarmEventDetailCollection> AlarmEventDetailArrived;

        /// <summary>
        /// Not raised when the panel's result is FireAlarmExists; the same filter applies to the
        /// two bypass status events below.
        /// </summary>
        public event Action<ArmingEventStatus> ArmingEventStatusArrived;

        public event Action<BypassPointsEventStatus> BypassPointEventsStatusArrived;

        public event Action<UnbypassPointsEventStatus> UnbypassPointEventsStatusArrived;

        public event Action<BatchMultiPanelStatus> BatchMultiPanelStatusReplyArrived;

        public event Action<BatchMultiPanelInfo> PanelStaticInfoPartArrived;

        public event Action<List<ModuleIPAddressInfoC>> BatchNetInfoReplyArrived;

        /// <summary>
        /// The arguments are the point number, the old text and the new text. It is raised before
        /// the stored text is overwritten.
        /// </summary>
        public event Action<int, string, string> PointTextChanged;

        /// <summary>
        /// The arguments are the point number, the area number held before, and the area number
        /// from the PointsInArea reply.
        /// </summary>
        public event Action<int, int, int> PointAreaChanged;

        public event Action<int, string, string> AreaTextChanged;

        /// <summary>
        /// Also raised for a user number seen for the first time; in that case the old and new name
        /// arguments are the same string.
        /// </summary>
        public event Action<int, string, string> UserNameChanged;

        public event Action<int, string, string> OutputTextChanged;

        public event Action<int, string, string> DoorTextChanged;

        /// <summary>
        /// The number of events requested per chunk when a LastHistoryNumber reply starts history
        /// retrieval.
        /// </summary>
        public int HISTORY_CHUNK_SIZE { get; } = 20;

        /// <summary>
        /// Shared by every operation built in this class; background and synchronous sends take
        /// turns on it.
        /// </summary>
        private readonly IConnection _connection;
        /// <summary>
        /// Starts as the device's product id and is replaced by the id the panel reports during
        /// connect. It selects the event-log parser for history.
        /// </summary>
        private ProductIds _productId;
        private readonly ISessionLog _sessionLog;

        private readonly Mode2ConnectionUsers _mode2ConnectionUser;
        private readonly IAlarmRewriter _alarmRewriter;
        private readonly string _connectionPasscode;
        private readonly PushNotificationRegistrar _registrar;
        private readonly string _applicationIdentifier;
        private readonly string _mobileDeviceIdentifier;
        /// <summary>
        /// Replaced during connect by the copy fetched from the account manager. That copy is
        /// marked as authenticated or not and then sent back through UpdateDeviceAsync.
        /// </summary>
        Device _device;
        /// <summary>
        /// Created on the first history request for _productId and reused afterwards. It stays null
        /// for product ids the parser switch does not list.
        /// </summary>
        private IEventLogDataParser _eventLogDataParser;

        readonly string _userPin;
        /// <summary>
        /// Set by the first Disconnect and never cleared, so every later Disconnect returns at
        /// once.
        /// </summary>
        private bool _isDisconnecting;

        /// <summary>
        /// Built for the connection's panel address. Its ProtocolFeatures and FeatureBitService are
        /// only assigned during connect, and the rights methods read supported formats from it, so
        /// those methods need a completed connect.
        /// </summary>
        private readonly IFirmwareDriver _firmwareDriver;

        /// <summary>
        /// Pending operations by priority. It is fed by request methods, by the scheduler, by text
        /// retries and by the CRC handlers. Dispose sets it to null.
        /// </summary>
        private PriorityQueue _queue;
        /// <summary>
        /// Takes operations from _queue once StartQueueProcessor enables it. It reports back only
        /// through the three handlers wired in the constructor.
        /// </summary>
        private QueueProcessor _queueProcessor;
        /// <summary>
        /// Holds repeating operations with their interval in milliseconds. It was built over the
        /// same _queue.
        /// </summary>
        private Scheduler _scheduler;

        /// <summary>
        /// Starts empty. Connect fills PanelTypeFeatures and PanelFeatures, and user login adds the
        /// UserIndex. Feature-dependent methods read these values, so they rely on connect having
        /// run.
        /// </summary>
        private ProtocolFeatures _protocolFeatures;

        /// <summary>
        /// Copied from each PanelHistoryReply. Once it is true, RequestPanelHistoryChunk stops
        /// queuing further chunk requests.
        /// </summary>
        private bool _allHistoryRetrieved;

        /// <summary>
        /// Only wires objects together. There is no panel traffic until a connect call, and queued
        /// work is not sent until StartQueueProcessor enables the processor.
        /// </summary>
        public ServiceProvider(IConnection connection, Device device, ISessionLog sessionLog, Mode2ConnectionUsers mode2ConnectionUser, IAlarmRewriter alarmRewriter, string userPin, string connectionPasscode, PushNotificationRegistrar registrar, string applicationIdentifier, string mobileDeviceIdentifier)
        {
            _connection = connection;
            // The initial product id; ConnectToPanelSyncronous overwrites it with the id the panel
            // reports.
            _productId = device.ProductId;

            _sessionLog = sessionLog;
            _mode2ConnectionUser = mode2ConnectionUser;
            _alarmRewriter = alarmRewriter;
            _connectionPasscode = connectionPasscode;
            _registrar = registrar;
            _applicationIdentifier = applicationIdentifier;
            _mobileDeviceIdentifier = mobileDeviceIdentifier;

            _device = device;

            _userPin = userPin;

            _protocolFeatures = new ProtocolFeatures();

            // The driver knows only the address at this point; its protocol features and
            // feature-bit service are supplied during connect.
            _firmwareDriver = new Step4FirmwareDriver(connection.PanelAddress);

            _queue = new PriorityQueue();
            // The processor receives the queue together with its own panel-time request operation
            // built over the same connection, driver and session log.
            _queueProcessor = new QueueProcessor(_queue, new RequestPanelTimeOperation(connection, _firmwareDriver, sessionLog));
            // These three handlers are the only route by which background results reach the events
            // of this class.
            _queueProcessor.DataArrived += QueueProcessorDataArrived;
            _queueProcessor.ConnectionLost += QueueProcessorConnectionLost;
            _queueProcessor.PanelOperationFailed += QueueProcessorPanelOperationFailed;

            // The scheduler is built over the same queue the processor reads.
            _scheduler = new Scheduler(_queue);
        }

        /// <summary>
        /// Dispatches one reply by its ReplyType. Most cases cast the reply and, when the cast
        /// works and a handler is attached, raise one event. The naming and point cases also update
        /// the configured dictionaries, and some cases queue follow-up requests.
        /// RequestBatchMultiPanelInfo also calls this on its own thread for PointsInArea replies.
        /// An unknown ReplyType throws InvalidOperationException.
        /// </summary>
        private void QueueProcessorDataArrived(IPanelReply reply)
        {
            if (Logger.IsDebugEnabled)
                Logger.Info("Received {0} from QueueProcessor".Fmt(reply.ReplyType));

            switch (reply.ReplyType)
            {
                #region Configuration Changed
                // Subscribers are told the connection is lost, with the text ConfigurationChanged.
                // Dispose then stops the scheduler and processor and drops the queue, so this
                // provider can no longer queue work.
                case PanelReplyTypes.ConfigurationChanged:
                    ConnectionLost?.Invoke("ConfigurationChanged");
                    Dispose();
                    break;
                #endregion
                #region Panel Status Operations
                case PanelReplyTypes.PanelTime:
                    {
                        var timeReply = reply as PanelTimeReply;
                        if (PanelTimeArrived != null && timeReply != null)
                        {
                            PanelTimeArrived(timeReply.PanelTime);
                        }
                    }
                    break;
                #endregion
                #region Alarm Area Operations
                case PanelReplyTypes.AreaStatus:
                    var areaReply = reply as AreaStatusReply;
                    if (AreaStatusArrived != null && areaReply != null)
                    {
                        AreaStatusArrived.Invoke(areaReply.AreaStatusCollection);
                    }
                    break;
                #endregion
                #region Door Operations
                case PanelReplyTypes.DoorStatus:
                    var doorReply = reply as DoorStatusReply;
                    if (DoorStatusArrived != null && doorReply != null)
                    {
                        DoorStatusArrived.Invoke(doorReply.DoorStatusCollection);
                    }
                    break;
                #endregion
                #region Output Operations
                case PanelReplyTypes.OutputStatus:
                    var outputReply = reply as OutputStatusReply;
                    if (OutputStatusArrived != null && outputReply != null)
                    {
                        OutputStatusArrived.Invoke(outputReply.OutputStatusCollection);
                    }
                    break;
                #endregion
                #region Panel Operations
                case PanelReplyTypes.PanelStatus:
                    var panelReply = reply as PanelStatusReply;
                    if (PanelStatusArrived != null && panelReply != null)
                    {
                        PanelStatusArrived.Invoke(panelReply.PanelStatus);
                    }
                    break;
                #endregion
                #region Point Operations
                case PanelReplyTypes.PointStatus:
                    var pointReply = reply as PointStatusReply;
                    if (Logger.IsDebugEnabled)Logger.Info(string.Format("PointStatuses: {0}", pointReply.PointStatusCollection));
                    if (PointStatusArrived != null && pointReply != null)
                    {
                        PointStatusArrived.Invoke(pointReply.PointStatusCollection);
                    }
                    break;
                // Each faulted number is looked up in _configuredPointDetails, so a number that
                // the batch or configured-points methods did not load throws KeyNotFoundException
                // here. Example: a reply holding point 7, stored in area 2 with text Hall, gives
                // one PointMetaData (7, 2, Hall, true, its secondary area).
                case PanelReplyTypes.FaultedPoints:
                    var pointsInAlarmsReply = reply as FaultedPointsReply;
                    if (FaultedPointsArrived != null && pointsInAlarmsReply != null)
                    {
                        var pointList = new List<PointMetaData>();
                        pointList.AddRange(pointsInAlarmsReply.FaultedPoints.Select(pointNumber => new PointMetaData(
                            _configuredPointDetails[pointNumber].Number,
                            _configuredPointDetails[pointNumber].PrimaryAreaNumber,
                            _configuredPointDetails[pointNumber].Text,
                            true,
                            _configuredPointDetails[pointNumber].SecondaryAreaNumber)));

                        FaultedPointsArrived.Invoke(new ReadOnlyCollection<PointMetaData>(pointList));
                    }
                    break;
                // A FireAlarmExists result is dropped here and reaches no subscriber.
                case PanelReplyTypes.BypassPointsReply:
                    var bypassPointsReply = reply as BypassPointsReply;
                    if (BypassPointEventsStatusArrived != null && bypassPointsReply != null && bypassPointsReply.ActionResult != ActionResults.FireAlarmExists)
                    {
                        BypassPointEventsStatusArrived(new BypassPointsEventStatus { ActionResult = bypassPointsReply.ActionResult, AttemptedPoints = bypassPointsReply.AttemptedPoints });
                    }
                    break;
                case PanelReplyTypes.UnbypassPointsReply:
                    var unbypassPointsReply = reply as UnbypassPointsReply;
                    if (UnbypassPointEventsStatusArrived != null &&
                        unbypassPointsReply != null && unbypassPointsReply.ActionResult != ActionResults.FireAlarmExists)
                    {
                        UnbypassPointEventsStatusArrived(new UnbypassPointsEventStatus
                        {
                            ActionResult = unbypassPointsReply.ActionResult,
                            AttemptedPoints = unbypassPointsReply.AttemptedPoints
                        });
                    }
                    break;

                // Service bypass replies feed the same bypass and unbypass status events as
                // ordinary bypass replies; the reply's Action chooses between them. Anything other
                // than Bypass is treated as unbypass.
                case PanelReplyTypes.ServiceBypassPointsReply:
                    var serviceBypassPointsReply = reply as ServiceBypassPointsReply;
                    if (serviceBypassPointsReply != null)
                    {
                        if (serviceBypassPointsReply.Action == ServiceBypassActions.Bypass)
                        {
                            if (BypassPointEventsStatusArrived != null && serviceBypassPointsReply.ActionResult != ActionResults.FireAlarmExists)
                            {
                                BypassPointEventsStatusArrived(new BypassPointsEventStatus { ActionResult = serviceBypassPointsReply.ActionResult, AttemptedPoints = serviceBypassPointsReply.AttemptedPoints });
                            }
                        }
                        else
                        {
                            if (UnbypassPointEventsStatusArrived != null && serviceBypassPointsReply.ActionResult != ActionResults.FireAlarmExists)
                            {
                                UnbypassPointEventsStatusArrived(new UnbypassPointsEventStatus
                                {
                                    ActionResult = serviceBypassPointsReply.ActionResult,
                                    AttemptedPoints = serviceBypassPointsReply.AttemptedPoints
                                });
                            }
                        }
                    }
                    break;
                #endregion
                #region ArmingEvents
                // Carries the attempted areas and the arm type from the reply, unless the result
                // is FireAlarmExists.
                case PanelReplyTypes.AreaArmReply:
                    var armAreasReply = reply as AreaArmReply;
                    if (ArmingEventStatusArrived != null && armAreasReply != null && armAreasReply.ActionResult != ActionResults.FireAlarmExists)
                    {
                        ArmingEventStatusArrived(new ArmingEventStatus { ActionResult = armAreasReply.ActionResult, AttemptedAreas = armAreasReply.AttemptedAreas, ArmType = armAreasReply.ArmType });
                    }
                    break;

                // The arm-then-force reply is a plain success-or-failure reply, so only
                // ActionResult and Message are set and AttemptedAreas and ArmType stay at their
                // defaults.
                case PanelReplyTypes.ArmThenForceArmAreas:
                    var armThenForceArmAreasReply = reply as SuccessOrFailureReply;
                    if (ArmingEventStatusArrived != null && armThenForceArmAreasReply != null && armThenForceArmAreasReply.ActionResult != ActionResults.FireAlarmExists)
                    {
                        ArmingEventStatusArrived(new ArmingEventStatus { ActionResult = armThenForceArmAreasReply.ActionResult, Message = armThenForceArmAreasReply.Message });
                    }
                    break;
                #endregion

                #region ConfiguredUserNames
                // Merges one page of user names and asks for the next page. Example: a reply with
                // users 1 to 10 gives nextUserNumber 11, so names from 11 are requested. A page
                // whose highest user is 64 gives 65 and paging stops. An empty page also stops,
                // because the Any check fails.
                case PanelReplyTypes.UserNames:
                    var reply2 = reply as UserNamesReply;
                    if (Logger.IsDebugEnabled) Logger.Info(string.Format("Retrieved {0} uesr names", reply2.UserNames.Count()));
                    foreach (UserSummary userSummary in reply2.UserNames)
                    {
                        // A known user raises UserNameChanged only when the name differs, passing
                        // the stored name as the old value.
                        if (_configuredUserNames.ContainsKey(userSummary.UserNumber))
                        {
                            if (_configuredUserNames[userSummary.UserNumber] != userSummary.UserName)
                            {
                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Info(string.Format("User {0} name changed from {1} to {2}", userSummary.UserNumber, _configuredUserNames[userSummary.UserNumber], userSummary.UserName));
                                }

                                // The event is raised before the stored name is replaced, so
                                // handlers can still read the old name from ConfiguredUserNames.
                                if (UserNameChanged != null) { UserNameChanged(userSummary.UserNumber, _configuredUserNames[userSummary.UserNumber], userSummary.UserName); }
                                _configuredUserNames[userSummary.UserNumber] = userSummary.UserName;
                            }
                            else
                            {
                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Info(string.Format("User {0} already has name {1}", userSummary.UserNumber, userSummary.UserName));
                                }
                            }
                        }
                        else
                        {
                            if (Logger.IsDebugEnabled)
                            {
                                Logger.Info(string.Format("Adding user {0} with name {1}", userSummary.UserNumber, userSummary.UserName));
                            }
                            // The name is added before the event is raised, so both name arguments
                            // carry the new name.
                            _configuredUserNames.Add(userSummary.UserNumber, userSummary.UserName);
                            if (UserNameChanged != null) { UserNameChanged(userSummary.UserNumber, _configuredUserNames[userSummary.UserNumber], userSummary.UserName); }
                        }
                    }
                    if (reply2.UserNames.Any())
                    {
                        // One more than the highest user number in this page; the Max is taken
                        // over UserNumber + 1.
                        int nextUserNumber = reply2.UserNames.Max(x => x.UserNumber + 1);
                        if (Logger.IsDebugEnabled) Logger.Info(string.Format("New user starting number is {0}", nextUserNumber));
                        // Paging stops once the next number passes 64. RequestConfiguredUserNames
                        // also queues nothing if the panel lacks user-name support.
                        if (nextUserNumber <= 64)
                        {
                            RequestConfiguredUserNames(nextUserNumber);
                        }
                    }
                    Logger.Info(string.Format("Total configured users: {0}", _configuredUserNames.Count));
                    break;
                #endregion

                #region TextCrcs
                // Handles a CRC reply for one entity type. The CRC service compares the panel's
                // CRCs against the configured ids and the cached texts and returns the ids whose
                // text must be fetched. Each of those is queued as a text request with no priority
                // argument. An unrecognised TextCrcTypes value falls through and queues nothing.
                case PanelReplyTypes.TextCrcs:
                    var textCrcReply = reply as TextCrcReply;
                    if (textCrcReply != null)
                    {
                        switch (textCrcReply.TextCrcTypes)
                        {
                            case TextCrcTypes.Areas:
                                var cachedAreaEntityTexts = _areaNamesFromCache.Select(a => new EntityText(a.Number, a.Text));
                                CrcEntityTextServicee textService = new CrcEntityTextServicee(
                                    textCrcReply.TextCrc, 
                                    _configuredAreaNames.Select(a => a.Key), 
                                    cachedAreaEntityTexts);
                                var textIdsToUpdate = textService.GetIdsOfTextToUpdate().ToList();
                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Info("Update Text for area ids: {0}".Fmt(string.Join(",", textIdsToUpdate)));
                                }
                                foreach (int areaId in textIdsToUpdate)
                                {
                                    _queue.Enqueue(new RequestAreaTextOperation(_connection, _firmwareDriver, _sessionLog, areaId));
                                    if (Logger.IsDebugEnabled)
                                    {
                                        Logger.Info("Queued text request for area {0}".Fmt(areaId));
                                    }
                                }

                                break;
                            case TextCrcTypes.Outputs:
                                var cachedOutputEntityTexts =
                                    _outputNamesFromCache.Select(a => new EntityText(a.Number, a.Text));
                                CrcEntityTextServicee outputTextService = new CrcEntityTextServicee(
                                    textCrcReply.TextCrc,
                                    _configuredOutputNames.Select(a => a.Key),
                                    cachedOutputEntityTexts);
                                var outputTextIdsToUpdate = outputTextService.GetIdsOfTextToUpdate().ToList();
                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Info("Update Text for output ids: {0}".Fmt(string.Join(",", outputTextIdsToUpdate)));
                                }
                                foreach (int outputId in outputTextIdsToUpdate)
                                {
                                    _queue.Enqueue(new RequestOutputTextOperation(_connection, _firmwareDriver, _sessionLog, outputId));
                                    if (Logger.IsDebugEnabled)
                                    {
                                        Logger.Info("Queued text request for output {0}".Fmt(outputId));
                                    }
                                }
                                break;
                            // For points, membership of every configured area is re-requested
                            // first, at Normal priority, before texts are compared.
                            case TextCrcTypes.Points:
                                foreach (int areaNumber in _configuredAreaNames.Keys)
                                {
                                    _queue.Enqueue(new RequestPointsInAreaOperation(_connection, _firmwareDriver, _sessionLog, areaNumber), QueuePriorities.Normal);
                                }

                                var cachedPointEntityTexts =_pointDetailsFromCache.Select(a => new EntityText(a.Number, a.Text));
                                CrcEntityTextServicee pointTextService = new CrcEntityTextServicee(
                                    textCrcReply.TextCrc,
                                    _configuredPointDetails.Select(a => a.Key),
                                    cachedPointEntityTexts);
                                var pointTextIdsToUpdate = pointTextService.GetIdsOfTextToUpdate().ToList();

                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Info("Update Text for point ids: {0}".Fmt(string.Join(",", pointTextIdsToUpdate)));
                                }

                                foreach (int pointId in pointTextIdsToUpdate)
                                {
                                    _queue.Enqueue(new RequestPointTextOperation(_connection, _firmwareDriver, _sessionLog, pointId));
                                    if (Logger.IsDebugEnabled)
                                    {
                                        Logger.Info("Queued text request for point {0}".Fmt(pointId));
                                    }
                                }
                                break;
                            case TextCrcTypes.Doors:
                                var doorTextService = new CrcEntityTextServicee(textCrcReply.TextCrc, _configuredDoorNames.Select(a => a.Key),
                                    _doorNamesFromCache.Select(a => new EntityText(a.Number, a.Text)));
                                foreach (int doorId in doorTextService.GetIdsOfTextToUpdate().ToList())
                                {
                                    _queue.Enqueue(new RequestDoorTextOperation(_connection, _firmwareDriver, _sessionLog, doorId));
                                }
                                break;
                        }
                    }
                    break;
                #endregion
                #region Text
                // The area must already be in _configuredAreaNames; an unknown area number throws
                // KeyNotFoundException. The change event receives the stored name before it is
                // overwritten. The door, output and point cases below follow the same rule against
                // their own dictionaries.
                case PanelReplyTypes.AreaText:
                    var areaTextReply = reply as AreaTextReply;
                    if (areaTextReply != null)
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("Area {0} text: {1}".Fmt(areaTextReply.AreaNumber, areaTextReply.AreaName));

                        }
                        if (areaTextReply.AreaName != _configuredAreaNames[areaTextReply.AreaNumber])
                        {
                            if (AreaTextChanged != null) { AreaTextChanged(areaTextReply.AreaNumber, _configuredAreaNames[areaTextReply.AreaNumber], areaTextReply.AreaName); }
                            _configuredAreaNames[areaTextReply.AreaNumber] = areaTextReply.AreaName;
                        }
                    }
                    break;
                case PanelReplyTypes.DoorText:
                    var doorTextReply = reply as DoorTextReply;
                    if (doorTextReply != null)
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("Door {0} text: {1}".Fmt(doorTextReply.DoorNumber, doorTextReply.DoorName));
                        }
                        if (doorTextReply.DoorName != _configuredDoorNames[doorTextReply.DoorNumber])
                        {
                            if (DoorTextChanged != null) { DoorTextChanged(doorTextReply.DoorNumber, _configuredDoorNames[doorTextReply.DoorNumber], doorTextReply.DoorName); }
                            _configuredDoorNames[doorTextReply.DoorNumber] = doorTextReply.DoorName;
                        }
                    }
                    break;
                case PanelReplyTypes.OutputText:
                    var outputTextReply = reply as OutputTextReply;
                    if (outputTextReply != null)
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("Output {0} text: {1}".Fmt(outputTextReply.OutputNumber, outputTextReply.OutputName));
                        }
                        if (outputTextReply.OutputName != _configuredOutputNames[outputTextReply.OutputNumber])
                        {
                            if (OutputTextChanged != null) { OutputTextChanged(outputTextReply.OutputNumber, _configuredOutputNames[outputTextReply.OutputNumber], outputTextReply.OutputName); }
                            _configuredOutputNames[outputTextReply.OutputNumber] = outputTextReply.OutputName;
                        }
                    }
                    break;
                // The new text is written into the PointDetail object itself, which may be the
                // same instance held in the list given to SetPointDetails.
                case PanelReplyTypes.PointText:
                    var pointTextReply = reply as PointTextReply;
                    if (pointTextReply != null)
                    {
                        if (Logger.IsInfoEnabled)
                        {
                            Logger.Info(
                                "Point {0} text: {1}; cached: {2}"
                                .Fmt(
                                pointTextReply.PointNumber, 
                                pointTextReply.PointName,
                                _configuredPointDetails[pointTextReply.PointNumber].Text));
                        }
                        if (pointTextReply.PointName != _configuredPointDetails[pointTextReply.PointNumber].Text)
                        {
                            if (Logger.IsDebugEnabled)
                            {
                                Logger.Info("Point name is not the same as cached name: "+_configuredPointDetails[pointTextReply.PointNumber].Text);
                            }
                            if (PointTextChanged != null)
                            {
                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Info(string.Format("Raising event for point text {0} - {1}",
                                        pointTextReply.PointNumber, pointTextReply.PointName));
                                }
                                PointTextChanged(pointTextReply.PointNumber, _configuredPointDetails[pointTextReply.PointNumber].Text, pointTextReply.PointName);
                            }
                            _configuredPointDetails[pointTextReply.PointNumber].Text = pointTextReply.PointName;
                        }
                    }
                    break;
                // Applies area membership from a PointsInArea reply to each listed point, which
                // must already be in _configuredPointDetails.
                case PanelReplyTypes.PointsInArea:
                    var pointsInAreaReply = reply as PointsInAreaReply;
                    if (pointsInAreaReply != null)
                    {
                        if (Logger.IsDebugEnabled) Logger.Info(string.Format("PointsInArea reply: {0} points in area {1}", pointsInAreaReply.PointList.Count, pointsInAreaReply.AreaNumber));
                        foreach (var pointNumber in pointsInAreaReply.PointList)
                        {
                            // When the panel type allows a point in two areas, the reply's area
                            // number picks the slot: area 1 writes the primary and area 2 writes
                            // the secondary. The change event is raised even if the value was
                            // already the same. Any other area number throws
                            // InvalidOperationException out of this handler.
                            if (_protocolFeatures.PanelTypeFeatures.AllowsPointsInTwoAreas)
                            {
                                if (pointsInAreaReply.AreaNumber == 1)
                                {
                                    if (PointAreaChanged != null) { PointAreaChanged(pointNumber, _configuredPointDetails[pointNumber].PrimaryAreaNumber, pointsInAreaReply.AreaNumber); }
                                    _configuredPointDetails[pointNumber].PrimaryAreaNumber = pointsInAreaReply.AreaNumber;
                                }
                                else if (pointsInAreaReply.AreaNumber == 2)
                                {
                                    if (PointAreaChanged != null) { PointAreaChanged(pointNumber, _configuredPointDetails[pointNumber].SecondaryAreaNumber, pointsInAreaReply.AreaNumber); }
                                    _configuredPointDetails[pointNumber].SecondaryAreaNumber = pointsInAreaReply.AreaNumber;
                                }
                                else
                                {
                                    Logger.Error($"Invalid area number '{pointsInAreaReply.AreaNumber}' for Solution Series panel");
                                    throw new InvalidOperationException($"Invalid area number '{pointsInAreaReply.AreaNumber}' for Solution Series panel");
                                }
                            }
                            else
                            {
                                // Otherwise a point has one area, and a change is logged, raised
                                // and stored only when the reply's area differs from the stored
                                // primary. Example: point 5 stored in area 1 and listed in an area
                                // 3 reply gives PointAreaChanged(5, 1, 3) and primary area 3.
                                if (pointsInAreaReply.AreaNumber != _configuredPointDetails[pointNumber].PrimaryAreaNumber)
                                {
                                    if (Logger.IsInfoEnabled)
                                    {
                                        Logger.Info("Point {0} moved from Area {1} to Area {2}".Fmt(pointNumber, _configuredPointDetails[pointNumber].PrimaryAreaNumber, pointsInAreaReply.AreaNumber));
                                    }
                                    if (PointAreaChanged != null) { PointAreaChanged(pointNumber, _configuredPointDetails[pointNumber].PrimaryAreaNumber, pointsInAreaReply.AreaNumber); }
                                    _configuredPointDetails[pointNumber].PrimaryAreaNumber = pointsInAreaReply.AreaNumber;
                                }
                            }
                        }
                    }
                    break;
                #endregion

                #region Security
                // The reply message is passed on only when a NotAuthorized handler is attached.
                case PanelReplyTypes.NotAuthorized:
                    var notAuthorized = reply as NotAuthorizedReply;
                    if (notAuthorized != null && NotAuthorized != null)
                    {
                        if (Logger.IsInfoEnabled)
                        {
                            Logger.Info("Operation not authorized".Fmt(notAuthorized.Message));
                        }
                        NotAuthorized(notAuthorized.Message);
                    }
                    break;
                // Replies are only recorded while a handler is attached. The tracker must already
                // hold the reply's authority, as seeded by RequestAreaAuthorities, or the indexer
                // throws KeyNotFoundException. Example: with two types requested, the first reply
                // marks one entry and raises nothing, and the second raises one list of two.
                // Entries stay received, so a further reply raises the full list again until the
                // tracker is reset.
                case PanelReplyTypes.AreaAuthorities:
                    var authReply = reply as AreaAuthorityReply;
                    if (authReply != null && AreaAuthoritiesArrived != null)
                    {
                        _areaAuthorityTracker[authReply.Authority].AreaList = authReply.AreaList;
                        _areaAuthorityTracker[authReply.Authority].Received = true;
                        if (_areaAuthorityTracker.All(t => t.Value.Received) && AreaAuthoritiesArrived != null)
                        {
                            var authorityList =
                                    _areaAuthorityTracker.Select(
                                            areaAuthorityTracker =>
                                                    new AreaAuthorities(areaAuthorityTracker.Key, areaAuthorityTracker.Value.AreaList));
                            AreaAuthoritiesArrived(authorityList.ToList());
                        }
                    }
                    break;
                // The area, door, output and panel permission replies are each wrapped in their
                // rights type and passed on unchanged.
                case PanelReplyTypes.AllowedAreas:
                    var areaPermissionReply = reply as AllowedAreasForActionReply;
                    if (areaPermissionReply != null)
                    {
                        if (AreaActionRightsArrived != null)
                        {
                            AreaActionRightsArrived(new AreaActionRights(areaPermissionReply.AreaAction, areaPermissionReply.AreaList));
                        }
                    }
                    break;
                case PanelReplyTypes.AllowedDoors:
                    var allowedDoorsReply = reply as AllowedDoorsForActionReply;
                    if (allowedDoorsReply != null)
                    {
                        if (DoorActionRightsArrived != null)
                        {
                            DoorActionRightsArrived(new DoorActionRights(allowedDoorsReply.DoorAction, allowedDoorsReply.DoorList));
                        }
                    }
                    break;
                case PanelReplyTypes.AllowedOutputs:
                    var outputPermissionReply = reply as PermissionForOutputActionReply;
                    if (outputPermissionReply != null)
                    {
                        if (OutputActionRightsArrived != null)
                        {
                            OutputActionRightsArrived(new OutputActionRights(outputPermissionReply.OutputAction, outputPermissionReply.IsAllowed));
                        }
                    }
                    break;
                case PanelReplyTypes.PanelPermissions:
                    var panelPermissionReply = reply as PanelPermissionForActionReply;
                    if (panelPermissionReply != null)
                    {
                        if (PanelActionRightsArrived != null)
                        {
                            PanelActionRightsArrived(new PanelActionRights(panelPermissionReply.PanelAction, panelPermissionReply.IsAllowed));
                        }
                    }
                    break;
                #endregion

                #region Alarm History
                case PanelReplyTypes.AlarmEventMemorySummary:
                    var alarmEventSummaryReply = reply as AlarmMemorySummaryReply;
                    if (alarmEventSummaryReply != null && AlarmEventSummaryArrived != null)
                    {
                        if (Logger.IsDebugEnabled) Logger.Info("Alarm Events Summary count: {0}".Fmt(alarmEventSummaryReply.AlarmMemoryPriorityDictionary.Count));
                        AlarmEventSummaryArrived(alarmEventSummaryReply.AlarmMemoryPriorityDictionary);
                    }
                    break;
                // The reply is wrapped with its priority, passed with ConfiguredAreaNames to the
                // alarm rewriter, and only the rewritten collection is raised.
                case PanelReplyTypes.AlarmEventMemoryDetail:
                    var alarmEventDetailReply = reply as AlarmMemoryDetailReply;
                    if (alarmEventDetailReply != null && AlarmEventDetailArrived != null)
                    {
                        var cachedEvents = new AlarmEventDetailCollection()
                        {
                            AlarmPriority = alarmEventDetailReply.AlarmPriority, 
                            AlarmEvents = alarmEventDetailReply.AlarmMemoryDetails
                        };

                        var rewrittenEvents = _alarmRewriter.Rewrite(cachedEvents, ConfiguredAreaNames);

                        if (Logger.IsInfoEnabled)
                        {
                            Logger.Info("{0} has {1} events".Fmt(rewrittenEvents.AlarmPriority, rewrittenEvents.AlarmEvents));
                        }

                        AlarmEventDetailArrived(rewrittenEvents);
                    }
                    break;
                    #endregion
                #region History
                // The last event number is announced and then used as the start of the first chunk
                // request. RequestPanelHistoryChunk ignores it when it is 0 or when all history
                // was already retrieved.
                case PanelReplyTypes.LastHistoryNumber:
                    var hlastReply = (HistoryLastEventNumberReply)reply;
                    Logger.Info(string.Format("LastHistory Data Arrived, {0}", hlastReply.LastHistoryNumber));
                    HistoryLastNumberArrived?.Invoke(hlastReply.LastHistoryNumber);
                    RequestPanelHistoryChunk(hlastReply.LastHistoryNumber, HISTORY_CHUNK_SIZE);
                    break;
                // AllRetrieved is stored before the event is raised, so a chunk request made from
                // a HistoryArrived handler already sees it. An empty chunk updates the flag but
                // raises nothing.
                case PanelReplyTypes.PanelHistoryReply:
                    var historyReply = (PanelHistoryReply)reply;
                    _allHistoryRetrieved = historyReply.AllRetrieved;
                    if (historyReply.HistoryEvents.Any())
                    {
                        HistoryArrived?.Invoke(new HistoryEventCollection(historyReply.HistoryEvents, _allHistoryRetrieved));
                    }

                    break;
                #endregion
                #region MultiPanel

                // The multi-panel status and network info replies are passed through as received.
                case PanelReplyTypes.BatchMultiPanelStatus:
                    {
                        var batchMultiPanelStatusReply = reply as BatchMultiPanelStatusReply;
                        if (batchMultiPanelStatusReply != null)
                        {
                            if (BatchMultiPanelStatusReplyArrived != null)
                            {
                                BatchMultiPanelStatusReplyArrived(batchMultiPanelStatusReply.batchStatus);
                            }
                        }
                    }
                    break;
                case PanelReplyTypes.BatchNetInfo:
                    {
                        var batchNetInfoReply = reply as BatchNetInfoReply;
                        if (batchNetInfoReply != null)
                        {
                            if (BatchNetInfoReplyArrived != null)
                            {
                                BatchNetInfoReplyArrived(batchNetInfoReply.ModuleIpAddressInfos);
                            }
                        }
                    }
                    break;
                #endregion
                #region Connectivity Problems
                // Handled exactly like the processor's own ConnectionLost notification.
                case PanelReplyTypes.ConnectionLost:
                    QueueProcessorConnectionLost("Connection lost");
                    break;
                #endregion
                #region Operation Failed
                // Converted to the failure handler's arguments using the exception's message.
                // Failed text requests among these get re-queued rather than reported.
                case PanelReplyTypes.PanelOperationFailed:
                    var panelOperationFailedReply = reply as PanelOperationFailedReply;
                    if (panelOperationFailedReply != null)
                    {
                        QueueProcessorPanelOperationFailed(panelOperationFailedReply.Operation, panelOperationFailedReply.Exception.Message);
                    }
                    break;
                #endregion
                #region Unhandled ReplyTypes
                // These commands carry only a success flag. Success is silent. Failure goes to the
                // failure handler, which raises PanelOperationFailed because none of these is a
                // text request.
                case PanelReplyTypes.ArmAreas:
                case PanelReplyTypes.SetDoorState:
                case PanelReplyTypes.SetOutputState:
                case PanelReplyTypes.SetPanelTime:
                case PanelReplyTypes.TerminateSession:
                case PanelReplyTypes.SetPanicAlarm:
                case PanelReplyTypes.SilenceBells:
                case PanelReplyTypes.ResetSensors:
                    var response = reply as SuccessOrFailureReply;
                    if (response != null && !response.Success)
                    {
                        QueueProcessorPanelOperationFailed(response.Operation, response.Message);
                    }
                    break;
                #endregion
                #region Unknown ReplyTypes
                default:
                    if (Logger.IsErrorEnabled) Logger.Error("Unhandled reply type: {0}".Fmt(reply.ReplyType));
                    throw new InvalidOperationException("QueueProcessorDataArrived - Unhandled reply type: {0}".Fmt(reply.ReplyType));
                    #endregion
            }
        }

        /// <summary>
        /// Chooses between retry and report by the failed operation's type. The area, point, door
        /// and output text requests and the points-in-area request go back on the queue at Retry
        /// priority and are not reported. Every other operation raises PanelOperationFailed with
        /// its type name.
        /// </summary>
        private void QueueProcessorPanelOperationFailed(IOperation operation, string message)
        {
            if (Logger.IsErrorEnabled) Logger.Error("Panel Operation Failed: {0} - {1}".Fmt(operation.OperationTypeName, message));
            if (operation as RequestAreaTextOperation != null || operation as RequestPointTextOperation != null || operation as RequestPointsInAreaOperation != null || operation as RequestDoorTextOperation != null || operation as RequestOutputTextOperation != null)
            {
                // After Dispose the queue is null and the retry is dropped.
                if (_queue != null)
                {
                    _queue.Enqueue(operation, QueuePriorities.Retry);
                }
                //NOTE: QueueProcessor doesn't need to know when it fails to populate text
                return;
            }

            if (PanelOperationFailed != null)
            {
                PanelOperationFailed(operation.OperationTypeName, message);
            }
        }

        /// <summary>
        /// Clears the scheduler, waits for the processor to stop running, clears the queue, and
        /// only then notifies subscribers.
        /// </summary>
        private void QueueProcessorConnectionLost(string message)
        {
            if (Logger.IsInfoEnabled) Logger.InfoFormat("QueueProcessorConnectionLost - message: {0}", message);
            if (_scheduler != null)
            {
                _scheduler.Clear();
            }

            // The processor has stopped taking items by the time the queue is emptied.
            WaitForQueueProcessorToStop();

            if (_queue != null)
            {
                _queue.Clear();
            }

            if (ConnectionLost != null)
            {
                ConnectionLost(message);
            }
        }

        /// <summary>
        /// Reads the queue directly, so it throws NullReferenceException after Dispose has set
        /// _queue to null.
        /// </summary>
        public int NumberOfOperationsQueued => _queue.Count;

        /// <summary>
        /// The time since the processor last saw a message. It is zero when none has been seen,
        /// because the current time is then subtracted from itself. Example: a last message 30
        /// seconds ago gives 30 seconds.
        /// </summary>
        public TimeSpan QueueStaleness
        {
            get { return DateTime.Now - (_queueProcessor.TimeOfLastMessage ?? DateTime.Now); }
        }

        /// <summary>
        /// Enabling lets queued and scheduled operations be sent. MakeSynchronousCall reads Enabled
        /// to decide whether to pause and restart the processor around each call.
        /// </summary>
        public void StartQueueProcessor()
        {
            _queueProcessor.Enable();
        }

        public bool AllPointMetaDataLoaded
        {
            get { return false; }
        }

        #region Connect Operations

        /// <summary>
        /// Synchronously connects to panel and creates secure session. Returns indication of success.
        /// </summary>
        public ProtocolFeatures ConnectToPanelSyncronous()
        {
            // Failed logins are stored per panel identifier. An unlock time in the future refuses
            // the connect with reason LockedOut before any panel traffic.
            ILoginFailureRepository loginFailureRepository = AccountManagerFactory.MakeLoginFailureRepository();

            var unlockTime = loginFailureRepository.GetUnlockTime(_connection.PanelIdentifier);

            if (unlockTime > DateTime.Now)
            {
                Logger.Info($"Login denied. Locked out until {unlockTime}");

                throw new PanelLoginLockedOutException(unlockTime, $"Login for panel {_connection.PanelIdentifier} locked out until {unlockTime}") { ConnectToPanelFailedReason = ConnectToPanelFailedReasons.LockedOut };
            }

            // First step: read the panel's feature bits and identity, with the default 5 extra
            // seconds of timeout.
            IOperation connectOperation = new FeatureBitOperation(_connection, _firmwareDriver, _sessionLog);
            ConnectTimer.LogConnectTiming("Retrieve feature bits", false);
            FeatureBitsReply reply = MakeSynchronousCall(connectOperation) as FeatureBitsReply;
            // A panel reporting that it is busy is treated as already logged in, giving reason
            // AlreadyLogged.
            if (reply.WhatAreYouReply.BusyWithIthing)
            {
                throw FormatConnectionFailureResult(ActionResults.NokAlreadyLogged);
            }
            else
            {
                // The versions and product id come from the panel's reply, not from the device
                // record.
                ProtocolVersions = new PanelProtocolVersions()
                {
                    Automation = reply.WhatAreYouReply.AutomationProtocolVersion,
                    Execute = reply.WhatAreYouReply.ExecuteProtocolVersion,
                    RPS = reply.WhatAreYouReply.RpsProtocolVersion,
                    ProductId = reply.WhatAreYouReply.ProductId
                };
                _productId = reply.WhatAreYouReply.ProductId;
                // Order matters: the panel type features give the panel family and door support,
                // the panel features come from the feature bits, and the driver must hold both
                // before Initialize.
                _protocolFeatures.PanelTypeFeatures =
                    new PanelTypeFeaturesProvider().GetFeatures(_productId);
                _protocolFeatures.PanelFeatures =
                    BuildPanelFeatures(ProtocolVersions, reply.FeatureBits);
                _firmwareDriver.ProtocolFeatures = _protocolFeatures;
                _firmwareDriver.Initialize();

                ConnectTimer.LogConnectTiming($"Starting DiffieHellman connection, ProductID:{_device.ProductId}, reply.id:{_productId}, appid:{_applicationIdentifier}, mid:{_mobileDeviceIdentifier}", false);
                // The device record takes the panel-reported product id before it is handed to the
                // session operation.
                _device.ProductId = _productId;
                // A one-step connection whose encryption type is PassThru gets the TLS operation.
                // Any other connection, including one that is not an IOneStepConnection, gets the
                // Diffie-Hellman operation.
                connectOperation = (_connection as IOneStepConnection)?.EncryptionService.EncryptionType == EncryptionTypes.PassThru
                    ? new TcpTlsConnectionOperation(_connection, _firmwareDriver, _sessionLog, _mode2ConnectionUser, _connectionPasscode, _productId, reply.WhatAreYouReply)
                    : new DiffieHellmanConnectionOperation(
                    _connection,
                    _firmwareDriver,
                    _sessionLog,
                    _mode2ConnectionUser,
                    _connectionPasscode,
                    _device,
                    reply.WhatAreYouReply,
                    _registrar,
                    _applicationIdentifier,
                    _mobileDeviceIdentifier);
                // Setting up the session gets 15 extra seconds on top of the connection timeout
                // instead of the default 5.
                SuccessOrFailureReply response = MakeSynchronousCall(connectOperation, 15) as SuccessOrFailureReply;
                
                if (response != null && response.Success)
                {
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("Type {0} User was TcpTls connected in".Fmt(_mode2ConnectionUser));
                    }

                    try
                    {
                        ConnectTimer.LogConnectTiming("Attempting user based connection", false);
                        // The PIN-based user login runs after the session is up and throws
                        // ConnectToPanelException if it does not succeed.
                        UserBasedConnect(reply.WhatAreYouReply);
                        ConnectTimer.LogConnectTiming(" User based connection succeeded. Retrieving panel info from Account Manager (TUTK)", false);
                        // A successful login clears the failed attempts stored for this panel.
                        loginFailureRepository.DeleteByPanelIdentifier(_connection.PanelIdentifier);
                        // The account manager is made with the two-area flag, and the device is
                        // fetched again by UId, marked authenticated and sent back.
                        // UpdateDeviceAsync is not awaited here.
                        IAccountManager accountManager = AccountManagerFactory.Make(_protocolFeatures.PanelTypeFeatures.AllowsPointsInTwoAreas);
                        _device = accountManager.RetrieveDeviceByUId(_device.UId);
                        ConnectTimer.LogConnectTiming("Updating device to Account Manager", false);
                        _device.UserAuthenticatedByPanel = true;
                        Logger.Info($"Panel {_device.UId} has been successfully logged in. Calling UpdateDeviceAsync.");
                        accountManager.UpdateDeviceAsync(new UpdateDeviceRequest(_device));
                        ConnectTimer.LogConnectTiming(" Device updated to Account Manager", false);
                    }
                    catch (ConnectToPanelException e)
                    {
                        // Only a bad logon is recorded as a failed attempt and pushed to the
                        // account manager as not authenticated. Every ConnectToPanelException is
                        // rethrown unchanged.
                        if (e.Reason == ConnectToPanelFailedReasons.BadLogon)
                        {
                            loginFailureRepository.Save(new FailedLoginAttempt() {PanelIdentifier = _connection.PanelIdentifier});

                            //NOTE: Update account manager without Auth
                            IAccountManager accountManager = AccountManagerFactory.Make();
                            _device = accountManager.RetrieveDeviceByUId(_device.UId);
                            _device.UserAuthenticatedByPanel = false;
                            Logger.Info($"Panel {_device.UId} user failed login attempt. Calling UpdateDeviceAsync.");
                            accountManager.UpdateDeviceAsync(new UpdateDeviceRequest(_device));
                        }

                        throw;
                    }
                    return _protocolFeatures;
                }
                else
                {
                    Logger.Info("ConnectToPanelSynchronous failed");
                    // A missing or unsuccessful reply becomes a ConnectToPanelException; a null
                    // reply is passed as the zero ActionResults value.
                    throw FormatConnectionFailureResult(response?.ActionResult ?? 0);
                }
            }
        }

        /// <summary>
        /// Maps a panel ActionResults value to a ConnectToPanelFailedReasons value and returns the
        /// exception rather than throwing it, so callers write throw with its result. Example:
        /// NokBadLogin gives reason BadLogon, which the connect catch block records as a failed
        /// login. Unlisted results give Unknown.
        /// </summary>
        private ConnectToPanelException FormatConnectionFailureResult(ActionResults actionResult)
        {
            ConnectToPanelFailedReasons reason;
            switch (actionResult)
            {
                case ActionResults.NokLogNotAuthorized:
                    reason = ConnectToPanelFailedReasons.NotAuthorized;
                    break;
                case ActionResults.NokBadLogin:
                    reason = ConnectToPanelFailedReasons.BadLogon;
                    break;
                case ActionResults.NokAlreadyLogged:
                    reason = ConnectToPanelFailedReasons.AlreadyLogged;
                    break;
                default:
                    reason = ConnectToPanelFailedReasons.Unknown;
                    break;
            }

            if (Logger.IsInfoEnabled)
            {
                Logger.Info(
                    "Type {0} User login failed; ActionResult: {1}; Reason: {2}"
                    .Fmt(_mode2ConnectionUser, actionResult, reason));
            }

            var e = new ConnectToPanelException("Type {0} User login failed".Fmt(_mode2ConnectionUser)){Reason = reason};

            return e;
        }

        /// <summary>
        /// Sends the PIN-based login. On Successful it stores the panel's user index in the panel
        /// features and returns them; otherwise it throws. The connect method ignores the return
        /// value and keeps using the same _protocolFeatures object.
        /// </summary>
        private ProtocolFeatures UserBasedConnect(WhatAreYouReply whatAreYouReply)
        {
            IOperation connectOperation = new UserBasedLoginOperation(
                _connection,
                _firmwareDriver,
                _sessionLog,
                _connectionPasscode,
                _userPin,
                _registrar,
                _applicationIdentifier,
                _device.UId,
                _mobileDeviceIdentifier);
            UserBasedLoginReply loginReply = MakeSynchronousCall(connectOperation) as UserBasedLoginReply;
            if ((loginReply != null) && (loginReply.ActionResult == ActionResults.Successful))
            {
                if (Logger.IsInfoEnabled)
                {
                    Logger.Info("Type {0} User was TcpTls connected in".Fmt(_mode2ConnectionUser));
                }
                _protocolFeatures.PanelFeatures.UserIndex = loginReply.UserIndex;
                return _protocolFeatures;
            }

            Logger.Info("UserBasedConnect failed");
            throw FormatConnectionFailureResult(loginReply?.ActionResult ?? 0);
        }

        /// <summary>
        /// Decodes the feature bits into PanelFeatures. Each flag is true when the feature-bit
        /// service lists a given format for a command. Format 5 of the text commands marks CRC
        /// support, format 1 marks plain text or user-name support, and format 2 of the
        /// alarm-memory summary enables ShowAlarms. Any format at all enables reset sensors,
        /// isolate and IP query.
        /// </summary>
        private PanelFeatures BuildPanelFeatures(PanelProtocolVersions protocolVersions, byte[] featureBits)
        {
            var featureBitService = new Ixdalin.FeatureBits.FeatureBitService(featureBits);
            Logger.Info($"FeatureBits: {featureBits.PrintableByteArray()}");

            var featureBitDecodeValue = featureBitService.DecodeFeatureBits(featureBits);
            var commandsFromFeatureBitService = featureBitDecodeValue.Commands;
            // Stored on the driver here; the rights methods later read supported formats from it.
            _firmwareDriver.FeatureBitService = featureBitService;
            var showAlarms = featureBitService.GetSupportedFormats(CommandCodes.AlarmMemorySummary)
                .Any(x => x.FormatNumber == 2);
            var resetSensors = featureBitService.GetSupportedFormats(CommandCodes.ResetSensors).Any();
            var isolateZones = featureBitService.GetSupportedFormats(CommandCodes.IsolatePoints).Any();

            // Remote-user support comes from the automation protocol version, not a feature bit:
            // 5.239.0 or later turns it on. AlarmEvents and SilenceAlarms are set to true and
            // IntrusionCloud to false whatever the bits say.
            var panelFeatures = new PanelFeatures()
            {
                ShowAlarms = showAlarms,
                IntrusionCloud = false,
                AreaTextCRCs = featureBitService.GetSupportedFormats(CommandCodes.AreaText).Any(x => x.FormatNumber == 5),
                DoorTextCRCs = featureBitService.GetSupportedFormats(CommandCodes.DoorText).Any(x => x.FormatNumber == 5),
                OutputTextCRCs = featureBitService.GetSupportedFormats(CommandCodes.OutputText).Any(x => x.FormatNumber == 5),
                PointTextCRCs = featureBitService.GetSupportedFormats(CommandCodes.PointText).Any(x => x.FormatNumber == 5),
                BatchCommands = featureBitService.GetSupportedMessageInfo().BatchCommands,
                ResetSensors = resetSensors,
                IsolateZones = isolateZones,
                RemoteUserEnabledByPanel = protocolVersions.Automation >= new IxdalinVersion(5, 239, 0),
                AlarmEvents = true,
                SilenceAlarms = true,

                SupportsUserLanguage = featureBitService.GetSupportedFormats(CommandCodes.UserLanguage).Any(x => x.FormatNumber == 1),
                SupportsConfiguredUserNames = featureBitService.GetSupportedFormats(CommandCodes.UserNames).Any(x => x.FormatNumber == 1),
                SupportsOutputText = featureBitService.GetSupportedFormats(CommandCodes.OutputText).Any(x => x.FormatNumber == 1),
                SupportsDoorText = featureBitService.GetSupportedFormats(CommandCodes.DoorText).Any(x => x.FormatNumber == 1),
                SupportsIpAddressQuery = featureBitService.GetSupportedFormats(CommandCodes.IpAddressQuery).Any(),
            };

            Logger.Info($"PanelFeatures: {panelFeatures}");

            return panelFeatures;
        }

        /// <summary>
        /// Synchronously connects to panel and attempts to retrieve user language. Returns indication of success.
        /// </summary>
        public ProtocolFeatures ConnectToPanelSyncronous(int dataLockCode)
        {
            // Runs the same connect sequence as the parameterless overload.
            return ConnectToPanelSyncronous();
        }

        public Languages RequestUserLanguageSynchronous(int userIndex)
        {
            // Sent synchronously; the language is read from the PanelLanguageReply.
            IOperation rplOperation = new RequestUserLanguageOperation(_connection, _firmwareDriver, _sessionLog);
            PanelLanguageReply reply = MakeSynchronousCall(rplOperation) as PanelLanguageReply;
            return reply.Language;
        }

        /// <summary>
        /// Stops periodic work and drops pending work, then tries to end the panel session before
        /// closing the connection. Ending the session is best effort: any exception is logged and
        /// the connection is terminated anyway.
        /// </summary>
        public void Disconnect()
        {
            if (_isDisconnecting)
            {
                return;
            }
            _isDisconnecting = true;
            if (_scheduler != null)
            {
                _scheduler.Clear();
            }
            // The terminate-session message is only attempted while a queue exists, that is,
            // before Dispose.
            if (_queue != null)
            {
                Logger.Info("Disconnect - queue is not null");
                _queue.Clear();
                // Pauses half a second after clearing, before the synchronous terminate call. That
                // call also waits for the processor to stop if it is enabled.
                Thread.Sleep(500);
                try
                {
                    Logger.Info("Sending TerminateSessionOperation");
                    this.MakeSynchronousCall(new TerminateSessionOperation(_connection, _firmwareDriver, _sessionLog));
                    Logger.Info("TerminateSessionOperation complete");
                }
                catch (Exception e)
                {
                    Logger.Info("Couldn't terminate session. Infrastructure down.", e);
                }
            }
            Logger.Info("Disconnect - Terminate connection");
            _connection.Terminate();
        }
        #endregion

        #region Area Operations

        /// <summary>
        /// Synchronously requests status of areas whose names have been retrieved from the panel.
        /// </summary>
        public AreaStatusCollection RequestAreaStatusSynchronous()
        {
            // With no configured areas there is nothing to ask about, so null is returned without
            // contacting the panel. The operation is handed the live area dictionary.
            if (_configuredAreaNames.Count == 0)
            {
                return null;
            }
            AreaStatusCollection collection = null;
            IOperation operation = new RequestAreaStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredAreaNames);
            var reply = MakeSynchronousCall(operation);
            // A missing or mismatched reply is logged and gives null rather than an exception.
            // Timeouts and lost connections still throw from MakeSynchronousCall.
            if (reply == null || reply.ReplyType != PanelReplyTypes.AreaStatus)
            {
                Logger.Error("RequestAreaStatusSynchronous did not return an AreaStatusReply. Was {0}"
                        .Fmt(reply == null ? "null" : reply.ReplyType.ToString()));
            }
            else
            {
                var areaReply = reply as AreaStatusReply;
                if (areaReply == null)
                {
                    Logger.Error("RequestAreaStatusSynchronous could not cast reply to AreaStatusReply.");
                }
                else
                {
                    collection = areaReply.AreaStatusCollection;
                }
            }

            return collection;
        }

        public void RequestAreaStatus()
        {
            if (_configuredAreaNames.Count == 0)
            {
                return;
            }
            // Queued at High priority; the result arrives through AreaStatusArrived.
            _queue.Enqueue(new RequestAreaStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredAreaNames), QueuePriorities.High);
        }

        public void RequestAreaStatus(int intervalInSeconds)
        {
            if (_configuredAreaNames.Count == 0)
            {
                return;
            }

            // Seconds are converted to milliseconds for the scheduler, so 30 becomes 30000. The
            // final 0 fills the slot where RequestBatchMultiPanelStatusAsynchronous passes its
            // sendCount.
            this._scheduler.Add(new RequestAreaStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredAreaNames), intervalInSeconds * 1000, 0);
        }

        public void RequestAreaText(int areaNumber)
        {
            // The text requests for areas, doors, outputs and points are queued with no priority
            // argument, and their replies update the configured dictionaries.
            _queue.Enqueue(new RequestAreaTextOperation(_connection, _firmwareDriver, this._sessionLog, areaNumber));
        }

        public void RequestDoorText(int doorNumber)
        {
            _queue.Enqueue(new RequestDoorTextOperation(_connection, _firmwareDriver, this._sessionLog, doorNumber));
        }

        public void RequestOutputText(int outputNumber)
        {
            _queue.Enqueue(new RequestOutputTextOperation(_connection, _firmwareDriver, this._sessionLog, outputNumber));
        }

        public void RequestPointText(int pointNumber)
        {
            _queue.Enqueue(new RequestPointTextOperation(_connection, _firmwareDriver, this._sessionLog, pointNumber));
        }

        public void TerminateRequestAreaStatus()
        {
            if (_configuredAreaNames.Count == 0)
            {
                return;
            }
            // The scheduler receives a newly built operation with the same arguments as the one
            // added, not the original instance.
            this._scheduler.Remove(new RequestAreaStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredAreaNames));
        }

        #endregion

        #region ConfiguredUserNames Operations

        /// <summary>
        /// Initiates request for user names. Success will be indicated later, when response is received.
        /// </summary>
        public bool RequestConfiguredUserNames()
        {
            return RequestConfiguredUserNames(1);
        }

        /// <summary>
        /// Returns whether a request was queued, based on SupportsConfiguredUserNames from connect.
        /// Each UserNames reply queues the next page through this method, so one call can lead to
        /// several requests.
        /// </summary>
        internal bool RequestConfiguredUserNames(int startingAtUserNumber)
        {
            bool result = false;
            if (_protocolFeatures.PanelFeatures.SupportsConfiguredUserNames)
            {
                _queue.Enqueue(new RequestUserNamesOperation(_connection, _firmwareDriver, _sessionLog, startingAtUserNumber));
                result = true;
            }
            else
            {
                Logger.Info($"Panel does not support Request Configured User Names");
            }
            return result;
        }

        #endregion

        #region Door Operations
        /// <summary>
        /// Synchronously requests status of all doors whose names have been retrieved from the panel.
        /// </summary>
        public DoorStatusCollection RequestDoorStatusSynchronous()
        {
            // Returns null when no doors are configured, or when the reply is missing or not a
            // door status.
            if (_configuredDoorNames.Count == 0)
            {
                return null;
            }
            DoorStatusCollection collection = null;
            IOperation operation = new RequestDoorStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredDoorNames);
            var reply = MakeSynchronousCall(operation);
            if (reply == null || reply.ReplyType != PanelReplyTypes.DoorStatus)
            {
                Logger.Error("RequestDoorStatusSynchronous did not return an DoorStatusReply. Was {0}"
                        .Fmt(reply == null ? "null" : reply.ReplyType.ToString()));
            }
            else
            {
                var doorReply = reply as DoorStatusReply;
                if (doorReply == null)
                {
                    Logger.Error("RequestDoorStatusSynchronous could not cast reply to DoorStatusReply.");
                }
                else
                {
                    collection = doorReply.DoorStatusCollection;
                }
            }

            return collection;
        }

        public void RequestDoorStatus()
        {
            if (_configuredDoorNames.Count == 0)
            {
                return;
            }

            // Unlike the area and point versions, this queues with no priority argument.
            _queue.Enqueue(new RequestDoorStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredDoorNames));
        }

        public void RequestDoorStatus(int intervalInSeconds)
        {
            if (_configuredDoorNames.Count == 0)
            {
                return;
            }
            this._scheduler.Add(new RequestDoorStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredDoorNames), intervalInSeconds * 1000, 0);
        }

        public void TerminateRequestDoorStatus()
        {
            if (_configuredDoorNames.Count == 0)
            {
                return;
            }
            this._scheduler.Remove(new RequestDoorStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredDoorNames));
        }

        /// <summary>
        /// Only queues the command at High priority and returns true at once, without waiting for
        /// the panel. A failed SuccessOrFailure reply later raises PanelOperationFailed. The other
        /// door state methods follow the same pattern with their own DoorStates value.
        /// </summary>
        public bool CycleDoorsSynchronous(int door)
        {
            _queue.Enqueue(new SetDoorStateOperation(_connection, _firmwareDriver, _sessionLog, door, DoorStates.Cycle), QueuePriorities.High);
            return true;
        }

        public bool UnlockDoorsSynchronous(int door)
        {
            _queue.Enqueue(new SetDoorStateOperation(_connection, _firmwareDriver, _sessionLog, door, DoorStates.UnlockDoor), QueuePriorities.High);
            return true;
        }

        public bool LockDoorsSynchronous(int door)
        {
            _queue.Enqueue(new SetDoorStateOperation(_connection, _firmwareDriver, _sessionLog, door, DoorStates.TerminateUnlockMode), QueuePriorities.High);
            return true;
        }

        public bool SecureDoorsSynchronous(int door)
        {
            _queue.Enqueue(new SetDoorStateOperation(_connection, _firmwareDriver, _sessionLog, door, DoorStates.Secure), QueuePriorities.High);
            return true;
        }

        public bool UnsecureDoorsSynchronous(int door)
        {
            _queue.Enqueue(new SetDoorStateOperation(_connection, _firmwareDriver, _sessionLog, door, DoorStates.TerminateSecureMode), QueuePriorities.High);
            return true;
        }
        #endregion

        #region Output Operations
        /// <summary>
        /// Synchronously requests status of all outputs whose names have been retrieved from the panel.
        /// </summary>
        public OutputStatusCollection RequestOutputStatusSynchronous()
        {
            // There is no empty check here, so the request is sent even when no outputs are
            // configured.
            OutputStatusCollection collection = null;
            IOperation operation = new RequestOutputStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredOutputNames);
            var reply = MakeSynchronousCall(operation);
            if (reply == null || reply.ReplyType != PanelReplyTypes.OutputStatus)
            {
                Logger.Error("RequestOutputStatusSynchronous did not return an OutputStatus reply. Was {0}"
                        .Fmt(reply == null ? "null" : reply.ReplyType.ToString()));
            }
            else
            {
                var outputReply = reply as OutputStatusReply;
                if (outputReply == null)
                {
                    Logger.Error("RequestOutputStatusSynchronous could not cast reply to OutputStatusReply.");
                }
                else
                {
                    collection = outputReply.OutputStatusCollection;
                }
            }

            return collection;
        }

        public void RequestOutputStatus()
        {
            this._queue.Enqueue(new RequestOutputStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredOutputNames), QueuePriorities.High);
        }

        public void RequestOutputStatus(int intervalInSeconds)
        {
            this._scheduler.Add(new RequestOutputStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredOutputNames), intervalInSeconds * 1000, 0);
        }

        public void TerminateRequestOutputStatus()
        {
            this._scheduler.Remove(new RequestOutputStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredOutputNames));
        }

        /// <summary>
        /// Queued at High priority and reports true at once; a failure arrives later through
        /// PanelOperationFailed.
        /// </summary>
        public bool TurnOnOutputSynchronous(int outputNumber)
        {
            _queue.Enqueue(new SetOutputStateOperation(_connection, _firmwareDriver, _sessionLog, outputNumber, OutputStates.Active), QueuePriorities.High);
            return true;
        }

        public bool TurnOffOutputSynchronous(int outputNumber)
        {
            _queue.Enqueue(new SetOutputStateOperation(_connection, _firmwareDriver, _sessionLog, outputNumber, OutputStates.Inactive), QueuePriorities.High);
            return true;
        }
        #endregion

        #region Point Operations
        /// <summary>
        /// Synchronously requests status of all points whose names have been retrieved from the panel.
        /// </summary>
        public PointStatusCollection RequestPointStatusSynchronous()
        {
            // Returns null when no points are configured, or when the reply is missing or not a
            // point status.
            if (_configuredPointDetails.Count == 0)
            {
                return null;
            }
            PointStatusCollection collection = null;
            IOperation operation = new RequestPointStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredPointDetails);
            var reply = MakeSynchronousCall(operation);
            if (reply == null || reply.ReplyType != PanelReplyTypes.PointStatus)
            {
                Logger.Error("RequestPointStatusSynchronous did not return an PointStatusReply. Was {0}"
                        .Fmt(reply == null ? "null" : reply.ReplyType.ToString()));
            }
            else
            {
                var pointReply = reply as PointStatusReply;
                if (pointReply == null)
                {
                    Logger.Error("RequestPointStatusSynchronous could not cast reply to PointStatusReply.");
                }
                else
                {
                    collection = pointReply.PointStatusCollection;
                }
            }

            return collection;
        }

        public void RequestPointStatus()
        {
            if (_configuredPointDetails.Count == 0)
            {
                return;
            }

            this._queue.Enqueue(new RequestPointStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredPointDetails), QueuePriorities.High);
        }

        public void RequestPointStatus(int intervalInSeconds)
        {
            if (_configuredPointDetails.Count == 0)
            {
                return;
            }
            this._scheduler.Add(new RequestPointStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredPointDetails), intervalInSeconds * 1000, 0);
        }

        public void TerminateRequestPointStatus()
        {
            if (_configuredPointDetails.Count == 0)
            {
                return;
            }
            this._scheduler.Remove(new RequestPointStatusOperation(_connection, _firmwareDriver, _sessionLog, this._configuredPointDetails));
        }
        #endregion

        #region FaultedPoint Operations
        /// <summary>
        /// Synchronously requests the faulted points.
        /// </summary>
        public ReadOnlyCollection<PointMetaData> RequestFaultedPointsSynchronous(List<int> areaList)
        {
            // Faulted numbers are resolved through _configuredPointDetails as in the queued reply,
            // so configured points must be loaded first. A mismatched reply gives an empty
            // collection.
            var pointMetaData = new List<PointMetaData>();
            IOperation operation = new RequestFaultedPointsOperation(_connection, _firmwareDriver, _sessionLog);
            var reply = MakeSynchronousCall(operation);
            if (reply == null || reply.ReplyType != PanelReplyTypes.FaultedPoints)
            {
                Logger.Error("RequestFaultedPointsSynchronous did not return an FaultedPointsReply. Was {0}"
                        .Fmt(reply == null ? "null" : reply.ReplyType.ToString()));
            }
            else
            {
                var faultedPointsReply = reply as FaultedPointsReply;
                if (faultedPointsReply == null)
                {
                    Logger.Error("RequestAreaStatusSynchronous could not cast reply to AreaStatusReply.");
                }
                else
                {
                    pointMetaData.AddRange(faultedPointsReply.FaultedPoints.Select(pointNumber => new PointMetaData(
                        _configuredPointDetails[pointNumber].Number,
                        _configuredPointDetails[pointNumber].PrimaryAreaNumber,
                        _configuredPointDetails[pointNumber].Text,
                        true,
                        _configuredPointDetails[pointNumber].SecondaryAreaNumber)));
                }
            }

            return new ReadOnlyCollection<PointMetaData>(pointMetaData);
        }

        public void RequestFaultedPoints(List<int> areaList)
        {
            // Parameters unused for Mode 2
            this._queue.Enqueue(new RequestFaultedPointsOperation(_connection, _firmwareDriver, _sessionLog));
        }

        public void RequestFaultedPoints(int intervalInSeconds, List<int> areaList)
        {
            // Parameters unused for Mode 2
            _scheduler.Add(new RequestFaultedPointsOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000, 0);

        }

        public void TerminateRequestFaultedPoints(List<int> areaList)
        {
            // Parameters unused for Mode 2
            this._scheduler.Remove(new RequestFaultedPointsOperation(_connection, _firmwareDriver, this._sessionLog));
        }
        #endregion

        #region BypassOperations
        /// <summary>
        /// The list is logged before the empty check. An empty list queues nothing, so no status
        /// event follows.
        /// </summary>
        public void BypassPoints(List<int> pointNumbers)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to bypass points: '{0}'".Fmt(pointNumbers.ToCommaString()));
            }
            if (!pointNumbers.Any())
            {
                return;
            }
            this._queue.Enqueue(new BypassPointsOperation(_connection, _firmwareDriver, _sessionLog, pointNumbers), QueuePriorities.High);
        }

        public void UnBypassPoints(List<int> pointNumbers)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to unbypass points: '{0}'".Fmt(pointNumbers.ToCommaString()));
            }
            if (!pointNumbers.Any())
            {
                return;
            }
            this._queue.Enqueue(new UnbypassPointsOperation(_connection, _firmwareDriver, _sessionLog, pointNumbers), QueuePriorities.High);
        }

        /// <summary>
        /// Service bypass and unbypass share one operation type, told apart by the action argument;
        /// their replies come back as ServiceBypassPointsReply.
        /// </summary>
        public void ServiceBypassPoints(List<int> pointNumbers)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to Service bypass points: '{0}'".Fmt(pointNumbers.ToCommaString()));
            }
            if (!pointNumbers.Any())
            {
                return;
            }
            this._queue.Enqueue(new ServiceBypassPointsOperation(_connection, _firmwareDriver, _sessionLog, pointNumbers, ServiceBypassActions.Bypass), QueuePriorities.High);
        }

        public void ServiceUnBypassPoints(List<int> pointNumbers)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to Service unbypass points: '{0}'".Fmt(pointNumbers.ToCommaString()));
            }
            if (!pointNumbers.Any())
            {
                return;
            }
            this._queue.Enqueue(new ServiceBypassPointsOperation(_connection, _firmwareDriver, _sessionLog, pointNumbers, ServiceBypassActions.Unbypass), QueuePriorities.High);
        }

        /// <summary>
        /// An empty area list queues nothing; a non-empty one is queued at High priority.
        /// </summary>
        public void ResetSensors(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Reset Sensors in areas: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return;
            }
            this._queue.Enqueue(new ResetSensorsOperation(_connection, _firmwareDriver, _sessionLog, areaList), QueuePriorities.High);
        }
        #endregion

        #region Panel Operations
        /// <summary>
        /// Synchronously requests status of panel.
        /// </summary>
        public ServiceModel.Model.PanelStatus RequestPanelStatusSynchronous()
        {
            // Returns null when the reply is missing or not a panel status.
            ServiceModel.Model.PanelStatus status = null;
            IOperation operation = new RequestPanelStatusOperation(_connection, _firmwareDriver, _sessionLog);
            var reply = MakeSynchronousCall(operation);
            if (reply == null || reply.ReplyType != PanelReplyTypes.PanelStatus)
            {
                Logger.Error("RequestPanelStatusSynchronous did not return an PanelStatusReply. Was {0}"
                        .Fmt(reply == null ? "null" : reply.ReplyType.ToString()));
            }
            else
            {
                var panelReply = reply as PanelStatusReply;
                if (panelReply == null)
                {
                    Logger.Error("RequestPanelStatusSynchronous could not cast reply to PanelStatusReply.");
                }
                else
                {
                    status = panelReply.PanelStatus;
                }
            }

            return status;
        }

        public void RequestPanelStatus()
        {
            this._queue.Enqueue(new RequestPanelStatusOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.High);
        }

        public void RequestPanelStatus(int intervalInSeconds)
        {
            this._scheduler.Add(new RequestPanelStatusOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000, 0);
        }

        public void TerminateRequestPanelStatus()
        {
            this._scheduler.Remove(new RequestPanelStatusOperation(_connection, _firmwareDriver, _sessionLog));
        }

        /// <summary>
        /// Sets panel date and time.
        /// </summary>
        public bool SetPanelTimeSynchronous(System.DateTime dateTime)
        {
            // Returns true only for a SuccessOrFailureReply with Success; any other reply type
            // gives false.
            IOperation operation = new SetPanelTimeOperation(_connection, _firmwareDriver, _sessionLog, dateTime);
            var result = (MakeSynchronousCall(operation) as SuccessOrFailureReply);
            return result != null && result.Success;
        }

        public bool RequestSetPanelTime(System.DateTime dateTime)
        {
            // The queued version returns true once the command is queued; a failure arrives later
            // through PanelOperationFailed.
            _queue.Enqueue(new SetPanelTimeOperation(_connection, _firmwareDriver, _sessionLog, dateTime), QueuePriorities.High);
            return true;
        }

        /// <summary>
        /// Synchronously requests panel time.
        /// </summary>
        public System.DateTime? RequestPanelTimeSynchronous()
        {
            // Returns null, after logging, when the reply is not a PanelTimeReply.
            IOperation operation = new RequestPanelTimeOperation(_connection, _firmwareDriver, _sessionLog);
            var result = (MakeSynchronousCall(operation) as PanelTimeReply);
            System.DateTime? time = null;
            if (result != null)
            {
                Logger.Info("Recieved Panel Time: {0}".Fmt(result.PanelTime));
                time = result.PanelTime;
            }
            else
            {
                Logger.Info("Null panel time recieved");
            }
            return time;
        }
        public void RequestPanelTime()
        {
            _queue.Enqueue(new RequestPanelTimeOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.High);
        }

        public void RequestPanelTime(int intervalInSeconds)
        {
            _scheduler.Add(new RequestPanelTimeOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000, 0);
        }

        public void TerminateRequestPanelTime()
        {
            _scheduler.Remove(new RequestPanelTimeOperation(_connection, _firmwareDriver, _sessionLog));
        }
        #endregion

        #region Arming Operations

        /// <summary>
        /// An empty list counts as success and queues nothing. S4-family panels get the AwayArmTwo
        /// type and other families AwayArm. The outcome arrives through ArmingEventStatusArrived.
        /// </summary>
        public bool ArmAreaExitDelay(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to away arm areas with exit delay: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }

            var armType = _protocolFeatures.PanelTypeFeatures.PanelFamily == PanelFamily.S4 ? AreaArmTypes.AwayArmTwo : AreaArmTypes.AwayArm;

            this._queue.Enqueue(new ArmAreasOperation(_connection, _firmwareDriver, _sessionLog, areaList, armType), QueuePriorities.High);
            return true;
        }

        /// <summary>
        /// Same as the away arm path, with the forced arm types chosen by panel family.
        /// </summary>
        public bool ForceArmAreaExitDelay(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to force away arm areas with exit delay: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }

            var armType = _protocolFeatures.PanelTypeFeatures.PanelFamily == PanelFamily.S4 ? AreaArmTypes.ForcedAwayArmTwo : AreaArmTypes.ForcedAwayArm;

            this._queue.Enqueue(new ArmAreasOperation(_connection, _firmwareDriver, _sessionLog, areaList, armType), QueuePriorities.High);
            return true;
        }

        /// <summary>
        /// S4-family panels use StayOneArm and other families StayArm.
        /// </summary>
        public bool StayArm(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to Stay Arm areas: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }

            var armType = _protocolFeatures.PanelTypeFeatures.PanelFamily == PanelFamily.S4 ? AreaArmTypes.StayOneArm : AreaArmTypes.StayArm;

            this._queue.Enqueue(new ArmAreasOperation(_connection, _firmwareDriver, _sessionLog, areaList, armType), QueuePriorities.High);
            return true;
        }

        /// <summary>
        /// S4-family panels use ForcedStayOneArm and other families ForcedStayArm.
        /// </summary>
        public bool ForceStayArm(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to Force Stay Arm areas: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }

            var armType = _protocolFeatures.PanelTypeFeatures.PanelFamily == PanelFamily.S4 ? AreaArmTypes.ForcedStayOneArm : AreaArmTypes.ForcedStayArm;

            this._queue.Enqueue(new ArmAreasOperation(_connection, _firmwareDriver, _sessionLog, areaList, armType), QueuePriorities.High);
            return true;
        }

        public bool StayTwoArm(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to Stay Arm 2 areas: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }

            // Every panel family uses StayTwoArm.
            var armType = AreaArmTypes.StayTwoArm;

            this._queue.Enqueue(new ArmAreasOperation(_connection, _firmwareDriver, _sessionLog, areaList, armType), QueuePriorities.High);
            return true;
        }

        public bool ForceStayTwoArm(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to Force Stay 2 Arm areas: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }

            // Every panel family uses ForceStayTwoArm.
            var armType = AreaArmTypes.ForceStayTwoArm;

            this._queue.Enqueue(new ArmAreasOperation(_connection, _firmwareDriver, _sessionLog, areaList, armType), QueuePriorities.High);
            return true;
        }

        public bool DisarmArea(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Attempting to disarm areas: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }
            // Disarm goes through the same arm operation with the Disarm type.
            this._queue.Enqueue(new ArmAreasOperation(_connection, _firmwareDriver, _sessionLog, areaList, AreaArmTypes.Disarm), QueuePriorities.High);
            return true;
        }

        public bool SilenceBells(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Silence bells in areas: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }
            // An empty list returns true without sending; otherwise the command is queued at High
            // priority.
            this._queue.Enqueue(new SilenceBellsOperation(_connection, _firmwareDriver, _sessionLog, areaList), QueuePriorities.High);
            return true;
        }

        public bool SilenceBellsDisarmAreas(List<int> areaList)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Silence bells and disarm areas: '{0}'".Fmt(areaList.ToCommaString()));
            }
            if (!areaList.Any())
            {
                return true;
            }
            // Silencing and disarming are sent as one operation for the given areas.
            this._queue.Enqueue(new SilenceBellsAndDisarmAreasOperation(_connection, _firmwareDriver, _sessionLog, areaList), QueuePriorities.High);
            return true;
        }
        #endregion

        #region Configuration Method
        public void SetAreaNames(IList<AreaDetail> areaNames)
        {
            // Stores the list reference. Nothing is rebuilt until the next batch or
            // configured-items call reads it.
            _areaNamesFromCache = areaNames;
        }

        public void SetUserNames(List<ServiceModel.Model.UserDetail> userNames)
        {
            _userNamesFromCache = userNames;
        }

        public void SetUserNames(IList<ServiceModel.Model.UserDetail> userNames)
        {
            _userNamesFromCache = userNames;
        }

        public void SetDoorNames(IList<DoorDetail> doorNames)
        {
            _doorNamesFromCache = doorNames;
        }

        public void SetOutputNames(IList<OutputDetail> outputNames)
        {
            _outputNamesFromCache = outputNames;
        }

        public void SetPointDetails(IList<PointDetail> pointDetails)
        {
            // Later rebuilds put these same PointDetail objects into the configured point
            // dictionary.
            _pointDetailsFromCache = pointDetails;
        }
        #endregion

        #region Security Operations
        private int? AuthenticateUser(string userPasscode, List<int> userIndexes)
        {
            IOperation operation = new LoginUserOperation(_connection, _firmwareDriver, _sessionLog, userPasscode);
            LoginUserReply result = MakeSynchronousCall(operation) as LoginUserReply;
            
            int? activeUserIndex = null;
            if (result.ActionResult == ActionResults.Successful)
            {
                activeUserIndex = 1;
            }

            return activeUserIndex;
        }

        /// <summary>
        /// Makes one synchronous call per authority type, in list order, each pausing the queue
        /// processor. The result keeps the authority and area list reported by each reply.
        /// </summary>
        public List<AreaAuthorities> RequestAreaAuthoritiesSynchronous(List<AuthorityTypes> authorityTypes)
        {
            var areaAuthorities = authorityTypes
                .Select(authorityType => new
                {
                    authorityType,
                    operation = new RequestAreaAuthoritiesOperation(_connection, _firmwareDriver, _sessionLog, authorityType)
                })
                .Select(a => new
                {
                    a,
                    reply = MakeSynchronousCall(a.operation) as AreaAuthorityReply
                })
                .Select(a => new AreaAuthorities(a.reply.Authority, a.reply.AreaList))
                .ToList();

            return areaAuthorities;
        }

        /// <summary>
        /// Resets the tracker and queues one High-priority request per authority type; the
        /// AreaAuthorities case raises one combined list after all have replied. A type listed
        /// twice makes Dictionary.Add throw ArgumentException before anything is queued.
        /// </summary>
        public void RequestAreaAuthorities(List<AuthorityTypes> authorityTypes)
        {
            _areaAuthorityTracker.Clear();
            foreach (var authorityType in authorityTypes)
            {
                _areaAuthorityTracker.Add(authorityType, new AreaAuthorityTracker());
            }
            foreach (var step in _areaAuthorityTracker)
            {
                _queue.Enqueue(new RequestAreaAuthoritiesOperation(_connection, _firmwareDriver, _sessionLog, step.Key), QueuePriorities.High);
            }
        }

        /// <summary>
        /// Asks the panel only if format 1 of the allowed-areas command is supported. Otherwise, or
        /// on a mismatched reply, it returns rights with an empty area list.
        /// </summary>
        public AreaActionRights RequestAreaActionRightsSynchronous(AreaActions areaAction)
        {
            AreaActionRights rights = new AreaActionRights(areaAction);
            var supportedFormats = _firmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.AllowedAreas);
            if (supportedFormats.Any(x=> x.FormatNumber == 1))
            {
                IOperation operation = new RequestAllowedAreasForAreaActionOperation(_connection, _firmwareDriver, _sessionLog, areaAction);
                AllowedAreasForActionReply reply = MakeSynchronousCall(operation) as AllowedAreasForActionReply;
                if (reply != null)
                {
                    rights.AreaList.AddRange(reply.AreaList);
                }
            }
            return rights;
        }

        /// <summary>
        /// Format 2 answers every action in one call; otherwise each action is asked separately
        /// through the format 1 method. With format 2 and a mismatched reply, the dictionary comes
        /// back empty. A repeated action in the list makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<AreaActions, AreaActionRights> RequestAreaActionRightsSyncronous(List<AreaActions> areaActionList)
        {
            var areaActionRightses = new Dictionary<AreaActions, AreaActionRights>();
            var supportedFormats = _firmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.AllowedAreas);
            if (supportedFormats.Any(x => x.FormatNumber == 2))
            {
                IOperation operation = new RequestAllowedAreasForMultipleAreaActionsOperation(_connection, _firmwareDriver, _sessionLog, areaActionList);
                AllowedAreasForMultipleActionsReply reply = MakeSynchronousCall(operation) as AllowedAreasForMultipleActionsReply;
                if (reply != null)
                {
                    foreach (var areaRightsDictionary in reply.AreaRightsDictionary)
                    {
                        areaActionRightses.Add(areaRightsDictionary.Key, new AreaActionRights(areaRightsDictionary.Key, areaRightsDictionary.Value));
                    }
                }
            }
            else
            {
                foreach (var areaAction in areaActionList)
                {
                    areaActionRightses.Add(areaAction, RequestAreaActionRightsSynchronous(areaAction));
                }
            }
            return areaActionRightses;
        }

        /// <summary>
        /// There is no feature check, so the request is sent on every call. A mismatched reply
        /// leaves the door list empty.
        /// </summary>
        public ServiceModel.Model.DoorActionRights RequestDoorActionRightsSynchronous(DoorActions doorAction)
        {
            ServiceModel.Model.DoorActionRights rights = new ServiceModel.Model.DoorActionRights(doorAction);
            IOperation operation = new RequestAllowedDoorsForDoorActionOperation(_connection, _firmwareDriver, _sessionLog, doorAction);
            AllowedDoorsForActionReply reply = MakeSynchronousCall(operation) as AllowedDoorsForActionReply;
            if (reply != null)
            {
                rights.DoorList.AddRange(reply.DoorList);
            }
            return rights;
        }

        public void RequestDoorActionRights(DoorActions doorAction)
        {
            _queue.Enqueue(new RequestAllowedDoorsForDoorActionOperation(_connection, _firmwareDriver, _sessionLog, doorAction), QueuePriorities.High);
        }

        /// <summary>
        /// Asks the panel only when format 1 of the output-control command is supported; otherwise
        /// IsAuthorized keeps its initial value.
        /// </summary>
        public OutputActionRights RequestOutputActionRightsSynchronous(OutputActions outputAction)
        {
            OutputActionRights rights = new OutputActionRights(outputAction);
            var supportedFormats = _firmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.OkToControlOutput);
            if (supportedFormats.Any(x => x.FormatNumber == 1))
            {
                IOperation operation = new RequestPermissionForOutputActionOperation(_connection, _firmwareDriver, _sessionLog, outputAction);
                PermissionForOutputActionReply reply = MakeSynchronousCall(operation) as PermissionForOutputActionReply;
                if (reply != null)
                {
                    rights.IsAuthorized = reply.IsAllowed;
                }
            }

            return rights;
        }

        public void RequestOutputActionRights(OutputActions outputAction)
        {
            _queue.Enqueue(new RequestPermissionForOutputActionOperation(_connection, _firmwareDriver, _sessionLog, outputAction), QueuePriorities.High);
        }

        /// <summary>
        /// Without format 1 support the request is skipped and the returned rights keep their
        /// initial IsAuthorized value.
        /// </summary>
        public PanelActionRights RequestPanelActionRightsSynchronously(PanelActions panelAction)
        {
            PanelActionRights rights = new PanelActionRights(panelAction);
            var supportedFormats = _firmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.OkForPanelAction);
            if (supportedFormats.All(x => x.FormatNumber != 1))
            {
                Logger.Info("RequestPanelActionRightsSynchronously (for single action). Panel does not support command format 1. Unable to determine panel action rights");
            }
            else
            {
                Logger.Info("RequestPanelActionRightsSynchronously. Using RequestPermissionForPanelAction Format 1");
                IOperation operation = new RequestPermissionForPanelActionOperation(_connection, _firmwareDriver, _sessionLog, panelAction);
                PanelPermissionForActionReply reply = MakeSynchronousCall(operation) as PanelPermissionForActionReply;
                if (reply != null)
                {
                    Logger.Info($"RequestPanelActionRightsSynchronously for single action {panelAction}: {reply.PanelAction}");
                    rights.IsAuthorized = reply.IsAllowed;
                }
            }
            return rights;
        }

        /// <summary>
        /// Format 2 answers every action in one reply. Otherwise each action goes through the
        /// single-action method above, which may return unauthorised rights without asking the
        /// panel. A duplicate action makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<PanelActions, PanelActionRights> RequestPanelActionRightsSynchronously(List<PanelActions> panelActions)
        {
            var panelActionRightses = new Dictionary<PanelActions, PanelActionRights>();
            var supportedFormats = _firmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.OkForPanelAction);
            if (supportedFormats.Any(x => x.FormatNumber == 2))
            {
                Logger.Info("RequestPanelActionRightsSynchronously. Using RequestPermissionForPanelAction Format 2");
                IOperation operation = new RequestPermissionForMultiplePanelActionsOperation(_connection, _firmwareDriver, _sessionLog, panelActions);
                PanelPermissionForMultipleActionsReply reply = MakeSynchronousCall(operation) as PanelPermissionForMultipleActionsReply;
                if (reply != null)
                {
                    foreach (var permission in reply.PanelRightsDictionary)
                    {
                        Logger.Info($"Used PanelPermissionForMultipleActionsReply. Adding {permission.Key}:{permission.Value}");
                        panelActionRightses.Add(permission.Key, new PanelActionRights(permission.Key, permission.Value));
                    }
                }
            }
            else
            {
                Logger.Info("RequestPanelActionRightsSynchronously. Using RequestPermissionForPanelAction Format 1");
                foreach (var panelAction in panelActions)
                {
                    var panelRights = RequestPanelActionRightsSynchronously(panelAction);
                    Logger.Info($"RequestPanelActionRightsSynchronously. {panelAction}: {panelRights}");
                    panelActionRightses.Add(panelAction, panelRights);
                }
            }
            return panelActionRightses;
        }
        #endregion

        #region Batch Operations
        /// <summary>
        /// Fetches the configured ids in one synchronous call and rebuilds the configured
        /// dictionaries, taking names from the cached lists. An id with no cached name gets a
        /// single space; a point gets a new PointDetail with text ~. Example: areas 1 and 2 with
        /// only area 1 cached as Lobby give {1: Lobby, 2: a space}. A bad reply returns an empty
        /// result and leaves the dictionaries as they were.
        /// </summary>
        public ServiceModel.Model.BatchConfiguredItems RequestBatchConfiguredItems()
        {
            ServiceModel.Model.BatchConfiguredItems batchConfiguredItems = new ServiceModel.Model.BatchConfiguredItems();

            IOperation operation = new BatchConfiguredItemsOperation(_connection, _firmwareDriver, _sessionLog);
            BatchConfiguredItemsReply reply = MakeSynchronousCall(operation) as BatchConfiguredItemsReply;

            if (reply != null && reply.ReplyType == PanelReplyTypes.BatchConfiguredItems)
            {
                batchConfiguredItems.ConfiguredAreas = reply.ConfiguredAreas;
                // Door ids are copied and door names rebuilt only for panel types that support
                // doors; otherwise the previous door dictionary is kept.
                if (_firmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                    batchConfiguredItems.ConfiguredDoors = reply.ConfiguredDoors;
                batchConfiguredItems.ConfiguredOutputs = reply.ConfiguredOutputs;
                batchConfiguredItems.ConfiguredPoints = reply.ConfiguredPoints;

                if (_firmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                {
                    Logger.Info("Items: {0} areas, {1} doors, {2} outputs, {3} points".Fmt(
                        reply.ConfiguredAreas.Count,
                        reply.ConfiguredDoors.Count,
                        reply.ConfiguredOutputs.Count,
                        reply.ConfiguredPoints.Count));
                }
                else
                {
                    Logger.Info("Items: {0} areas, {1} outputs, {2} points".Fmt(
                        reply.ConfiguredAreas.Count,
                        reply.ConfiguredOutputs.Count,
                        reply.ConfiguredPoints.Count));
                }

                // Each dictionary is cleared and refilled with Add, so an id repeated in the reply
                // throws ArgumentException.
                _configuredAreaNames.Clear();
                foreach (var areaId in reply.ConfiguredAreas)
                {
                    var areaDetail = _areaNamesFromCache.FirstOrDefault(a => a.Number == areaId);
                    _configuredAreaNames.Add(areaId, areaDetail == null ? " " : areaDetail.Text);
                }

                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("reply.ConfigureAreas ids = {0}".Fmt(string.Join(",", batchConfiguredItems.ConfiguredAreas)));
                    Logger.Debug("_configuredAreaNames ids = {0}".Fmt(string.Join(",", _configuredAreaNames.Keys)));
                }

                if (_firmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                {
                    _configuredDoorNames.Clear();
                    foreach (var doorId in reply.ConfiguredDoors)
                    {
                        var doorDetail = _doorNamesFromCache.FirstOrDefault(a => a.Number == doorId);
                        _configuredDoorNames.Add(doorId, doorDetail == null ? " " : doorDetail.Text);
                    }
                }

                _configuredOutputNames.Clear();
                foreach (var outputId in reply.ConfiguredOutputs)
                {
                    var outputDetail = _outputNamesFromCache.FirstOrDefault(a => a.Number == outputId);
                    _configuredOutputNames.Add(outputId, outputDetail == null ? " " : outputDetail.Text);
                }

                _configuredPointDetails.Clear();
                foreach (var pointId in reply.ConfiguredPoints)
                {
                    var pointDetail = _pointDetailsFromCache.FirstOrDefault(p => p.Number == pointId);
                    // The cached PointDetail object itself becomes the value, so later text or
                    // area updates also change it in the cached list.
                    _configuredPointDetails.Add(pointId, pointDetail ?? new PointDetail() { Number = pointId, Text = "~" });
                }

                if (_firmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                {
                    Logger.Info("{0} Named areas={0}, doors={1}, outputs={2}, points={3}".Fmt(
                        _configuredAreaNames.Count,
                        _configuredDoorNames.Count,
                        _configuredOutputNames.Count,
                        _configuredPointDetails.Count
                        ));
                }
                else
                {
                    Logger.Info("{0} Named areas={0}, outputs={1}, points={2}".Fmt(
                        _configuredAreaNames.Count,
                        _configuredOutputNames.Count,
                        _configuredPointDetails.Count
                        ));
                }

            }

            return batchConfiguredItems;
        }

        /// <summary>
        /// Builds every rights object from one reply. A missing or mismatched reply gives a
        /// BatchUserRights with default members. Unlike the other batch methods, it leaves the
        /// configured dictionaries alone.
        /// </summary>
        public BatchUserRights RequestBatchUserRights()
        {
            IOperation operation = new BatchUserRightsOperation(_connection, _firmwareDriver, _sessionLog);
            // Goes through MakeSynchronousCall, so the queue processor is paused and the call has
            // a timeout.
            BatchUserRightsReply reply = MakeSynchronousCall(operation) as BatchUserRightsReply;
            if (reply != null && reply.ReplyType == PanelReplyTypes.BatchUserRights)
            {
                BatchUserRights rights = new BatchUserRights()
                {
                    ArmRights = new AreaActionRights(AreaActions.Arm, reply.ArmRights),
                    DisarmRights =  new AreaActionRights(AreaActions.Disarm, reply.DisarmRights),
                    GetAlarmEventRights = new AreaActionRights(AreaActions.GetAlarmEvents, reply.GetAlarmEventRights),
                    PerimeterArmRights = new AreaActionRights(AreaActions.PerimeterArm, reply.PerimeterArmRights),
                    ViewAreasRights = new AreaActionRights(AreaActions.ViewArea, reply.ViewAreasRights),
                    CyclDoorRights = new DoorActionRights(DoorActions.CycleDoor, reply.CyclDoorRights),
                    SecureDoorRights = new DoorActionRights(DoorActions.SecureDoor, reply.SecureDoorRights),
                    UnlockDoorRights = new DoorActionRights(DoorActions.UnlockDoor, reply.UnlockDoorRights),
                    OutputRights = new OutputActionRights(OutputActions.ActivateDeactivateOutput, reply.OutputRights)
                };
                return rights;
            }
            else
            {
                return new BatchUserRights();
            }
        }

        /// <summary>
        /// Rebuilds the configured dictionaries exactly as RequestBatchConfiguredItems does, and
        /// also returns the rights objects. Door ids and door rights are filled only for panel
        /// types that support doors. A bad reply returns an empty result and changes nothing.
        /// </summary>
        public BatchRightsAndConfiguration RequestBatchRightsAndConfiguration()
        {
            IOperation operation = new BatchRightsAndConfigurationOperation(_connection, _firmwareDriver, _sessionLog);
            BatchRightsAndConfigurationReply reply = MakeSynchronousCall(operation) as BatchRightsAndConfigurationReply;
            if (reply != null && reply.ReplyType == PanelReplyTypes.BatchRightsAndConfiguration)
            {
                if (_firmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                {
                    Logger.Info("Items: {0} areas, {1} doors, {2} outputs, {3} points, {4} output permission".Fmt(
                        reply.ConfiguredAreas.Count,
                        reply.ConfiguredDoors.Count,
                        reply.ConfiguredOutputs.Count,
                        reply.ConfiguredPoints.Count,
                        reply.OutputRights));
                }
                else
                {
                    Logger.Info("Items: {0} areas, {1} outputs, {2} points, {3} output permission".Fmt(
                        reply.ConfiguredAreas.Count,
                        reply.ConfiguredOutputs.Count,
                        reply.ConfiguredPoints.Count,
                        reply.OutputRights));
                }
                
                BatchRightsAndConfiguration batchConfiguration = new BatchRightsAndConfiguration()
                {
                    ConfiguredAreas = reply.ConfiguredAreas,
                    ConfiguredOutputs = reply.ConfiguredOutputs,
                    ConfiguredPoints = reply.ConfiguredPoints,
                    ArmRights = new AreaActionRights(AreaActions.Arm, reply.ArmRights),
                    DisarmRights =  new AreaActionRights(AreaActions.Disarm, reply.DisarmRights),
                    GetAlarmEventRights = new AreaActionRights(AreaActions.GetAlarmEvents, reply.GetAlarmEventRights),
                    PerimeterArmRights = new AreaActionRights(AreaActions.PerimeterArm, reply.PerimeterArmRights),
                    ViewAreasRights = new AreaActionRights(AreaActions.ViewArea, reply.ViewAreasRights),
                    OutputRights = new OutputActionRights(OutputActions.ActivateDeactivateOutput, reply.OutputRights),
                    BypassPointRights = new PointActionRights(PointActions.BypassPoint, reply.BypassPointRights),
                    UnbypassPointRights = new PointActionRights(PointActions.UnbypassPoint, reply.UnbypassPointRights),
                    ViewPointRights = new PointActionRights(PointActions.ViewPoint, reply.ViewPointsRights),
                    IsolatePointRights = new PointActionRights(PointActions.IsolatePoint, reply.IsolatePointRights),
                    UnIsolatePointRights = new PointActionRights(PointActions.UnIsolate, reply.UnIsolatePointRights),
					ResetSensorsRights = new AreaActionRights(AreaActions.ResetSensors, reply.ResetSensorsRights),
                };

                if (_firmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                {
                    batchConfiguration.ConfiguredDoors = reply.ConfiguredDoors;
                    batchConfiguration.CyclDoorRights = new DoorActionRights(DoorActions.CycleDoor, reply.CyclDoorRights);
                    batchConfiguration.SecureDoorRights = new DoorActionRights(DoorActions.SecureDoor,
                        reply.SecureDoorRights);
                    batchConfiguration.UnlockDoorRights = new DoorActionRights(DoorActions.UnlockDoor,
                        reply.UnlockDoorRights);
                }

                // Kept for the multi-panel status operations, which carry it together with the
                // configured dictionaries.
                _viewAreaRights = batchConfiguration.ViewAreasRights;

                _configuredAreaNames.Clear();
                foreach (var areaId in reply.ConfiguredAreas)
                {
                    var areaDetail = _areaNamesFromCache.FirstOrDefault(a => a.Number == areaId);
                    _configuredAreaNames.Add(areaId, areaDetail == null ? " " : areaDetail.Text);

                }

                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("reply.ConfigureAreas ids = {0}".Fmt(string.Join(",", batchConfiguration.ConfiguredAreas)));
                    Logger.Debug("_configuredAreaNames ids = {0}".Fmt(string.Join(",", _configuredAreaNames.Keys)));
                }

                if (_firmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                {
                    _configuredDoorNames.Clear();
                    foreach (var doorId in reply.ConfiguredDoors)
                    {
                        var doorDetail = _doorNamesFromCache.FirstOrDefault(a => a.Number == doorId);
                        _configuredDoorNames.Add(doorId, doorDetail == null ? " " : doorDetail.Text);
                    }
                }

                _configuredOutputNames.Clear();
                foreach (var outputId in reply.ConfiguredOutputs)
                {
                    var outputDetail = _outputNamesFromCache.FirstOrDefault(a => a.Number == outputId);
                    _configuredOutputNames.Add(outputId, outputDetail == null ? " " : outputDetail.Text);
                }

                _configuredPointDetails.Clear();
                foreach (var pointId in reply.ConfiguredPoints)
                {
                    var pointDetail = _pointDetailsFromCache.FirstOrDefault(p => p.Number == pointId);
                    _configuredPointDetails.Add(pointId, pointDetail ?? new PointDetail() { Number = pointId, Text = "~" });
                }

                if (_firmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                {
                    Logger.Info("{0} Named areas={0}, doors={1}, outputs={2}, points={3}".Fmt(
                        _configuredAreaNames.Count,
                        _configuredDoorNames.Count,
                        _configuredOutputNames.Count,
                        _configuredPointDetails.Count
                        ));
                }
                else
                {
                    Logger.Info("{0} Named areas={0}, outputs={1}, points={2}".Fmt(
                        _configuredAreaNames.Count,
                        _configuredOutputNames.Count,
                        _configuredPointDetails.Count
                        ));
                }

                return batchConfiguration;
            }
            else
            {
                return new BatchRightsAndConfiguration();
            }
        }
        #endregion

        #region SolutionMethods
        /// <summary>
        /// Returns the configured area ids, or an empty list on a mismatched reply. In both cases
        /// the metadata step still runs and rebuilds the area names from the list it gets, so a
        /// failed reply leaves the names empty.
        /// </summary>
        public List<int> RequestConfiguredAreasSynchronous()
        {
            var configuredAreaList = new List<int>();
            IOperation operation = new RequestConfiguredAreasOperation(_connection, _firmwareDriver, _sessionLog);
            IdListReply reply = MakeSynchronousCall(operation) as IdListReply;
            if ((reply != null) && (reply.ReplyType == PanelReplyTypes.ConfiguredAreas))
            {
                Logger.Info("{0} configured areas".Fmt(reply.IdList.Count));
                configuredAreaList.AddRange(reply.IdList);
            }

            // Name and CRC work is done on the calling thread, so _configuredAreaNames has been
            // rebuilt before the id list is returned.
            RequestConfigAreasMetadataSynchronous(configuredAreaList);

            return configuredAreaList;
        }

        /// <summary>
        /// Rebuilds _configuredAreaNames for the given ids and queues text requests for the areas
        /// whose text needs refreshing. CRCs are fetched synchronously only when the panel supports
        /// area text CRCs; otherwise an empty TextCrc is passed. The service factory picks how
        /// texts are compared from the panel and panel type features.
        /// </summary>
        public void RequestConfigAreasMetadataSynchronous(List<int> configuredAreasList)
        {
            IOperation crcOperation = new RequestAreaTextCrcsOperation(_connection, _firmwareDriver, _sessionLog);
            TextCrc crc = new TextCrc();
            if (_protocolFeatures.PanelFeatures.AreaTextCRCs)
            {
                TextCrcReply crcReply = MakeSynchronousCall(crcOperation) as TextCrcReply;
                if (crcReply != null)
                {
                    crc = crcReply.TextCrc;
                }
            }
            // Start with a fresh - empty - list
            _configuredAreaNames.Clear();

            var entityTexts = _areaNamesFromCache.Select(o => new EntityText(o.Number, o.Text)).ToList();

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("entityTexts Count: {0}".Fmt(entityTexts.Count()));
            }

            var textService = EnttityTextServiceFactory.GetService(
                _protocolFeatures.PanelFeatures,
                _protocolFeatures.PanelTypeFeatures, 
                crc, 
                configuredAreasList, 
                TextCrcTypes.Areas, 
                entityTexts);

            var textIdsToUpdate = textService.GetIdsOfTextToUpdate().ToList();
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Update text for area ids: {0}".Fmt(string.Join(",", textIdsToUpdate)));
            }

            foreach (var areaId in configuredAreasList)
            {
                if (Logger.IsInfoEnabled)
                {
                    Logger.Info("Adding configured area {0}".Fmt(areaId));
                }
                var areaDetail = _areaNamesFromCache.FirstOrDefault(a => a.Number == areaId);

                // Unlike the batch methods, an area missing from the cache gets ~ here rather than
                // a space.
                _configuredAreaNames.Add(areaId, areaDetail == null ? "~" : areaDetail.Text);
                // Don't query names now - defer till later
                if (textIdsToUpdate.Contains(areaId))
                {
                        // Text refreshes go on at Retry priority, so they are sent later by the
                        // queue processor.
                        _queue.Enqueue(new RequestAreaTextOperation(_connection, _firmwareDriver, _sessionLog, areaId), QueuePriorities.Retry);
                        if (Logger.IsInfoEnabled)
                        {
                            Logger.Info("Queued request for area {0}".Fmt(areaId));
                        }
                }
            }
        }

        public void RequestAreaTextCrcs()
        {
            // The CRC requests are queued at Normal priority; their replies are compared in the
            // TextCrcs case of QueueProcessorDataArrived.
            _queue.Enqueue(new RequestAreaTextCrcsOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Normal);
        }

        public void RequestDoorTextCrcs()
        {
            _queue.Enqueue(new RequestDoorTextCrcsOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Normal);
        }

        public void RequestOutputTextCrcs()
        {
            _queue.Enqueue(new RequestOutputTextCrcsOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Normal);
        }

        public void RequestPointTextCrcs()
        {
            _queue.Enqueue(new RequestPointTextCrcsOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.Normal);
        }

        /// <summary>
        /// Asks the panel only when format 1 of the allowed-points command is supported; otherwise
        /// the point list stays empty.
        /// </summary>
        public ServiceModel.Model.PointActionRights RequestPointActionRightsSynchronous(PointActions pointAction)
        {
            ServiceModel.Model.PointActionRights rights = new ServiceModel.Model.PointActionRights(pointAction);
            var supportedFormats = _firmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.AllowedPoints);
            if (supportedFormats.Any(x => x.FormatNumber == 1))
            {
                IOperation operation = new RequestAllowedPointsForPointActionOperation(_connection, _firmwareDriver, _sessionLog, pointAction);
                AllowedPointsForActionReply reply = MakeSynchronousCall(operation) as AllowedPointsForActionReply;
                if (reply != null)
                {
                    rights.PointList.AddRange(reply.PointList);
                }
            }
            return rights;
        }

        /// <summary>
        /// Format 2 answers every action in one call; otherwise each action is asked through the
        /// format 1 method. A duplicate action makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<PointActions, PointActionRights> RequestPointActionRightsSynchronous(List<PointActions> pointActionList)
        {
            var pointActionRightses = new Dictionary<PointActions, PointActionRights>();
            var supportedFormats = _firmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.AllowedPoints);
            if (supportedFormats.Any(x => x.FormatNumber == 2))
            {
                IOperation operation = new RequestAllowedPointsForMultiplePointActionsOperation(_connection, _firmwareDriver, _sessionLog, pointActionList);
                AllowedPointsForMultipleActionsReply reply = MakeSynchronousCall(operation) as AllowedPointsForMultipleActionsReply;
                if (reply != null)
                {
                    foreach (var areaRightsDictionary in reply.PointRightsDictionary)
                    {
                        pointActionRightses.Add(areaRightsDictionary.Key, new ServiceModel.Model.PointActionRights(areaRightsDictionary.Key, areaRightsDictionary.Value));
                    }
                }
            }
            else
            {
                foreach (var pointAction in pointActionList)
                {
                    pointActionRightses.Add(pointAction, RequestPointActionRightsSynchronous(pointAction));
                }
            }
            return pointActionRightses;
        }

        /// <summary>
        /// Returns the configured door ids, or an empty list on a mismatched reply. The door names
        /// are rebuilt from that list either way.
        /// </summary>
        public List<int> RequestConfiguredDoorsSynchronous()
        {
            var configuredDoorsList = new List<int>();
            IOperation operation = new RequestConfiguredDoorsOperation(_connection, _firmwareDriver, _sessionLog);
            IdListReply reply = MakeSynchronousCall(operation) as IdListReply;
            if ((reply != null) && (reply.ReplyType == PanelReplyTypes.ConfiguredDoors))
            {
                Logger.Info("{0} configured doors".Fmt(reply.IdList.Count));
                configuredDoorsList.AddRange(reply.IdList);
            }

            RequestConfigDoorsMetadataSynchronous(configuredDoorsList);

            return configuredDoorsList;
        }

        /// <summary>
        /// Rebuilds the door names as the area version does, but with a space for doors missing
        /// from the cache.
        /// </summary>
        public void RequestConfigDoorsMetadataSynchronous(List<int> configuredDoorsList)
        {
            IOperation crcOperation = new RequestDoorTextCrcsOperation(_connection, _firmwareDriver, _sessionLog);
            TextCrc crc = new TextCrc();
            if (_protocolFeatures.PanelFeatures.DoorTextCRCs)
            {
                TextCrcReply crcReply = MakeSynchronousCall(crcOperation) as TextCrcReply;
                if (crcReply != null)
                {
                    crc = crcReply.TextCrc;
                }
            }

            // Start with a fresh - empty - list
            _configuredDoorNames.Clear();

            var entityTexts = _doorNamesFromCache.Select(o => new EntityText(o.Number, o.Text)).ToList();

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("DoorsMetadata entityTexts Count: {0}".Fmt(entityTexts.Count()));
            }

            var textService = EnttityTextServiceFactory.GetService(
                _protocolFeatures.PanelFeatures,
                _protocolFeatures.PanelTypeFeatures,
                crc,
                configuredDoorsList,
                TextCrcTypes.Doors,
                entityTexts);

            var textIdsToUpdate = textService.GetIdsOfTextToUpdate().ToList();
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("DoorsMetadata Update text for door ids: {0}".Fmt(string.Join(",", textIdsToUpdate)));
            }

            foreach (var doorId in configuredDoorsList)
            {
                var doorDetail = _doorNamesFromCache.FirstOrDefault(o => o.Number == doorId);

                _configuredDoorNames.Add(doorId, doorDetail == null ? " " : doorDetail.Text);
                // A door text refresh is queued only when the panel also supports door text, which
                // requires format 1 of the door-text command.
                if (_protocolFeatures.PanelFeatures.SupportsDoorText && textIdsToUpdate.Contains(doorId))
                {
                    // Don't query names now - defer till later
                    _queue.Enqueue(new RequestDoorTextOperation(_connection, _firmwareDriver, _sessionLog, doorId), QueuePriorities.Retry);
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("DoorsMetadata Queued request for door {0}".Fmt(doorId));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the configured output ids, or an empty list on a mismatched reply. The output
        /// names are rebuilt from that list either way.
        /// </summary>
        public List<int> RequestConfiguredOutputsSynchronous()
        {
            var configuredOutputsList = new List<int>();
            IOperation operation = new RequestConfiguredOutputsOperation(_connection, _firmwareDriver, _sessionLog);
            IdListReply reply = MakeSynchronousCall(operation) as IdListReply;
            if ((reply != null) && (reply.ReplyType == PanelReplyTypes.ConfiguredOutputs))
            {
                Logger.Info("{0} configured outputs".Fmt(reply.IdList.Count));
                configuredOutputsList.AddRange(reply.IdList);
            }

            RequestConfigOutputsMetadataSynchronous(configuredOutputsList);

            return configuredOutputsList;
        }

        public void RequestConfigOutputsMetadataSynchronous(List<int> configuredOutputsList)
        {
            IOperation crcOperation = new RequestOutputTextCrcsOperation(_connection, _firmwareDriver, _sessionLog);
            TextCrc crc = new TextCrc();
            if (_protocolFeatures.PanelFeatures.OutputTextCRCs)
            {
                TextCrcReply crcReply = MakeSynchronousCall(crcOperation) as TextCrcReply;
                if (crcReply != null)
                {
                    crc = crcReply.TextCrc;
                }
            }
            // Start with a fresh - empty - list
            _configuredOutputNames.Clear();

            var entityTexts = _outputNamesFromCache.Select(o => new EntityText(o.Number, o.Text)).ToList();

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("entityTexts Count: {0}".Fmt(entityTexts.Count()));
            }

            var textService = EnttityTextServiceFactory.GetService(
                _protocolFeatures.PanelFeatures,
                _protocolFeatures.PanelTypeFeatures,
                crc,
                configuredOutputsList,
                TextCrcTypes.Outputs,
                entityTexts);

            var textIdsToUpdate = textService.GetIdsOfTextToUpdate().ToList();
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Update text for output ids: {0}".Fmt(string.Join(",", textIdsToUpdate)));
            }

            foreach (var outputId in configuredOutputsList)
            {
                var outputDetail = _outputNamesFromCache.FirstOrDefault(o => o.Number == outputId);

                _configuredOutputNames.Add(outputId, outputDetail == null ? " " : outputDetail.Text);
                // An output text refresh is queued only when the panel also supports output text,
                // which requires format 1 of the output-text command.
                if (_protocolFeatures.PanelFeatures.SupportsOutputText && textIdsToUpdate.Contains(outputId))
                {
                    // Don't query names now - defer till later
                    _queue.Enqueue(new RequestOutputTextOperation(_connection, _firmwareDriver, _sessionLog, outputId), QueuePriorities.Retry);
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("Queued request for output {0}".Fmt(outputId));
                    }
                }
            }
        }

        /// <summary>
        /// Membership requests use the area dictionary's keys in reverse order, so configured areas
        /// should be loaded first. With no areas loaded, no membership requests are queued.
        /// </summary>
        public List<int> RequestConfiguredPointsSynchronous()
        {
            var configuredPointsList = new List<int>();
            IOperation operation = new RequestConfiguredPointsOperation(_connection, _firmwareDriver, _sessionLog);
            IdListReply reply = MakeSynchronousCall(operation) as IdListReply;
            if ((reply != null) && (reply.ReplyType == PanelReplyTypes.ConfiguredPoints))
            {
                Logger.Info("{0} configured points".Fmt(reply.IdList.Count));
                configuredPointsList.AddRange(reply.IdList);
            }

            RequestConfigPointsMetadataSynchronous(_configuredAreaNames.Keys.Reverse().ToList(), configuredPointsList);

            return configuredPointsList;
        }

        public void RequestConfigPointsMetadataSynchronous(List<int> configuredAreas, List<int> configuredPointsList)
        {
            // Membership requests for every given area are queued at Normal priority before the
            // point dictionary is rebuilt below.
            foreach (var areaNumber in configuredAreas)
            {
                _queue.Enqueue(new RequestPointsInAreaOperation(_connection, _firmwareDriver, _sessionLog, areaNumber), QueuePriorities.Normal);
            }

            IOperation crcOperation = new RequestPointTextCrcsOperation(_connection, _firmwareDriver, _sessionLog);
            TextCrc crc = new TextCrc();
            if (_protocolFeatures.PanelFeatures.PointTextCRCs)
            {
                TextCrcReply crcReply = MakeSynchronousCall(crcOperation) as TextCrcReply;
                if (crcReply != null)
                {
                    crc = crcReply.TextCrc;
                }
            }

            // Start with a fresh - empty - list
            _configuredPointDetails.Clear();

            var entityTexts = _pointDetailsFromCache.Select(o => new EntityText(o.Number, o.Text)).ToList();

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("entityTexts Count: {0}".Fmt(entityTexts.Count()));
            }

            var textService = EnttityTextServiceFactory.GetService(
                _protocolFeatures.PanelFeatures,
                _protocolFeatures.PanelTypeFeatures,
                crc,
                configuredPointsList,
                TextCrcTypes.Points,
                entityTexts);

            var textIdsToUpdate = textService.GetIdsOfTextToUpdate().ToList();
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Update text for point ids: {0}".Fmt(string.Join(",", textIdsToUpdate)));
            }

            foreach (var pointId in configuredPointsList)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Point {0} is configured".Fmt(pointId));
                }

                var pointDetail = _pointDetailsFromCache.FirstOrDefault(p => p.Number == pointId);

                // A point in the cache keeps its cached object; otherwise a new detail with text ~
                // is stored.
                _configuredPointDetails.Add(pointId, pointDetail == null ? new PointDetail() { Number = pointId, Text = "~" } : pointDetail);
                if (textIdsToUpdate.Contains(pointId))
                {
                    // Don't query names now - defer till later
                    _queue.Enqueue(new RequestPointTextOperation(_connection, _firmwareDriver, _sessionLog, pointId), QueuePriorities.Retry);
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("Queued request for point {0}".Fmt(pointId));
                    }
                }
            }
        }


        #endregion

        #region AlarmMethods
        /// <summary>
        /// Returns an empty dictionary on a mismatched reply; otherwise it returns the reply's own
        /// dictionary instance.
        /// </summary>
        public Dictionary<AlarmMemoryPriorities, int> RequestAlarmEventSummarySynchronous()
        {
            var alarmEventSummaryDictionary = new Dictionary<AlarmMemoryPriorities, int>();
            IOperation operation = new RequestAlarmMemorySummaryOperation(_connection, _firmwareDriver, _sessionLog);
            AlarmMemorySummaryReply reply = this.MakeSynchronousCall(operation) as AlarmMemorySummaryReply;
            if ((reply != null) && (reply.ReplyType == PanelReplyTypes.AlarmEventMemorySummary))
            {
                Logger.Info("Alarm Events Summary count: {0}".Fmt(reply.AlarmMemoryPriorityDictionary.Count));
                alarmEventSummaryDictionary = reply.AlarmMemoryPriorityDictionary;
            }

            return alarmEventSummaryDictionary;
        }

        public void RequestAlarmEventSummary()
        {
            _queue.Enqueue(new RequestAlarmMemorySummaryOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.High);
        }

        public void RequestAlarmEventSummary(int intervalInSeconds)
        {
            _scheduler.Add(new RequestAlarmMemorySummaryOperation(_connection, _firmwareDriver, _sessionLog), intervalInSeconds * 1000, 0);
        }

        public void TerminateAlarmEventSummary()
        {
            _scheduler.Remove(new RequestAlarmMemorySummaryOperation(_connection, _firmwareDriver, _sessionLog));
        }

        public AlarmEventDetailCollection RequestAlarmEventDetailSynchronous(AlarmMemoryPriorities alarmPriority)
        {
            var alarmDetailCollection = new AlarmEventDetailCollection();
            // The operation is handed the configured point and area dictionaries. Unlike the
            // queued path, this synchronous result is not passed through the alarm rewriter.
            IOperation operation = new RequestAlarmMemoryDetailOperation(_connection, _firmwareDriver, _sessionLog, alarmPriority, _configuredPointDetails, _configuredAreaNames);
            AlarmMemoryDetailReply reply = this.MakeSynchronousCall(operation) as AlarmMemoryDetailReply;
            if ((reply != null) && (reply.ReplyType == PanelReplyTypes.AlarmEventMemoryDetail))
            {
                alarmDetailCollection.AlarmPriority = reply.AlarmPriority;
                alarmDetailCollection.AlarmEvents = reply.AlarmMemoryDetails;
                Logger.Info("In RequestAlarmEventDetailSynchronous");

                if (Logger.IsInfoEnabled)
                {
                    Logger.Info("{0} has {1} events".Fmt(alarmDetailCollection.AlarmPriority, alarmDetailCollection.AlarmEvents.Count));
                }
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug(string.Format("{0}Area numbers: {1}", reply.AlarmPriority,
                        string.Join(",", reply.AlarmMemoryDetails.Select(x => x.AreaNumber))));
                }
            }

            return alarmDetailCollection;
        }

        public void RequestAlarmEventDetails(AlarmMemoryPriorities alarmPriority)
        {
            // The queued detail result is rewritten with the configured area names before
            // AlarmEventDetailArrived is raised.
            var alarmEventDetailOperation = new RequestAlarmMemoryDetailOperation(_connection, _firmwareDriver, _sessionLog, alarmPriority, _configuredPointDetails, _configuredAreaNames);
            this._queue.Enqueue(alarmEventDetailOperation, QueuePriorities.High);
        }

        public void RequestAlarmEventDetails(AlarmMemoryPriorities alarmPriority, int intervalInSeconds)
        {
            var alarmEventDetailOperation = new RequestAlarmMemoryDetailOperation(_connection, _firmwareDriver, _sessionLog, alarmPriority, _configuredPointDetails, _configuredAreaNames);
            this._scheduler.Add(alarmEventDetailOperation, intervalInSeconds * 1000, 0);
        }

        public void TerminateAlarmEventDetails(AlarmMemoryPriorities alarmPriority)
        {
            // Removal again passes a newly built operation with the same priority and
            // dictionaries.
            var alarmEventDetailOperation = new RequestAlarmMemoryDetailOperation(_connection, _firmwareDriver, _sessionLog, alarmPriority, _configuredPointDetails, _configuredAreaNames);
            this._scheduler.Remove(alarmEventDetailOperation);
        }
        #endregion

        #region HistoryMethods

        public void RequestPanelHistory(int maxEventNumber)
        {
            // The event-log parser is created on first use for the current product id and then
            // reused.
            if (this._eventLogDataParser == null)
            {
                this._eventLogDataParser = GetEventLogDataParser(this._productId);
            }
            var historyOperation = new RequestNewerPanelHistoryOperation(this._connection, this._firmwareDriver, this._sessionLog, maxEventNumber, this._eventLogDataParser);
            this._queue.Enqueue(historyOperation, QueuePriorities.High);

        }

        public void RequestPanelHistoryChunk(int earliestCachedEventNumber, int count)
        {
            Logger.Info(string.Format("RequestPanelHistoryChunk - earliestCachedEventNumber {0}, count: {1}", earliestCachedEventNumber, count));

            // Returns without queuing when the starting number is 0 or the last history reply said
            // all history was retrieved. Example: with last event number 500 and a count of 20,
            // one chunk operation starting at 500 is queued at High priority.
            if (earliestCachedEventNumber == 0)
            {
                return ;
            }
            if (_allHistoryRetrieved)
            {
                Logger.Info("All history retrieved from panel");
                return;
            }

            if (this._eventLogDataParser == null)
            {
                this._eventLogDataParser = GetEventLogDataParser(this._productId);
            }
            RequestPanelHistoryChunkOperation historyOperation = new RequestPanelHistoryChunkOperation(this._connection, this._firmwareDriver, this._sessionLog, earliestCachedEventNumber, count, this._eventLogDataParser);
            _queue.Enqueue(historyOperation, QueuePriorities.High);
        }

        public void RequestPanelLastHistoryEventNumber()
        {
            // The reply to this request starts chunked retrieval in the LastHistoryNumber case.
            var lastEventNumberOperation = new RequestPanelLastEventNumberOperation(this._connection, this._firmwareDriver, this._sessionLog);
            Logger.Info($"RequestPanelLastHistoryEventNumber: Enqueue {lastEventNumberOperation} ");
            this._queue.Enqueue(lastEventNumberOperation, QueuePriorities.High);
        }

        /// <summary>
        /// Two parser types cover the listed product ids: the first three ids get one and the next
        /// five get the other. Any other product id returns null, and the history operations then
        /// receive null.
        /// </summary>
        private IEventLogDataParser GetEventLogDataParser(ProductIds productId)
        {
            IEventLogDataParser eventLogDataParser = null;

            switch (productId)
            {
                case ProductIds.Amax2000:
                case ProductIds.Amax2000Plus:
                case ProductIds.Amax3000:
                    eventLogDataParser = new ServiceModel.EventLogDataParser.AmaxEventLogDataParser(this /*this is an IPanelServiceProvider*/);
                    break;
                case ProductIds.Solution2000:
                case ProductIds.Solution3000:
                case ProductIds.Modular5000:
                case ProductIds.Modular6000:
                case ProductIds.Modular6000v23:
                    eventLogDataParser = new ServiceModel.EventLogDataParser.SolutionSeriesEventLogDataParser(this /*this is an IPanelServiceProvider*/);
                    break;
            }

            return eventLogDataParser;
        }

        #endregion

        /// <summary>
        /// Passed straight through from the connection.
        /// </summary>
        public int CommandIntervalSeconds => _connection.CommandIntervalSeconds;

        /// <summary>
        /// Tears down in order: the scheduler, then the processor, then the queue, nulling each
        /// field. Each step is null-guarded, so a second Dispose only writes the log marker again.
        /// Afterwards, methods that enqueue or schedule dereference the null fields and throw
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (Logger.IsInfoEnabled) Logger.Info($"Disposing provider; _scheduler == null: {_scheduler == null}; _queueProcessor == null: {_queueProcessor == null}; _queue == null: {_queue == null}");
            _scheduler?.Clear();
            _scheduler?.Dispose();
            _scheduler = null;

            if (Logger.IsInfoEnabled) Logger.Info($"Scheduler disposed; _scheduler == null: {_scheduler == null}; _queueProcessor == null: {_queueProcessor == null}; _queue == null: {_queue == null}");
            _queueProcessor?.Dispose();
            _queueProcessor = null;

            if (Logger.IsInfoEnabled) Logger.Info($"Queue processor disposed; _scheduler == null: {_scheduler == null}; _queueProcessor == null: {_queueProcessor == null}; _queue == null: {_queue == null}");
            _queue?.Clear();
            _queue = null;
            if (Logger.IsInfoEnabled) Logger.Info($"Queue cleared; _scheduler == null: {_scheduler == null}; _queueProcessor == null: {_queueProcessor == null}; _queue == null: {_queue == null}");

            // Writes an end-of-log marker to the session log.
            _sessionLog.LogReply(new byte[] { 0xFC, 0xFC, 0xFC }, "===== End of Log =====");
        }

        /// <summary>
        /// Performs an operation on current thread and returns response from panel.
        /// Blocks and waits (with timeout) for activity to complete.
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        private IPanelReply MakeSynchronousCall(IOperation operation, int additionalTimeoutSeconds = 5)
        {
            // The processor is paused only when it has been enabled; before StartQueueProcessor, a
            // call runs without touching it.
            if (_queueProcessor.Enabled)
            {
                // Stop the queue processor to prevent sharing of connections
                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("MakeSynchronousCall({0}). Waiting for QueueProcessor to stop.", operation);
                }
                this.WaitForQueueProcessorToStop();
            }

            // Perform the operation on a separate thread and wait until it completes
            Task<IPanelReply> task = Task<IPanelReply>.Factory.StartNew(operation.Execute);
            // The wait limit is the connection timeout plus the extra seconds. A 10000 ms timeout
            // with the default 5 gives 15000 ms, and connect's 15 gives 25000 ms. On expiry
            // ConnectionTimeoutException is thrown, and the task is not cancelled.
            bool replyRecieved = task.Wait(_connection.TimeoutMilliseconds + (additionalTimeoutSeconds * 1000));

            if (!replyRecieved)
            {
                if (Logger.IsInfoEnabled) Logger.Info("Task {0} timed out.".Fmt(operation));
                throw new ConnectionTimeoutException("Task Timed out in SynchronousCall: {0}".Fmt(operation.OperationTypeName));
            }

            IPanelReply reply = task.Result;
            // NotAuthorized is reported, but the reply is still returned to the caller.
            if (reply.ReplyType == PanelReplyTypes.NotAuthorized && NotAuthorized != null)
            {
                NotAuthorized(operation.OperationTypeName);
            }
            // A lost connection is reported and then thrown as ConnectionTimeoutException,
            // carrying the operation type name.
            if (reply.ReplyType == PanelReplyTypes.ConnectionLost)
            {
                if (ConnectionLost != null)
                {
                    ConnectionLost("SynchronousCall: {0}".Fmt(operation.OperationTypeName));
                }
                throw new ConnectionTimeoutException("SynchronousCall: {0}".Fmt(operation.OperationTypeName));
            }

            // Enabled is checked again after the call. When an exception is thrown above, this
            // restart does not happen.
            if (_queueProcessor.Enabled)
            {
                // Restart the queue processor
                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("MakeSynchronousCall({0}). Waiting for QueueProcessor to restart.", operation);
                }
                _queueProcessor.Start();
                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("QueueProcessor restarted.");
                }
            }

            return reply;
        }

        private void WaitForQueueProcessorToStop()
        {
            // Returns at once when there is no processor or it is not running. Otherwise it asks
            // the processor to stop and polls every 100 ms, with no time limit, until IsRunning is
            // false.
            if (_queueProcessor == null || !_queueProcessor.IsRunning)
            {
                // Processor already stopped
                return;
            }

            _queueProcessor.RequestStop();

            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("Requesting queue process to stop");
            }

            while (_queueProcessor.IsRunning)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Queue processor IsRunning: {0}".Fmt(_queueProcessor.IsRunning));
                }
                Thread.Sleep(100);
            }

            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("Queue processor has stopped");
            }
        }

        /// <summary>
        /// One synchronous call returns the panel's static information plus point membership per
        /// area. The static part is raised through PanelStaticInfoPartArrived before membership is
        /// applied. Each PointsInAreaReply then goes through QueueProcessorDataArrived on this
        /// thread, updating _configuredPointDetails and raising PointAreaChanged. Null is returned
        /// on a mismatched reply.
        /// </summary>
        public BatchMultiPanelInfo RequestBatchMultiPanelInfo(List<int> areaList)
        {
            IOperation operation = new BatchMultiPanelInfoOperation(_connection, _firmwareDriver, _sessionLog, areaList);
            BatchMultiPanelInfoReply reply = MakeSynchronousCall(operation) as BatchMultiPanelInfoReply;

            BatchMultiPanelInfo batchMultiPanelInfo = null;

            if (reply != null && reply.ReplyType == PanelReplyTypes.BatchMultiPanelInfo)
            {
                // Initialize the user rights and multiPanelActionRights from the Batch rights
                BatchMultiPanelInfo batchMbatchMultiPanelInfo = new BatchMultiPanelInfo
                {
                    ActionRights = reply.ActionRights,
                    PanelTime = reply.PanelTime,
                    panelProductIDandVerInfo = reply.panelProductIDandVerInfo,
                    moduleUidInfo = reply.moduleUidInfo
                };

                if (PanelStaticInfoPartArrived != null)
                {
                    Logger.Info("call PanelStaticInfoPartArrived");
                    PanelStaticInfoPartArrived(batchMbatchMultiPanelInfo);
                }

                // Walk the PointsInAreaList and send them back via callbacks
                foreach (PointsInAreaReply pointsInAreaReply in reply.PointsInAreaList)
                {
                    this.QueueProcessorDataArrived(pointsInAreaReply);
                }
                return batchMbatchMultiPanelInfo;
            }
            return batchMultiPanelInfo;
        }

        /// <summary>
        /// Schedules a repeating status operation that carries the view-area rights and the live
        /// configured dictionaries, so later rebuilds are visible to it. sendCount is passed to the
        /// scheduler as its last argument, where the other periodic requests pass 0.
        /// </summary>
        public void RequestBatchMultiPanelStatusAsynchronous(int intervalInSeconds, int sendCount = 0)
        {
            BatchMultiItemsStatus batchMultiItemsStatus = new BatchMultiItemsStatus
            {
                ViewAreaRights = _viewAreaRights,
                configuredAreaNames = _configuredAreaNames,
                configuredDoorNames = _configuredDoorNames,
                configuredOutputNames = _configuredOutputNames,
                configuredPointDetails = _configuredPointDetails
            };

            IOperation operation = new BatchMultiPanelStatusOperation(_connection, _firmwareDriver, _sessionLog, batchMultiItemsStatus);
            this._scheduler.Add(operation, intervalInSeconds * 1000, sendCount);
        }

        public void TerminateBatchMultiPanelStatus()
        {
            // Removal builds a new status operation from the same current fields, not the instance
            // that was scheduled.
            BatchMultiItemsStatus batchMultiItemsStatus = new BatchMultiItemsStatus
            {
                ViewAreaRights = _viewAreaRights,
                configuredAreaNames = _configuredAreaNames,
                configuredDoorNames = _configuredDoorNames,
                configuredOutputNames = _configuredOutputNames,
                configuredPointDetails = _configuredPointDetails
            };

            IOperation operation = new BatchMultiPanelStatusOperation(_connection, _firmwareDriver, _sessionLog, batchMultiItemsStatus);
            this._scheduler.Remove(operation);
        }

        public void RequestBatchNetInfoAsynchronous(int intervalInSeconds, int sendCount = 0)
        {
            IOperation operation = new BatchNetInfoOperation(_connection, _firmwareDriver, _sessionLog);
            // Scheduled with 0 as the final scheduler argument; sendCount is not passed on.
            this._scheduler.Add(operation, intervalInSeconds * 1000, 0);
        }

        public void TerminateBatchNetInfo()
        {
            IOperation operation = new BatchNetInfoOperation(_connection, _firmwareDriver, _sessionLog);
            this._scheduler.Remove(operation);
        }

        public bool RequestSetPanicAlarm()
        {
            // Queued at High priority and reports true at once; a failed reply later raises
            // PanelOperationFailed.
            _queue.Enqueue(new RequestSetPanicAlarmOperation(_connection, _firmwareDriver, _sessionLog), QueuePriorities.High);
            return true;
        }

        /// <summary>
        /// Per-authority accumulator for RequestAreaAuthorities. It starts with an empty area list
        /// and Received false until that authority's reply arrives.
        /// </summary>
        private class AreaAuthorityTracker
        {
            public AreaAuthorityTracker()
            {
                AreaList = new List<int>();
                Received = false;
            }

            public List<int> AreaList { get; set; }

            public bool Received { get; set; }
        }
    }
}
