using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using BrivaTia.Model.CertificateRepository;
using BrivaTia.Model.Enumerations;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.Certificates;
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using ServiceModel.Model;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// One connection to a panel through its provider. Connect logs in, reads the configuration
    /// and the user's rights, then keeps the summary, the points and the system information
    /// current from the provider's events. The session ends itself when its idle time passes
    /// without ExtendSessionTime, and when the provider loses the connection; either raises
    /// ConnectionLost.
    /// </summary>
    public class Session
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly object _locker = new object();
        private readonly ProductIds _panelType;
        private readonly TimeSpan _idleTimeout;
        private readonly Dealer _dealer;
        private readonly int _dataLockCode;
        private readonly ICertificateRepository _certificateRepository;
        private readonly int _certificateId;
        private List<int> _configuredAreas = new List<int>();
        private PointStatusCollection _points;
        private PanelStatus _panelStatus;
        private DateTime? _panelTime;
        private ZoneFilters _zoneFilter;
        private Timer _idleTimer;
        private bool _ended;

        /// <summary>
        /// The passcode and user indexes are already the provider's; the session keeps the idle
        /// time, the dealer, the data lock code and the certificate whose names it stores.
        /// </summary>
        public Session(ProductIds panelType, IPanelServiceProvider provider, string passcode, List<int> userIndexes,
            TimeSpan idleTimeout, Dealer dealer, int dataLockCode, ICertificateRepository certificateRepository,
            int certificateId, bool singleUser, bool isDemo)
        {
            _panelType = panelType;
            Provider = provider;
            _idleTimeout = idleTimeout;
            _dealer = dealer;
            _dataLockCode = dataLockCode;
            _certificateRepository = certificateRepository;
            _certificateId = certificateId;

            var panelTypeFeatures = new PanelTypeFeaturesProvider().GetFeatures(panelType);
            Features = new SessionFeatures
            {
                PanelFeatures = new PanelFeatures(),
                PanelTypeFeatures = panelTypeFeatures,
                // Every family has one stay (perimeter) mode; only S4 and Magellan panels have two.
                RscFeatures = new RscFeatures { SupportsStay1Arming = true, SupportsStay2Arming = panelTypeFeatures.PanelFamily != PanelFamily.Gen3 }
            };
            SecuritySummary = new SystemSummary();
            systemInfoSummary = string.Empty;
            AwayArmRights = new AreaActionRights(AreaActions.Arm);
            DisarmRights = new AreaActionRights(AreaActions.Disarm);
            Stay1ArmRights = Stay2ArmRights = new AreaActionRights(AreaActions.PerimeterArm);
            ResetSensorsRights = new AreaActionRights(AreaActions.ResetSensors);
            BypassPointRights = new PointActionRights(PointActions.Bypass);
            UnbypassPointRights = new PointActionRights(PointActions.Unbypass);
            IsolatePointRights = UnIsolatePointRights = new PointActionRights(PointActions.Isolate);
        }

        public event Action Authenticating;
        public event Action RetrievingPanelData;
        public event Action RetrievingUserRights;
        public event Action<DateTime?> Connected;
        public event Action<ConnectToPanelFailedReasons, int> ConnectionFailed;
        public event Action<string> ConnectionLost;
        public event Action<SystemSummary> ArmingStateChanged;
        public event Action<SystemSummary> FaultsChanged;
        public event Action<PointStatusCollection> PointStatusChanged;
        public event Action SystemInfoSummaryChanged;

        public IPanelServiceProvider Provider { get; private set; }

        public DateTime LoginStartTime { get; set; }

        public SessionFeatures Features { get; private set; }

        public SystemSummary SecuritySummary { get; private set; }

        /// <summary>
        /// The system information as lines of text, for a monospace view.
        /// </summary>
        public string systemInfoSummary { get; private set; }

        public AreaActionRights AwayArmRights { get; private set; }
        public AreaActionRights DisarmRights { get; private set; }
        public AreaActionRights Stay1ArmRights { get; private set; }
        public AreaActionRights Stay2ArmRights { get; private set; }
        public AreaActionRights ResetSensorsRights { get; private set; }
        public PointActionRights BypassPointRights { get; private set; }
        public PointActionRights UnbypassPointRights { get; private set; }
        public PointActionRights IsolatePointRights { get; private set; }
        public PointActionRights UnIsolatePointRights { get; private set; }

        /// <summary>Armed areas the user may disarm.</summary>
        public List<int> PossiblyDisarmableAreas
        {
            get { return AreasFor(DisarmRights, state => state != AreaArmingStates.Disarmed); }
        }

        /// <summary>Disarmed areas the user may arm; likewise for the two stay modes.</summary>
        public List<int> PossiblyArmableAreas
        {
            get { return AreasFor(AwayArmRights, state => state == AreaArmingStates.Disarmed); }
        }

        public List<int> PossiblyStay1ArmableAreas
        {
            get { return AreasFor(Stay1ArmRights, state => state == AreaArmingStates.Disarmed); }
        }

        public List<int> PossiblyStay2ArmableAreas
        {
            get { return AreasFor(Stay2ArmRights, state => state == AreaArmingStates.Disarmed); }
        }

        /// <summary>
        /// Which points PointStatusCollection holds. Setting it raises PointStatusChanged with the
        /// newly filtered points.
        /// </summary>
        public ZoneFilters ZoneFilter
        {
            get { return _zoneFilter; }
            set
            {
                _zoneFilter = value;
                RaisePointStatusChanged();
            }
        }

        /// <summary>
        /// The last point states, narrowed by ZoneFilter: Normal keeps the points in their normal
        /// state, Abnormal all others. Null until the points have been read.
        /// </summary>
        public PointStatusCollection PointStatusCollection
        {
            get
            {
                lock (_locker)
                {
                    return _points == null ? null : new PointStatusCollection(_points.PointStatusList
                        .Where(p => _zoneFilter == ZoneFilters.All || (_zoneFilter == ZoneFilters.Normal) == (p.PointLogicalState == PointLogicalStates.Normal))
                        .ToList());
                }
            }
        }

        /// <summary>
        /// Logs in and reads what the screens need, raising the progress events on the way and
        /// Connected at the end; the caller runs it off the UI thread once it has subscribed.
        /// A failed login raises ConnectionFailed and returns false. A login refused because of
        /// a lockout is thrown, so the caller can show when it ends.
        /// </summary>
        public bool Connect()
        {
            try
            {
                Authenticating?.Invoke();
                var protocolFeatures = _dataLockCode == 0 ? Provider.ConnectToPanelSyncronous() : Provider.ConnectToPanelSyncronous(_dataLockCode);
                Features.PanelFeatures = protocolFeatures?.PanelFeatures ?? Features.PanelFeatures;
                Features.PanelTypeFeatures = protocolFeatures?.PanelTypeFeatures ?? Features.PanelTypeFeatures;
                Provider.StartQueueProcessor();

                RetrievingPanelData?.Invoke();
                var batch = Features.PanelFeatures.BatchCommands ? Provider.RequestBatchRightsAndConfiguration() : null;
                _configuredAreas = (batch != null ? batch.ConfiguredAreas : Provider.RequestConfiguredAreasSynchronous()) ?? new List<int>();
                var areas = Provider.RequestAreaStatusSynchronous();
                _points = Optional(Provider.RequestPointStatusSynchronous);
                var faultedPoints = Optional(() => Provider.RequestFaultedPointsSynchronous(_configuredAreas));
                _panelStatus = Optional(Provider.RequestPanelStatusSynchronous);
                _panelTime = Optional(Provider.RequestPanelTimeSynchronous);
                SecuritySummary = new SystemSummary(areas != null ? areas.AreaStatusList : new List<AreaStatus>().AsReadOnly(),
                    _configuredAreas, faultedPoints?.Count ?? 0);

                RetrievingUserRights?.Invoke();
                ReadRights(batch);

                lock (_locker)
                {
                    _idleTimer = new Timer(state => End("Session timed out"), null, _idleTimeout, Timeout.InfiniteTimeSpan);
                }
                Subscribe();
                // Names, and the areas of the points, come from the panel's texts where their CRCs say so.
                if (Features.PanelFeatures.AreaTextCRCs) Provider.RequestAreaTextCrcs();
                if (Features.PanelFeatures.PointTextCRCs) Provider.RequestPointTextCrcs();
                var interval = Math.Max(1, Provider.CommandIntervalSeconds);
                if (Features.PanelFeatures.BatchCommands)
                {
                    Provider.RequestBatchMultiPanelStatusAsynchronous(interval);
                }
                else
                {
                    Provider.RequestAreaStatus(interval);
                    Provider.RequestPointStatus(interval);
                    Provider.RequestFaultedPoints(interval, _configuredAreas);
                    Provider.RequestPanelStatus(interval);
                }
                UpdateSystemInfo();

                Connected?.Invoke(_panelTime);
                return true;
            }
            catch (PanelLoginLockedOutException)
            {
                End(null);
                throw;
            }
            catch (ConnectToPanelException ex)
            {
                Logger.Info("Connecting to the panel failed", ex);
                End(null);
                ConnectionFailed?.Invoke(ex.Reason, ex.HttpStatusCode);
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error("Connecting to the panel failed", ex);
                End(null);
                ConnectionFailed?.Invoke(ConnectToPanelFailedReasons.Unknown, 0);
                return false;
            }
        }

        /// <summary>
        /// Restarts the idle time; screens call it on every user action.
        /// </summary>
        public void ExtendSessionTime()
        {
            lock (_locker)
            {
                if (!_ended)
                {
                    _idleTimer?.Change(_idleTimeout, Timeout.InfiniteTimeSpan);
                }
            }
        }

        /// <summary>
        /// Ends the session at the user's request; ConnectionLost is not raised.
        /// </summary>
        public void Disconnect()
        {
            End(null);
        }

        public void RaisePointStatusChanged()
        {
            PointStatusChanged?.Invoke(PointStatusCollection);
        }

        /// <summary>
        /// The number shown for an output: relays A, B and C by letter on panels that have them.
        /// </summary>
        public string ResolveOutputNumber(int outputNumber)
        {
            var features = Features.PanelTypeFeatures;
            if (features != null && features.HasRelaysABC)
            {
                if (outputNumber == features.RelayAAddress) return "A";
                if (outputNumber == features.RelayBAddress) return "B";
                if (outputNumber == features.RelayCAddress) return "C";
            }
            return outputNumber.ToString();
        }

        private void ReadRights(BatchRightsAndConfiguration batch)
        {
            AreaActionRights arm, disarm, stay, reset;
            PointActionRights bypass, unbypass, isolate, unisolate;
            if (batch != null)
            {
                arm = batch.ArmRights;
                disarm = batch.DisarmRights;
                stay = batch.PerimeterArmRights;
                reset = batch.ResetSensorsRights;
                bypass = batch.BypassPointRights;
                unbypass = batch.UnbypassPointRights;
                isolate = batch.IsolatePointRights;
                unisolate = batch.UnIsolatePointRights;
            }
            else
            {
                var areaRights = Provider.RequestAreaActionRightsSyncronous(new List<AreaActions> { AreaActions.Arm, AreaActions.Disarm, AreaActions.PerimeterArm, AreaActions.ResetSensors });
                var pointRights = Provider.RequestPointActionRightsSynchronous(new List<PointActions> { PointActions.Bypass, PointActions.Unbypass, PointActions.Isolate });
                areaRights.TryGetValue(AreaActions.Arm, out arm);
                areaRights.TryGetValue(AreaActions.Disarm, out disarm);
                areaRights.TryGetValue(AreaActions.PerimeterArm, out stay);
                areaRights.TryGetValue(AreaActions.ResetSensors, out reset);
                pointRights.TryGetValue(PointActions.Bypass, out bypass);
                pointRights.TryGetValue(PointActions.Unbypass, out unbypass);
                pointRights.TryGetValue(PointActions.Isolate, out isolate);
                unisolate = isolate;
            }
            AwayArmRights = arm ?? AwayArmRights;
            DisarmRights = disarm ?? DisarmRights;
            Stay1ArmRights = Stay2ArmRights = stay ?? Stay1ArmRights;
            ResetSensorsRights = reset ?? ResetSensorsRights;
            BypassPointRights = bypass ?? BypassPointRights;
            UnbypassPointRights = unbypass ?? UnbypassPointRights;
            IsolatePointRights = isolate ?? IsolatePointRights;
            UnIsolatePointRights = unisolate ?? UnIsolatePointRights;
        }

        private void Subscribe()
        {
            Provider.AreaStatusArrived += areas => UpdateSummary(areas?.AreaStatusList, null);
            Provider.FaultedPointsArrived += faulted => UpdateSummary(null, faulted?.Count);
            Provider.PointStatusArrived += UpdatePoints;
            Provider.PanelStatusArrived += status => UpdateSystemInfo(() => _panelStatus = status);
            Provider.PanelTimeArrived += time => UpdateSystemInfo(() => _panelTime = time);
            Provider.BatchMultiPanelStatusReplyArrived += status =>
            {
                UpdatePoints(status.PointStatusCollection);
                UpdateSystemInfo(() => _panelStatus = status.panelStatus ?? _panelStatus);
                UpdateSummary(status.AreaStatusCollection?.AreaStatusList, status.PointStatusCollection?.PointStatusList.Count(p => p.PointLogicalState == PointLogicalStates.Faulted));
            };
            Provider.ConnectionLost += End;
            // Names the panel reports are stored with the certificate for the next connection.
            Provider.AreaTextChanged += (number, oldText, text) => Remember(r => r.SaveOrUpdateAreaText(_certificateId, number, text));
            Provider.DoorTextChanged += (number, oldText, text) => Remember(r => r.SaveOrUpdateDoorText(_certificateId, number, text));
            Provider.OutputTextChanged += (number, oldText, text) => Remember(r => r.SaveOrUpdateOutputText(_certificateId, number, text));
            Provider.PointTextChanged += (number, oldText, text) => Remember(r => r.SaveOrUpdatePointText(_certificateId, number, text));
            Provider.PointAreaChanged += (number, oldArea, area) => Remember(r => r.SaveOrUpdatePointArea(_certificateId, number, area));
            // A new name or point area shows with the next status, which is asked for at once.
            Action refresh = () => { if (Features.PanelFeatures.BatchCommands) Provider.RequestBatchMultiPanelStatusAsynchronous(Math.Max(1, Provider.CommandIntervalSeconds)); };
            Provider.AreaTextChanged += (number, oldText, text) => refresh();
            Provider.PointTextChanged += (number, oldText, text) => refresh();
            Provider.PointAreaChanged += (number, oldArea, area) => refresh();
        }

        /// <summary>
        /// Rebuilds the summary from new area states or a new fault count (null keeps the old
        /// one), raising ArmingStateChanged when a state or an area's name changed and FaultsChanged
        /// when the count did.
        /// </summary>
        private void UpdateSummary(IEnumerable<AreaStatus> areas, int? faultCount)
        {
            SystemSummary summary;
            bool armingChanged, faultsChanged;
            lock (_locker)
            {
                if (_ended || (areas == null && faultCount == null))
                {
                    return;
                }
                var old = SecuritySummary;
                summary = new SystemSummary(areas ?? old.AreaStatusList, _configuredAreas, faultCount ?? old.FaultCount);
                armingChanged = Describe(summary) != Describe(old);
                faultsChanged = summary.FaultCount != old.FaultCount;
                SecuritySummary = summary;
            }
            if (armingChanged)
            {
                ArmingStateChanged?.Invoke(summary);
            }
            if (faultsChanged)
            {
                FaultsChanged?.Invoke(summary);
            }
        }

        private void UpdatePoints(PointStatusCollection points)
        {
            lock (_locker)
            {
                if (_ended || points == null)
                {
                    return;
                }
                _points = points;
            }
            RaisePointStatusChanged();
        }

        private void UpdateSystemInfo(Action change = null)
        {
            string text;
            lock (_locker)
            {
                if (_ended)
                {
                    return;
                }
                change?.Invoke();
                var info = new StringBuilder();
                info.AppendLine(Line("Panel type", _panelType));
                if (_panelStatus != null)
                {
                    info.AppendLine(Line("Firmware", _panelStatus.FirmwareVersion));
                    info.AppendLine(Line("AC power", _panelStatus.AcFailure ? "Failure" : "OK"));
                    info.AppendLine(Line("Battery", _panelStatus.BatteryState));
                    info.AppendLine(Line("Phone line", _panelStatus.PhoneLineFailure ? "Failure" : "OK"));
                    info.AppendLine(Line("Communication", _panelStatus.CommunicationsFailed ? "Failure" : "OK"));
                }
                if (_panelTime.HasValue)
                {
                    info.AppendLine(Line("Panel time", _panelTime.Value.ToString("g")));
                }
                info.AppendLine(Line("Areas", SecuritySummary.AreaStatusList.Count));
                info.AppendLine(Line("Points", _points == null ? 0 : _points.PointStatusList.Count));
                if (!string.IsNullOrEmpty(_dealer?.Name))
                {
                    info.AppendLine(Line("Dealer", _dealer.Name));
                    info.AppendLine(Line("Dealer phone", _dealer.PhoneNumber));
                }
                text = info.ToString();
                if (text == systemInfoSummary)
                {
                    return;
                }
                systemInfoSummary = text;
            }
            SystemInfoSummaryChanged?.Invoke();
        }

        private void End(string reason)
        {
            lock (_locker)
            {
                if (_ended)
                {
                    return;
                }
                _ended = true;
                _idleTimer?.Dispose();
            }
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Session ended: " + (reason ?? "disconnected"));
            }
            try
            {
                Provider.Disconnect();
            }
            catch (Exception ex)
            {
                Logger.Warn("Disconnecting the provider failed", ex);
            }
            if (reason != null)
            {
                ConnectionLost?.Invoke(reason);
            }
        }

        private List<int> AreasFor(AreaActionRights rights, Func<AreaArmingStates, bool> state)
        {
            return SecuritySummary.AreaStatusList.Where(a => state(a.AreaArmingState) && rights.AreaList.Contains(a.AreaNumber))
                .Select(a => a.AreaNumber).ToList();
        }

        private void Remember(Action<ICertificateRepository> save)
        {
            if (_certificateRepository == null)
            {
                return;
            }
            try
            {
                save(_certificateRepository);
            }
            catch (Exception ex)
            {
                Logger.Warn("Storing a name with the certificate failed", ex);
            }
        }

        /// <summary>
        /// For reads that not every panel answers: a failure is logged and gives null.
        /// </summary>
        private static T Optional<T>(Func<T> read)
        {
            try
            {
                return read();
            }
            catch (Exception ex)
            {
                Logger.Warn("Reading from the panel failed", ex);
                return default(T);
            }
        }

        private static string Describe(SystemSummary summary)
        {
            return summary.SystemArmState + "/" + summary.ReadyState + "/" +
                   string.Join(",", summary.AreaStatusList.Select(a => a.AreaNumber + ":" + a.AreaArmingState + ":" + a.Description));
        }

        private static string Line(string name, object value)
        {
            return string.Format("{0,-15}{1}", name, value);
        }
    }
}
