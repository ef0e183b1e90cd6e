using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Timers;
using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using log4net;
using Timer = System.Timers.Timer;

namespace RemoteControlDemo.PanelService
{
    /// <summary> Provides Demo panel services. </summary>
    public class ServiceProvider : IPanelServiceProvider, IDisposable
    {
        /// <summary>
        /// This is one static lock shared by all instances, and it guards only the faulted-point
        /// snapshots.
        /// </summary>
        static private object _locker = new object();

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Member Data

        /// <summary> Gets or sets the timer to update areas status. </summary>
        readonly Timer _areaStatusTimer;

        /// <summary> Gets or sets the timer to update overall panel status. </summary>
        readonly Timer _panelStatusTimer;

        /// <summary> Gets or sets the timer to update door statuses. </summary>
        readonly Timer _doorStatusTimer;

        /// <summary> Gets or sets the timer to update output statuses. </summary>
        readonly Timer _outputStatusTimer;

        /// <summary> Gets or sets the timer to update faulted point statuses. </summary>
        readonly Timer _faultedPointsTimer;

        /// <summary> Gets or sets the timer to update panel's time. </summary>
        readonly Timer _panelTimeTimer;

        /// <summary> Gets or sets the timer to update the count of alarm events. </summary>
        readonly Timer _alarmEventTimer;

        /// <summary> Gets or sets the timer to update the details for the current alarm event. </summary>
        readonly Timer _alarmDetailTimer;

        readonly PanelState _panelState;
        readonly List<PointMetaData> _faultedPoints;
        readonly PanelTypeFeatures _panelTypeFeatures;
        readonly AreaArmer _areaArmer;

        readonly Dictionary<AlarmMemoryPriorities, int> _alarmMemorySummary;
        readonly AlarmEventDetailCollection _fireAlarmMemoryDetails;
        readonly AlarmEventDetailCollection _burglaryAlarmMemoryDetails;
        AlarmMemoryPriorities _alarmDetailPriority;

        readonly int _doorCycleMilliseconds;
        readonly int _areaArmDelayMilliseconds;

        int _commandLatencyMilliseconds;
        readonly int _statusLatencyMilliseconds;

        const int RightsLatencyMilliseconds = 10;

        #endregion

        #region Construction

        /// <summary> Initializes a new instance of the <see cref="ServiceProvider"/> class. </summary>
        public ServiceProvider(ProductIds productId, int doorCycleMilliseconds, int areaArmDelayMilliseconds, int commandLatencyMilliseconds, int statusLatencyMilliseconds)
        {
            HISTORY_CHUNK_SIZE = 20;

            _panelTypeFeatures = new PanelTypeFeaturesProvider().GetFeatures(productId);

            _panelStatusTimer = new Timer();
            _areaStatusTimer = new Timer();

            _doorStatusTimer = new Timer();
            _outputStatusTimer = new Timer();
            _faultedPointsTimer = new Timer();
            _panelTimeTimer = new Timer();
            _alarmEventTimer = new Timer();
            _alarmDetailTimer = new Timer();

            _areaStatusTimer.Elapsed += (a, e) => RequestAreaStatus();
            _doorStatusTimer.Elapsed += (a, e) => RequestDoorStatus();
            _outputStatusTimer.Elapsed += (a, e) => RequestOutputStatus();
            _panelStatusTimer.Elapsed += (a, e) => RequestPanelStatus();
            // Ticks always ask for faulted points with area list {1}, whatever area list was given
            // when the timer was started. The faulted-point reply ignores the area list anyway.
            _faultedPointsTimer.Elapsed += (a, e) => { RequestFaultedPoints(new List<int>() { 1 });
                RequestPointStatus();
            };
            _panelTimeTimer.Elapsed += (a, e) => RequestPanelTime();
            _alarmEventTimer.Elapsed += (a, e) => RequestAlarmEventSummary();
            _alarmDetailTimer.Elapsed += (a, e) => RequestAlarmEventDetails(_alarmDetailPriority);

            // Unnamed slots stay null. Of the 20 zone slots, only the first 6 are named, and the
            // whole arrays go to PanelState.
            var zones = new string[20];
            zones[0] = "Zone 1";
            zones[1] = "Zone 2";
            zones[2] = "Zone 3";
            zones[3] = "Zone 4";
            zones[4] = "Zone 5";
            zones[5] = "Zone 6";

            var outputs = new string[600];
            outputs[0] = "Output 1";
            outputs[1] = "Output 2";

            var doors = new string[32];
            doors[0] = "Door 1";
            doors[1] = "Door 2";
            doors[2] = "Door 3";
            doors[3] = "Door 4";

            var areas = new string[32];
            areas[0] = "Ground Floor";
            areas[1] = "Second Floor";
            areas[2] = "Garage";

            _fireAlarmMemoryDetails = new AlarmEventDetailCollection
            {
                AlarmPriority = AlarmMemoryPriorities.Gas,
                AlarmEvents = new List<AlarmEventDetail>
                {
                    new AlarmEventDetail() {AreaNumber = 1, AreaName = areas[0],ItemType = AlarmMemoryDetailTypes.Zone,ItemNumber = 3, ItemName = "Shed Fire Detector"},
                    new AlarmEventDetail() {AreaNumber = 2, AreaName = areas[2],ItemType = AlarmMemoryDetailTypes.Zone,ItemNumber = 5, ItemName = "Garage Fire Detector"},
                },
            };

            _burglaryAlarmMemoryDetails = new AlarmEventDetailCollection
            {
                AlarmPriority = AlarmMemoryPriorities.Burglary,
                AlarmEvents = new List<AlarmEventDetail>
                {
                    new AlarmEventDetail() {AreaNumber = 1, AreaName = areas[0],ItemType = AlarmMemoryDetailTypes.Zone,ItemNumber = 4, ItemName = "Vault Intrusion"},
                },
            };

            // The counts come from the product features, while the name lists have a fixed length
            // that does not depend on the product.
            _panelState = new PanelState(productId, _panelTypeFeatures.NumberOfOffboardOutputs, _panelTypeFeatures.NumberOfDoors,
                                         _panelTypeFeatures.NumberOfAreas, doors.ToList(), outputs.ToList(), areas.ToList(), zones.ToList());

            _doorCycleMilliseconds = doorCycleMilliseconds;
            _statusLatencyMilliseconds = statusLatencyMilliseconds;
            _commandLatencyMilliseconds = commandLatencyMilliseconds;
            _areaArmDelayMilliseconds = areaArmDelayMilliseconds;

            _areaArmer = new AreaArmer();
            // areaId is the 0-based list index that the arm methods pass to AddToSchedule. The
            // callback runs from the scheduler and writes into the shared area list; only an area
            // still in exit delay becomes ArmedAway, so a stay-armed area stays stay-armed.
            _areaArmer.ArmArea += (areaId) => { if (_panelState.Areas.AreaStatusList[areaId].AreaArmingState == AreaArmingStates.ExitDelay) _panelState.Areas.AreaStatusList[areaId].AreaArmingState = AreaArmingStates.ArmedAway; };

            _faultedPoints = new List<PointMetaData>();
            // These fixed faulted points are never changed, so arming areas 1 or 2 always reports
            // AreaFaulted unless it is forced.
            _faultedPoints.Add(new PointMetaData(primaryAreaNumber: 2, pointNumber: 2, pointText: "Back Window"));
            _faultedPoints.Add(new PointMetaData(primaryAreaNumber: 1, pointNumber: 3, pointText: "Front Door"));

            ProtocolVersions = new PanelProtocolVersions();
            ProtocolVersions.ProductId = productId;

            // These are the fixed counts returned by the alarm summary. The same dictionary
            // instance is handed to every listener.
            _alarmMemorySummary = new Dictionary<AlarmMemoryPriorities, int>
            {
                {AlarmMemoryPriorities.Gas,2},
                {AlarmMemoryPriorities.Burglary,1},
                {AlarmMemoryPriorities.AlarmOutputWarmup,6},
                {AlarmMemoryPriorities.Auxillary1,6},
            };
        }

        public void Dispose()
        {
        }

        #endregion

        #region Properties

        public int HISTORY_CHUNK_SIZE { get; }

        private AreaActionRights _viewAreaRights { get; set; }

        /// <summary>
        /// Gets the dictionary of configured area numbers accesible to the remote panel user.
        /// </summary>
        public Dictionary<int, string> ConfiguredAreaNames => _panelState.Areas.AreaStatusList.ToDictionary(area => area.AreaNumber, area => area.Description);
        public Dictionary<int, string> ConfiguredUserNames => new Dictionary<int, string>();

        /// <summary>
        /// Gets the dictionary of configured door numbers accesible to the remote panel user.
        /// </summary>
        public Dictionary<int, string> ConfiguredDoorNames => _panelState.Doors.DoorStatusList.ToDictionary(o => o.DoorNumber, o => o.Description);

        /// <summary>
        /// Gets the dictionary of configured output numbers accesible to the remote panel user.
        /// </summary>
        public Dictionary<int, string> ConfiguredOutputNames => _panelState.Outputs.OutputStatusList.ToDictionary(o => o.OutputNumber, o => o.Description);

        public Dictionary<int, PointDetail> ConfiguredPointDetails => _panelState.Points.ToDictionary(p => p.PointNumber, p => new PointDetail() { Number = p.PointNumber, PrimaryAreaNumber = p.PrimaryAreaNumber, SecondaryAreaNumber = p.SecondaryAreaNumber, Text = p.PointText });

        public PanelProtocolVersions ProtocolVersions { get; private set; }

        public int NumberOfOperationsQueued => 0;

        public TimeSpan QueueStaleness => new TimeSpan(0);
        
        #endregion

        #region Events

        /// <summary> Event queue for all listeners interested in AreaStatusArrived events. </summary>
        public event Action<AreaStatusCollection> AreaStatusArrived;

        /// <summary> Event queue for all listeners interested in PanelStatusArrived events. </summary>
        public event Action<PanelStatus> PanelStatusArrived;

        /// <summary> Event queue for all listeners interested in PanelTimeArrived events. </summary>
        public event Action<DateTime> PanelTimeArrived;

        /// <summary> Event queue for all listeners interested in ConnectionLost events. </summary>
        public event Action<string> ConnectionLost;

        /// <summary> Event queue for all listeners interested in NotAuthorized events. </summary>
        public event Action<string> NotAuthorized;

        /// <summary> Event queue for all listeners interested in ProcessingError events. </summary>
        public event Action<Exception, string> ProcessingError;

        /// <summary> Event queue for all listeners interested in OutputStatusArrived events. </summary>
        public event Action<OutputStatusCollection> OutputStatusArrived;

        /// <summary> Event queue for all listeners interested in DoorStatusArrived events. </summary>
        public event Action<DoorStatusCollection> DoorStatusArrived;

        /// <summary> Event queue for all listeners interested in PointStatusArrived events. </summary>
        public event Action<PointStatusCollection> PointStatusArrived;

        /// <summary> Event queue for all listeners interested in FaultedPointsArrived events. </summary>
        public event Action<ReadOnlyCollection<PointMetaData>> FaultedPointsArrived;

        /// <summary> Event queue for all listeners interested in PanelOperationFailed events. </summary>
        public event Action<string, string> PanelOperationFailed;

        /// <summary> Event queue for all listeners interested in PointMetaDataLoaded events. </summary>
        public event Action PointMetaDataLoaded;

        /// <summary> Event queue for all listeners interested in AreaAuthoritiesArrived events. </summary>
        public event Action<List<AreaAuthorities>> AreaAuthoritiesArrived;

        /// <summary> Event queue for all listeners interested in AreaActionRightsArrived events. </summary>
        public event Action<AreaActionRights> AreaActionRightsArrived;

        /// <summary> Event queue for all listeners interested in DoorActionRightsArrived events. </summary>
        public event Action<DoorActionRights> DoorActionRightsArrived;

        /// <summary> Event queue for all listeners interested in OutputActionRightsArrived events. </summary>
        public event Action<OutputActionRights> OutputActionRightsArrived;

        /// <summary> Event queue for all listeners interested in PanelActionRightsArrived events. </summary>
        public event Action<PanelActionRights> PanelActionRightsArrived;

        /// <summary> Event queue for all listeners interested in PointActionRightsArrived events. </summary>
        public event Action<PointActionRights> PointActionRightsArrived;

        /// <summary> Event queue for all listeners interested in AlarmEventSummaryArrived events. </summary>
        public event Action<Dictionary<AlarmMemoryPriorities, int>> AlarmEventSummaryArrived;

        /// <summary> Event queue for all listeners interested in HistoryArrived events. </summary>
        public event Action<HistoryEventCollection> HistoryArrived;

        public event Action<int> HistoryLastNumberArrived;

        public event Action<AlarmEventDetailCollection> AlarmEventDetailArrived;

        /// <summary>
        /// Event queue for all listeners interested in ArmingEventsStatusArrived events.
        /// </summary>
        public event Action<ArmingEventStatus> ArmingEventStatusArrived;

        /// <summary>
        /// Event queue for all listeners interested in BypassPointEventsStatusArrived events.
        /// </summary>
        public event Action<BypassPointsEventStatus> BypassPointEventsStatusArrived;

        /// <summary>
        /// Event queue for all listeners interested in UnbypassPointEventsStatusArrived events.
        /// </summary>
        public event Action<UnbypassPointsEventStatus> UnbypassPointEventsStatusArrived;

        /// <summary>
        /// Event queue for all listeners interested in BatchMultiPanelStatusReplyArrived events.
        /// </summary>
        public event Action<BatchMultiPanelStatus> BatchMultiPanelStatusReplyArrived;

        /// <summary>
        /// Event queue for all listeners interested in PanelStaticInfoPartArrived events.
        /// </summary>
        public event Action<BatchMultiPanelInfo> PanelStaticInfoPartArrived;

        /// <summary>
        /// Event queue for all listeners interested in BatchNetInfoPartArrived events.
        /// </summary>
        public event Action<List<ModuleIPAddressInfoC>> BatchNetInfoReplyArrived;

        public event Action<int, string, string> PointTextChanged;

        public event Action<int, int, int> PointAreaChanged;

        public event Action<int, string, string> AreaTextChanged;

        public event Action<int, string, string> UserNameChanged;

        public event Action<int, string, string> OutputTextChanged;

        public event Action<int, string, string> DoorTextChanged;

        #endregion

        #region Connection Methods

        /// <summary>
        /// Personality creator must attempt a physical connection to the remote panel, login, and download the remote panel's constant
        /// features, synchronously. The login is necessarily a synchronous blocking method as it determines for example the set of menus displayed.
        /// This method is a blocking method and can be long running.
        /// </summary>
        /// <returns>A ProtocolFeatures object describing the panel's features.</returns>
        public ProtocolFeatures ConnectToPanelSyncronous()
        {
            PanelConnectSynchronous();
            PanelLoginSynchronous();

            return new ProtocolFeatures
            {
                PanelFeatures = new PanelFeatures
                {
                    ShowAlarms = true,
                    SilenceAlarms = true,
                    AlarmEvents = true,
                    IntrusionCloud = false,
                    BatchCommands = false,
                    ResetSensors = true,
                    IsolateZones = true
                }
            };
        }

        public ProtocolFeatures ConnectToPanelSyncronous(int dataLockCode)
        {
            return ConnectToPanelSyncronous();
        }

        public Languages RequestUserLanguageSynchronous(int userIndex)
        {
            return Languages.English;
        }

        public bool PanelConnectSynchronous()
        {
            return true;
        }

        public void Disconnect()
        {
            // Every timer is stopped and none is disposed, so the provider can be used again after
            // reconnecting.
            if (_areaStatusTimer.Enabled)
            {
                _areaStatusTimer.Stop();
            }

            if (_faultedPointsTimer.Enabled)
            {
                _faultedPointsTimer.Stop();
            }

            if (_doorStatusTimer.Enabled)
            {
                _doorStatusTimer.Stop();
            }

            if (_outputStatusTimer.Enabled)
            {
                _outputStatusTimer.Stop();
            }

            if (_panelStatusTimer.Enabled)
            {
                _panelStatusTimer.Stop();
            }

            if (_panelTimeTimer.Enabled)
            {
                _panelTimeTimer.Stop();
            }

            if (_alarmEventTimer.Enabled)
            {
                _alarmEventTimer.Stop();
            }

            if (_alarmDetailTimer.Enabled)
            {
                _alarmDetailTimer.Stop();
            }
        }

        #endregion

        #region Login and data lock Methods

        public bool PanelLoginSynchronous()
        {
            // The login delay is fixed at 500 ms and does not follow the configured latencies.
            Thread.Sleep(500);
            return true;
        }

        public bool PanelLoginSynchronous(int dataLockCode)
        {
            Thread.Sleep(500);
            return true;
        }

        public DataLock RequestDataLockSynchronous()
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            return new DataLock(12345, 1);
        }

        #endregion

        #region Area Status Methods

        /// <summary>
        /// Requests a status for every area the panel knows about.
        /// This MUST return the areas in ascending order, a services that add or remove areas should
        /// store areas in order ascending to maintain this requirement.
        /// </summary>
        /// <returns>The collection of area statuses.</returns>
        public AreaStatusCollection RequestAreaStatusSynchronous()
        {
            // Every synchronous status request sleeps for the status latency before answering, so
            // each timer tick and each event-based request below also takes at least this long on
            // the calling thread.
            Thread.Sleep(_statusLatencyMilliseconds);
            // This returns the live shared collection rather than a copy, so later arm and disarm
            // commands change what a listener already holds.
            return _panelState.Areas;
        }

        /// <summary>
        /// Sends area status request to the remote panel and waits for the reply.
        /// The reply is sent back via OnAreaStatusArrived event.
        /// </summary>
        public void RequestAreaStatus()
        {
            if (AreaStatusArrived != null)
            {
                AreaStatusArrived(RequestAreaStatusSynchronous());
            }
        }

        /// <summary>
        /// Sends area status request to the remote panel and stars a timer to request area status every
        /// intervalInSeconds.The reply is sent back via OnAreaStatusArrived event.
        /// </summary>
        public void RequestAreaStatus(int intervalInSeconds)
        {
            // The timer is stopped before the immediate request, so a restart replaces the old
            // schedule. The first event is raised synchronously on the caller's thread, and later
            // ones come from timer threads.
            TerminateRequestAreaStatus();
            RequestAreaStatus(); //send out first request right away
            // The interval is converted from seconds to milliseconds, for example 10 becomes
            // 10000. A value of 0 or less makes System.Timers.Timer throw here.
            _areaStatusTimer.Interval = intervalInSeconds * 1000;
            _areaStatusTimer.Start();
        }

        public void RequestAreaText(int areaNumber)
        {

        }

        public void RequestDoorText(int doorNumber)
        {

        }

        public void RequestOutputText(int outputNumber)
        {

        }

        public void RequestPointText(int pointNumber)
        {

        }

        /// <summary>
        /// Terminates request for area status broadcast.
        /// </summary>
        public void TerminateRequestAreaStatus()
        {
            if (_areaStatusTimer.Enabled)
            {
                _areaStatusTimer.Stop();
            }
        }

        public bool RequestConfiguredUserNames()
        {
            return true;
        }

        #endregion

        #region Door Control Methods

        /// <summary>
        /// Requests a status for every door the panel knows about.
        /// This MUST return the doors in ascending order, a services that add or remove doors should
        /// store doors in order ascending to maintain this requirement.
        /// </summary>
        /// <returns>The collection of door statuses.</returns>
        public DoorStatusCollection RequestDoorStatusSynchronous()
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            return _panelState.Doors;
        }

        /// <summary>
        /// Sends door status request to the remote panel and waits for the reply.
        /// The reply is sent back via OnDoorStatusArrived event.
        /// </summary>
        public void RequestDoorStatus()
        {
            if (DoorStatusArrived != null)
            {
                DoorStatusArrived(RequestDoorStatusSynchronous());
            }
        }

        /// <summary>
        /// Sends door status request to the remote panel and stars a timer to request door status every
        /// intervalInSeconds.The reply is sent back via OnDoorStatusArrived event.
        /// </summary>
        public void RequestDoorStatus(int intervalInSeconds)
        {
            TerminateRequestDoorStatus();
            RequestDoorStatus(); //send out first request right away
            _doorStatusTimer.Interval = intervalInSeconds * 1000;
            _doorStatusTimer.Start();
        }

        /// <summary>
        /// Terminates request for door status broadcast.
        /// </summary>
        public void TerminateRequestDoorStatus()
        {
            if (_doorStatusTimer.Enabled)
            {
                _doorStatusTimer.Stop();
            }
        }

        /// <summary>
        /// Requests the specified door cycle.
        /// </summary>
        public bool CycleDoorsSynchronous(int door)
        {
            var door0 = door - 1;
            
            // The 0-based index is captured in door0 before the thread is built, because the door
            // parameter itself is never changed here, unlike in the lock and unlock methods, which
            // decrement it in place.
            var cycleThread = new Thread(() => CycleDoors(door0));
            // The command latency is spent on the caller's thread before the cycle starts, so the
            // door is still shown in its old mode when this method returns after the delay.
            Thread.Sleep(_commandLatencyMilliseconds);
            cycleThread.Start();

            return true;
        }

        /// <summary>
        /// Runs on its own thread and takes a 0-based door index. While DoorsBeingCycled is set,
        /// the lock, unlock, secure and unsecure commands leave the door mode alone, so the cycle
        /// always ends with the door Locked.
        /// </summary>
        void CycleDoors(int door)
        {
            // The flag is set before the mode changes, so no other door command can slip in
            // between the Unlocked and Locked steps.
            this._panelState.DoorsBeingCycled[door] = true;
            _panelState.Doors.InternalDoorStatusList[door].DoorMode = DoorModes.Unlocked;
            Thread.Sleep(_doorCycleMilliseconds);
            _panelState.Doors.InternalDoorStatusList[door].DoorMode = DoorModes.Locked;
            // The flag is cleared only after the door is back to Locked. If this order were
            // reversed, a command arriving in between could be overwritten.
            this._panelState.DoorsBeingCycled[door] = false;
        }

        /// <summary>
        /// Requests the specified door unlock.
        /// </summary>
        public bool UnlockDoorsSynchronous(int door)
        {
            Thread.Sleep(_commandLatencyMilliseconds);

            // Door numbers from the caller are 1-based and the status list is 0-based, so door 1
            // maps to index 0. A door number of 0 gives index -1 and throws.
            door--;
            // A door that is being cycled ignores this command but still reports success.
            if (!_panelState.DoorsBeingCycled[door])
            {
                _panelState.Doors.InternalDoorStatusList[door].DoorMode = DoorModes.Unlocked;
            }
            return true;
        }

        /// <summary>
        /// Requests the specified door lock.
        /// </summary>
        public bool LockDoorsSynchronous(int door)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            door--;
            if (!_panelState.DoorsBeingCycled[door])
            {
                _panelState.Doors.InternalDoorStatusList[door].DoorMode = DoorModes.Locked;
            }
            return true;
        }

        /// <summary>
        /// Requests the specified door to be secured.
        /// </summary>
        public bool SecureDoorsSynchronous(int door)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            door--;
            if (!_panelState.DoorsBeingCycled[door])
            {
                _panelState.Doors.InternalDoorStatusList[door].DoorMode = DoorModes.Secured;
            }
            return true;
        }

        /// <summary>
        /// Requests the specified door unsecure.
        /// </summary>
        public bool UnsecureDoorsSynchronous(int door)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            door--;
            if (!_panelState.DoorsBeingCycled[door])
            {
                _panelState.Doors.InternalDoorStatusList[door].DoorMode = DoorModes.Locked;
            }
            return true;
        }

        #endregion

        #region Output Control Methods

        /// <summary>
        /// Requests a status for every output the panel knows about.
        /// This MUST return the outputs in ascending order, a services that add or remove outputs should
        /// store outputs in order ascending to maintain this requirement.
        /// </summary>
        /// <returns>The collection of output statuses.</returns>
        public OutputStatusCollection RequestOutputStatusSynchronous()
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            return _panelState.Outputs;
        }

        /// <summary>
        /// Sends output status request to the remote panel and waits for the reply.
        /// The reply is sent back via OnOutputStatusArrived event.
        /// </summary>
        public void RequestOutputStatus()
        {
            if (OutputStatusArrived != null)
            {
                OutputStatusArrived(RequestOutputStatusSynchronous());
            }
        }

        /// <summary>
        /// Sends output status request to the remote panel and stars a timer to request output status every
        /// intervalInSeconds.The reply is sent back via OnOutputStatusArrived event.
        /// </summary>
        public void RequestOutputStatus(int intervalInSeconds)
        {
            TerminateRequestOutputStatus();
            RequestOutputStatus(); //send out first request right away
            _outputStatusTimer.Interval = intervalInSeconds * 1000;
            _outputStatusTimer.Start();
        }

        /// <summary>
        /// Terminates request for output status broadcast.
        /// </summary>
        public void TerminateRequestOutputStatus()
        {
            if (_outputStatusTimer.Enabled)
            {
                _outputStatusTimer.Stop();
            }
        }

        /// <summary>
        /// Requests the specified output is turned on.
        /// </summary>
        public bool TurnOnOutputSynchronous(int outputNumber)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            var operationResult = true;

            // Numbers from 1 up to the offboard output count address the list at index
            // outputNumber - 1. Zero or negative numbers also take this branch and throw on the
            // index.
            if (outputNumber <= _panelState.Outputs.NumberOfOffboardOutputs)
            {
                _panelState.Outputs.InternalOutputStatusList[outputNumber - 1].IsOn = true;
            }
            else //relay a, b, or c
            {
                // The numbers 253, 254 and 255 stand for relays A, B and C. Any other number above
                // the offboard count changes nothing and returns false.
                if (outputNumber == 253)
                {
                    _panelState.Outputs.RelayAStatus.IsOn = true;
                }
                else if (outputNumber == 254)
                {
                    _panelState.Outputs.RelayBStatus.IsOn = true;
                }
                else if (outputNumber == 255)
                {
                    _panelState.Outputs.RelayCStatus.IsOn = true;
                }
                else
                {
                    operationResult = false;
                }
            }
            return operationResult;
        }

        /// <summary>
        /// Requests the specified output is turned off.
        /// </summary>
        public bool TurnOffOutputSynchronous(int outputNumber)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            var operationResult = true;

            // This uses the same numbering as TurnOnOutputSynchronous: list outputs are 1-based,
            // and 253 to 255 are the relays.
            if (outputNumber <= _panelState.Outputs.NumberOfOffboardOutputs)
            {
                _panelState.Outputs.InternalOutputStatusList[outputNumber - 1].IsOn = false;
            }
            else //relay a, b, or c
            {
                if (outputNumber == 253)
                {
                    _panelState.Outputs.RelayAStatus.IsOn = false;
                }
                else if (outputNumber == 254)
                {
                    _panelState.Outputs.RelayBStatus.IsOn = false;
                }
                else if (outputNumber == 255)
                {
                    _panelState.Outputs.RelayCStatus.IsOn = false;
                }
                else
                {
                    operationResult = false;
                }
            }
            return operationResult;
        }

        #endregion

        #region Point Status Methods

        public void BypassPoints(List<int> pointNumbers)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            foreach (var p in pointNumbers)
            {
                // Point numbers are 1-based, so point 1 is index 0. The list is walked in order,
                // so a bad number throws only after the earlier points in the list have already
                // been changed.
                _panelState.PointStatus.InternalPointStatusList[p - 1].PointLogicalState = PointLogicalStates.UserBypassed;
            }
        }

        public void UnBypassPoints(List<int> pointNumbers)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            foreach (var p in pointNumbers)
            {
                _panelState.PointStatus.InternalPointStatusList[p - 1].PointLogicalState = PointLogicalStates.Normal;
            }
        }

        public void ServiceBypassPoints(List<int> pointNumbers)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            foreach (var p in pointNumbers)
            {
                _panelState.PointStatus.InternalPointStatusList[p - 1].PointLogicalState = PointLogicalStates.ServiceBypassed;
            }
        }

        public void ServiceUnBypassPoints(List<int> pointNumbers)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            foreach (var p in pointNumbers)
            {
                _panelState.PointStatus.InternalPointStatusList[p - 1].PointLogicalState = PointLogicalStates.Normal;
            }
        }

        /// <summary>
        /// Requests a status for every point the panel knows about.
        /// </summary>
        /// <returns>The collection of point statuses.</returns>
        public PointStatusCollection RequestPointStatusSynchronous()
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            return _panelState.PointStatus;
        }

        /// <summary>
        /// Sends point status request to the remote panel and waits for the reply.
        /// The reply is sent back via PointStatusArrived event.
        /// </summary>
        public void RequestPointStatus()
        {
            if (PointStatusArrived != null)
            {
                PointStatusArrived(RequestPointStatusSynchronous());
            }
        }

        /// <summary>
        /// Sends point status request to the remote panel and stars a timer to request point status every
        /// intervalInSeconds.The reply is sent back via PointStatusArrived event.
        /// </summary>
        public void RequestPointStatus(int intervalInSeconds)
        {
            TerminateRequestPointStatus();
            RequestPointStatus(); //send out first request right away
            // Point status and faulted points share _faultedPointsTimer. Starting or stopping
            // either one changes the other, and each tick raises both events.
            _faultedPointsTimer.Interval = intervalInSeconds * 1000;
            _faultedPointsTimer.Start();
        }

        /// <summary>
        /// Terminates request for point status broadcast.
        /// </summary>
        public void TerminateRequestPointStatus()
        {
            if (_faultedPointsTimer.Enabled)
            {
                _faultedPointsTimer.Stop();
            }
        }

        /// <summary>
        /// Requests the faulted points the panel knows about.
        /// </summary>
        /// <returns>A read-only collection of the faulted points.</returns>
        public ReadOnlyCollection<PointMetaData> RequestFaultedPointsSynchronous(List<int> areaList)
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            Log.Info("RequestFaultedPointsSynchronous");

            try
            {
                ReadOnlyCollection<PointMetaData> faultedPoints;

                lock (_locker)
                {
                    // The snapshot is taken under the lock, so a reader never sees the list
                    // partway through a change. The wrapper still reads through to _faultedPoints
                    // and is not a copy of it.
                    faultedPoints = new ReadOnlyCollection<PointMetaData>(_faultedPoints);
                }

                return faultedPoints;

            }
            catch(Exception exception)
            {
                Log.Error("RequestFaultedPointsSynchronous", exception);
                // The synchronous variant logs the exception and then rethrows it to the caller,
                // while RequestFaultedPoints logs it and swallows it.
                throw;
            }
        }

        /// <summary>
        /// Sends faulted points request to the remote panel and waits for the reply.
        /// The reply is sent back via FaultedPointsArrived event.
        /// </summary>
        public void RequestFaultedPoints(List<int> areaList)
        {
            Log.Info("RequestFaultedPoints");

            try
            {
                ReadOnlyCollection<PointMetaData> faultedPoints;

                lock (_locker)
                {
                    faultedPoints = new ReadOnlyCollection<PointMetaData>(_faultedPoints);
                }
                
                if (FaultedPointsArrived != null)
                {
                   

                    FaultedPointsArrived(faultedPoints);
                }
                
            }
            catch(Exception exception)
            {
                // Exceptions are logged and swallowed, including any thrown by a listener, so a
                // timer tick never propagates a failure.
                Log.Error("RequestFaultedPoints", exception);
            }
        }


        /// <summary>
        /// Sends faulted points request to the remote panel and stars a timer to request faulted points every
        /// intervalInSeconds.The reply is sent back via FaultedPointsArrived event.
        /// </summary>
        public void RequestFaultedPoints(int intervalInSeconds, List<int> areaList)
        {
            // The timer is stopped before the immediate request, so a repeated call never leaves
            // two schedules running and never fires during the first reply.
            TerminateRequestFaultedPoints(areaList);
            RequestFaultedPoints(areaList); //send out first request right away
            // The interval is in milliseconds, so 5 seconds becomes 5000. The timer is the one
            // shared with point status.
            _faultedPointsTimer.Interval = intervalInSeconds * 1000;
            _faultedPointsTimer.Start();
        }

        /// <summary>
        /// Terminates request for faulted points broadcast.
        /// </summary>
        public void TerminateRequestFaultedPoints(List<int> areaList)
        {
            if (_faultedPointsTimer.Enabled)
            {
                _faultedPointsTimer.Stop();
            }
        }

        public void ResetSensors(List<int> areaList)
        {}

        #endregion

        #region Panel Status Methods

        /// <summary>
        /// Requests the overall status of the panel.
        /// </summary>
        /// <returns>The panel status.</returns>
        public PanelStatus RequestPanelStatusSynchronous()
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            return _panelState.PanelStatus;
        }

        /// <summary>
        /// Sends panel status request to the remote panel and waits for the reply.
        /// The reply is sent back via OnPanelStatusArrived event.
        /// </summary>
        public void RequestPanelStatus()
        {
            if (PanelStatusArrived != null)
            {
                PanelStatusArrived(RequestPanelStatusSynchronous());
            }
        }

        /// <summary>
        /// Sends panel status request to the remote panel and stars a timer to request panel status every
        /// intervalInSeconds.The reply is sent back via OnPanelStatusArrived event.
        /// </summary>
        public void RequestPanelStatus(int intervalInSeconds)
        {
            TerminateRequestPanelStatus();
            RequestPanelStatus(); //send out first request right away
            _panelStatusTimer.Interval = intervalInSeconds * 1000;
            _panelStatusTimer.Start();
        }

        /// <summary>
        /// Terminates request for panel status broadcast.
        /// </summary>
        public void TerminateRequestPanelStatus()
        {
            if (_panelStatusTimer.Enabled)
            {
                _panelStatusTimer.Stop();
            }
        }

        public bool SetPanelTimeSynchronous(DateTime dateTime)
        {
            return true;
        }

        public bool RequestSetPanelTime(DateTime dateTime)
        {
            return true;
        }

        public DateTime? RequestPanelTimeSynchronous()
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            // The panel clock is the device's local time.
            return DateTime.Now;
        }

        public void RequestPanelTime()
        {
            if (PanelTimeArrived != null)
            {
                PanelTimeArrived(DateTime.Now);
            }
        }

        public void RequestPanelTime(int intervalInSeconds)
        {
            TerminateRequestPanelTime();
            RequestPanelTime();//send out first request right away
            _panelTimeTimer.Interval = intervalInSeconds * 1000;
            _panelTimeTimer.Start();
        }

        /// <summary>Stops panel time refreshes.</summary>
        public void TerminateRequestPanelTime()
        {
            if (_panelTimeTimer.Enabled)
            {
                _panelTimeTimer.Stop();
            }
        }

        #endregion

        #region Arm Methods

        public bool ArmAreaExitDelay(List<int> areaList)
        {
            Thread.Sleep(_commandLatencyMilliseconds);

            // A faulted point in any requested area blocks the whole request. The failure is
            // reported through ArmingEventStatusArrived with AreaFaulted, yet the method still
            // returns true, so callers must watch the event rather than the return value.
            if (_faultedPoints.Any(x => areaList.Contains(x.PrimaryAreaNumber) || _faultedPoints.Any(y => areaList.Contains(y.SecondaryAreaNumber))))
            {
                if (ArmingEventStatusArrived != null)
                {
                    ArmingEventStatusArrived(new ArmingEventStatus() { ActionResult = ActionResults.AreaFaulted, ArmType = ArmTypes.ArmAway, AttemptedAreas = areaList });
                }
                return true;
            }

            // Each area number is mapped to its list index through the area whose AreaNumber
            // matches. First throws InvalidOperationException for an unknown area, and areas
            // handled before it in the list are already in exit delay.
            foreach (var area in areaList.Select(area => _panelState.Areas.InternalAreaStatusList.IndexOf(_panelState.Areas.AreaStatusList.First(a => a.AreaNumber == area))))
            {
                _panelState.Areas.AreaStatusList[area].AreaArmingState = AreaArmingStates.ExitDelay;
                // When the delay elapses, the scheduler's ArmArea callback sets this index to
                // ArmedAway. The index passed here must therefore be the list index, not the area
                // number.
                _areaArmer.AddToSchedule(area, DateTime.Now.AddMilliseconds(_areaArmDelayMilliseconds));
            }
            return true;
        }

        public bool ForceArmAreaExitDelay(List<int> areaList)
        {
            // This skips the faulted-point check and the command latency, and otherwise matches
            // ArmAreaExitDelay.
            foreach (var area in areaList.Select(area => _panelState.Areas.InternalAreaStatusList.IndexOf(_panelState.Areas.AreaStatusList.First(a => a.AreaNumber == area))))
            {
                _panelState.Areas.AreaStatusList[area].AreaArmingState = AreaArmingStates.ExitDelay;
                _areaArmer.AddToSchedule(area, DateTime.Now.AddMilliseconds(_areaArmDelayMilliseconds));
            }
            return true;
        }

        public bool StayArm(List<int> areaList)
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            if (_faultedPoints.Any(x => areaList.Contains(x.PrimaryAreaNumber) || _faultedPoints.Any(y => areaList.Contains(y.SecondaryAreaNumber))))
            {
                if (ArmingEventStatusArrived != null)
                {
                    ArmingEventStatusArrived(new ArmingEventStatus() { ActionResult = ActionResults.AreaFaulted, ArmType = ArmTypes.ArmStay, AttemptedAreas = areaList });
                }
                return true;
            }

            // The state becomes ArmedStay at once; the arming schedule still added for the area
            // replaces any pending away arming and leaves ArmedStay as it is.
            foreach (var area in areaList.Select(area => _panelState.Areas.InternalAreaStatusList.IndexOf(_panelState.Areas.AreaStatusList.First(a => a.AreaNumber == area))))
            {
                _panelState.Areas.AreaStatusList[area].AreaArmingState = AreaArmingStates.ArmedStay;
                _areaArmer.AddToSchedule(area, DateTime.Now.AddMilliseconds(_areaArmDelayMilliseconds));
            }

            return true;
        }

        public bool ForceStayArm(List<int> areaList)
        {
            // This skips the faulted-point check and the command latency used by StayArm.
            foreach (var area in areaList.Select(area => _panelState.Areas.InternalAreaStatusList.IndexOf(_panelState.Areas.AreaStatusList.First(a => a.AreaNumber == area))))
            {
                _panelState.Areas.AreaStatusList[area].AreaArmingState = AreaArmingStates.ArmedStay;
                _areaArmer.AddToSchedule(area, DateTime.Now.AddMilliseconds(_areaArmDelayMilliseconds));
            }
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

        public bool DisarmArea(List<int> areaList)
        {
            Thread.Sleep(_commandLatencyMilliseconds);

            foreach (var area in areaList.Select(area => _panelState.Areas.InternalAreaStatusList.IndexOf(_panelState.Areas.AreaStatusList.First(a => a.AreaNumber == area))))
            {
                // The pending arming is cancelled before the state is set to Disarmed, so a
                // scheduled ArmedAway cannot land afterwards and undo the disarm.
                _areaArmer.CancelArming(area);
                _panelState.Areas.AreaStatusList[area].AreaArmingState = AreaArmingStates.Disarmed;
            }

            return true;
        }

        public bool SilenceBells(List<int> areaList)
        {
            return true;
        }

        public bool SilenceBellsDisarmAreas(List<int> areaList)
        {
            // Bells are not modelled, so this method only disarms.
            DisarmArea(areaList);
            return true;
        }

        #endregion

        #region Mx Control Methods

        public void SetAreaNames(IList<AreaDetail> areaNames)
        {

        }

        public void SetUserNames(List<UserDetail> userNames)
        {

        }

        public void SetUserNames(IList<UserDetail> userNames)
        {
            SetUserNames(userNames.ToList());
        }

        public void SetDoorNames(IList<DoorDetail> doorNames)
        {

        }

        public void SetOutputNames(IList<OutputDetail> outputNames)
        {

        }

        public void SetPointDetails(IList<PointDetail> pointDetails)
        {
        }

        #endregion

        #region UserRights

        public AuthenticatedUser AuthenticateUser(string userPasscode)
        {

            // Every passcode is accepted, and the user index 2 is always used.
            return new AuthenticatedUser(userPasscode, 2);
        }

        public AuthenticatedUser AuthenticateUser(string userPasscode, List<int> userIndexes)
        {

            return new AuthenticatedUser(userPasscode, 2);
        }

        public List<AreaAuthorities> RequestAreaAuthoritiesSynchronous(List<AuthorityTypes> authorities)
        {
            Thread.Sleep(RightsLatencyMilliseconds);
            return MakeAreaAuthorities(authorities);
        }

        public void RequestAreaAuthorities(List<AuthorityTypes> authorityTypes)
        {
            if (AreaAuthoritiesArrived == null)
                return;
            AreaAuthoritiesArrived(MakeAreaAuthorities(authorityTypes));
        }

        public AreaActionRights RequestAreaActionRightsSynchronous(AreaActions areaAction)
        {
            Thread.Sleep(RightsLatencyMilliseconds);
            // Rights cover every configured area, and each call pays both the rights latency and
            // the command latency.
            return new AreaActionRights(areaAction, RequestConfiguredAreasSynchronous());
        }

        public void RequestAreaActionRights(AreaActions areaAction)
        {
            if (AreaActionRightsArrived == null)
                return;
            AreaActionRightsArrived(RequestAreaActionRightsSynchronous(areaAction));
        }

        public Dictionary<AreaActions, AreaActionRights> RequestAreaActionRightsSyncronous(List<AreaActions> areaActionList)
        {
            var areaActionToRightsList = new Dictionary<AreaActions, AreaActionRights>();
            foreach (var areaAction in areaActionList)
            {
                // Dictionary.Add throws ArgumentException if the same action appears twice in the
                // input list.
                areaActionToRightsList.Add(areaAction, RequestAreaActionRightsSynchronous(areaAction));
            }
            return areaActionToRightsList;
        }

        public DoorActionRights RequestDoorActionRightsSynchronous(DoorActions doorAction)
        {

            Thread.Sleep(RightsLatencyMilliseconds);
            return new DoorActionRights(doorAction, _panelState.Doors.DoorStatusList.Select(door => door.DoorNumber).ToList());
        }

        public void RequestDoorActionRights(DoorActions doorAction)
        {
            if (DoorActionRightsArrived == null)
                return;
            DoorActionRightsArrived(RequestDoorActionRightsSynchronous(doorAction));
        }

        public OutputActionRights RequestOutputActionRightsSynchronous(OutputActions outputAction)
        {
            Thread.Sleep(RightsLatencyMilliseconds);
            // Output rights are a blanket grant with no list of outputs.
            return new OutputActionRights(outputAction, true);
        }

        public void RequestOutputActionRights(OutputActions outputAction)
        {
            if (OutputActionRightsArrived == null)
                return;
            OutputActionRightsArrived(RequestOutputActionRightsSynchronous(outputAction));
        }

        public PanelActionRights RequestPanelActionRightsSynchronously(PanelActions panelAction)
        {
            Thread.Sleep(RightsLatencyMilliseconds);
            return new PanelActionRights(panelAction, true);
        }

        public Dictionary<PanelActions, PanelActionRights> RequestPanelActionRightsSynchronously(List<PanelActions> panelActions)
        {
            var panelActionToRightsList = new Dictionary<PanelActions, PanelActionRights>();
            foreach (var panelAction in panelActions)
            {
                // Every panel action is granted, and a repeated action throws on Add.
                panelActionToRightsList.Add(panelAction, new PanelActionRights(panelAction, true));
            }
            return panelActionToRightsList;
        }

        public void RequestPanelActionRights(PanelActions panelAction)
        {
            if (PanelActionRightsArrived == null)
                return;
            PanelActionRightsArrived(RequestPanelActionRightsSynchronously(panelAction));
        }

        public BatchConfiguredItems RequestBatchConfiguredItems()
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            // The command latency is saved after the first sleep and written back once the batch
            // is built, so any change made while the nested calls run is undone.
            var tempLat = _commandLatencyMilliseconds;
            // Each nested request sleeps for its own latency, so the total time is the command
            // latency plus four more command latencies.
            var r = new BatchConfiguredItems
            {
                ConfiguredAreas = RequestConfiguredAreasSynchronous(),
                ConfiguredDoors = RequestConfiguredDoorsSynchronous(),
                ConfiguredOutputs = RequestConfiguredOutputsSynchronous(),
                ConfiguredPoints = RequestConfiguredPointsSynchronous()
            };
            _commandLatencyMilliseconds = tempLat;
            return r;
        }

        public BatchUserRights RequestBatchUserRights()
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            var tempLat = _commandLatencyMilliseconds;
            var r = new BatchUserRights
            {
                ArmRights = RequestAreaActionRightsSynchronous(AreaActions.ForceArm),
                CyclDoorRights = RequestDoorActionRightsSynchronous(DoorActions.Cycle),
                DisarmRights = RequestAreaActionRightsSynchronous(AreaActions.Disarm),
                GetAlarmEventRights = RequestAreaActionRightsSynchronous(AreaActions.ViewAlarmMemory),
                OutputRights = RequestOutputActionRightsSynchronous(OutputActions.On),
                PerimeterArmRights = RequestAreaActionRightsSynchronous(AreaActions.StayArmNoExitDelay),
                SecureDoorRights = RequestDoorActionRightsSynchronous(DoorActions.Secure),
                UnlockDoorRights = RequestDoorActionRightsSynchronous(DoorActions.Unlock),
                ViewAreasRights = RequestAreaActionRightsSynchronous(AreaActions.ViewAreaInformation),
            };
            _commandLatencyMilliseconds = tempLat;
            return r;
        }

        public BatchRightsAndConfiguration RequestBatchRightsAndConfiguration()
        {
            Thread.Sleep(_commandLatencyMilliseconds);

            var tempLat = _commandLatencyMilliseconds;
            
            var r = new BatchRightsAndConfiguration
            {
                ConfiguredAreas = RequestConfiguredAreasSynchronous(),
                ConfiguredDoors = RequestConfiguredDoorsSynchronous(),
                ConfiguredOutputs = RequestConfiguredOutputsSynchronous(),
                ConfiguredPoints = RequestConfiguredPointsSynchronous(),
                ArmRights = RequestAreaActionRightsSynchronous(AreaActions.ForceArm),
                CyclDoorRights = RequestDoorActionRightsSynchronous(DoorActions.Cycle),
                DisarmRights = RequestAreaActionRightsSynchronous(AreaActions.Disarm),
                GetAlarmEventRights = RequestAreaActionRightsSynchronous(AreaActions.ViewAlarmMemory),
                ResetSensorsRights = RequestAreaActionRightsSynchronous(AreaActions.ResetSensors),
                OutputRights = RequestOutputActionRightsSynchronous(OutputActions.On),
                PerimeterArmRights = RequestAreaActionRightsSynchronous(AreaActions.StayArmNoExitDelay),
                SecureDoorRights = RequestDoorActionRightsSynchronous(DoorActions.Secure),
                UnlockDoorRights = RequestDoorActionRightsSynchronous(DoorActions.Unlock),
                ViewAreasRights = RequestAreaActionRightsSynchronous(AreaActions.ViewAreaInformation),
                ViewPointRights = RequestPointActionRightsSynchronous(new List<PointActions> {PointActions.ViewPointInformation}).First().Value,
                BypassPointRights = RequestPointActionRightsSynchronous(new List<PointActions> {PointActions.BypassSensor}).First().Value,
                UnbypassPointRights = RequestPointActionRightsSynchronous(new List<PointActions> {PointActions.UnbypassSensor}).First().Value,
            };
            // Only this batch stores the view-area rights.
            _viewAreaRights = r.ViewAreasRights;
            _commandLatencyMilliseconds = tempLat;
            return r;
        }

        public List<int> RequestConfiguredAreasSynchronous()
        {
            Thread.Sleep(_commandLatencyMilliseconds);

            var configuredAreasList = new List<int>();
            // Configured numbers are always 1 through the feature count. For example, 3 areas give
            // [1, 2, 3], and a count of 0 gives an empty list.
            for (var i = 1; i <= _panelTypeFeatures.NumberOfAreas; i++)
            {
                configuredAreasList.Add(i);
            }
            return configuredAreasList;
        }

        public void RequestConfigAreasMetadataSynchronous(List<int> configuredAreasList)
        {

        }

        public void RequestAreaTextCrcs()
        {

        }

        public void RequestDoorTextCrcs()
        {
        }

        public void RequestOutputTextCrcs()
        {
        }

        public void RequestPointTextCrcs()
        {
        }

        public PointActionRights RequestPointActionRightsSynchronous(PointActions pointAction)
        {
            Thread.Sleep(RightsLatencyMilliseconds);
            return new PointActionRights(pointAction, RequestConfiguredPointsSynchronous());
        }

        public void RequestPointActionRights(PointActions pointAction)
        {
            if (PointActionRightsArrived == null)
                return;
            PointActionRightsArrived(RequestPointActionRightsSynchronous(pointAction));
        }

        public Dictionary<PointActions, PointActionRights> RequestPointActionRightsSynchronous(List<PointActions> pointActionList)
        {
            var pointActionToRightsList = new Dictionary<PointActions, PointActionRights>();
            foreach (var pointAction in pointActionList)
            {
                pointActionToRightsList.Add(pointAction, RequestPointActionRightsSynchronous(pointAction));
            }
            return pointActionToRightsList;
        }

        public List<int> RequestConfiguredDoorsSynchronous()
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            var configuredDoorsList = new List<int>();
            for (var i = 1; i <= _panelTypeFeatures.NumberOfDoors; i++)
            {
                configuredDoorsList.Add(i);
            }
            return configuredDoorsList;
        }

        public void RequestConfigDoorsMetadataSynchronous(List<int> configuredOutputsList)
        {

        }

        public List<int> RequestConfiguredOutputsSynchronous()
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            var configuredOutputsList = new List<int>();
            for (var i = 1; i <= _panelTypeFeatures.NumberOfOffboardOutputs; i++)
            {
                configuredOutputsList.Add(i);
            }
            return configuredOutputsList;
        }

        public void RequestConfigOutputsMetadataSynchronous(List<int> configuredOutputsList)
        {
        }

        public List<int> RequestConfiguredPointsSynchronous()
        {
            Thread.Sleep(_commandLatencyMilliseconds);
            var configuredPointsList = new List<int>();
            for (var i = 1; i <= _panelTypeFeatures.NumberOfPoints; i++)
            {
                configuredPointsList.Add(i);
            }
            return configuredPointsList;
        }

        public void RequestConfigPointsMetadataSynchronous(List<int> configuredAreas, List<int> configuredPointsList)
        {

        }

        #endregion

        #region Alarm Events

        public Dictionary<AlarmMemoryPriorities, int> RequestAlarmEventSummarySynchronous()
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            return _alarmMemorySummary;
        }

        public void RequestAlarmEventSummary()
        {
            // The summary pays both latencies, command then status, and that includes every timer
            // tick.
            Thread.Sleep(_commandLatencyMilliseconds);
            if (AlarmEventSummaryArrived != null)
            {
                AlarmEventSummaryArrived(RequestAlarmEventSummarySynchronous());
            }
        }

        public void RequestAlarmEventSummary(int intervalInSeconds)
        {
            // The caller blocks for one command latency here and one more inside the first summary
            // request.
            Thread.Sleep(_commandLatencyMilliseconds);
            TerminateAlarmEventSummary();
            RequestAlarmEventSummary();//send out first request right away
            _alarmEventTimer.Interval = intervalInSeconds * 1000;
            _alarmEventTimer.Start();
        }

        public void TerminateAlarmEventSummary()
        {
            if (_alarmEventTimer.Enabled)
            {
                _alarmEventTimer.Stop();
            }
        }

        public AlarmEventDetailCollection RequestAlarmEventDetailSynchronous(AlarmMemoryPriorities alarmPriority)
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            // Only Burglary and Gas have canned details. Any other priority gets a new collection
            // with no events, even though the summary reports counts for some of those priorities.
            switch (alarmPriority)
            {
                case AlarmMemoryPriorities.Burglary:
                    return _burglaryAlarmMemoryDetails;
                case AlarmMemoryPriorities.Gas:
                    return _fireAlarmMemoryDetails;
                default:
                    return new AlarmEventDetailCollection { AlarmPriority = alarmPriority };
            }
        }

        public void RequestAlarmEventDetails(AlarmMemoryPriorities alarmPriority)
        {
            if (AlarmEventDetailArrived == null)
                return;
            AlarmEventDetailArrived(RequestAlarmEventDetailSynchronous(alarmPriority));
        }

        public void RequestAlarmEventDetails(AlarmMemoryPriorities alarmPriority, int intervalInSeconds)
        {
            TerminateAlarmEventDetails(_alarmDetailPriority);
            _alarmDetailPriority = alarmPriority;
            RequestAlarmEventDetails(alarmPriority);//send out first request right away
            _alarmDetailTimer.Interval = intervalInSeconds * 1000;
            _alarmDetailTimer.Start();
        }

        public void TerminateAlarmEventDetails(AlarmMemoryPriorities alarmMemoryPriority)
        {
            if (_alarmDetailTimer.Enabled && alarmMemoryPriority == _alarmDetailPriority)
            {
                _alarmDetailTimer.Stop();
            }
        }


        #endregion

        /// <summary>
        /// Gets the number of seconds between commands sent to the remote panel.
        /// </summary>
        public int CommandIntervalSeconds => 5;

        /// <summary>
        /// Builds one entry per requested authority. EvenAreasOnly gets the even area numbers and
        /// every other type gets all areas. For example, 5 areas give even [2, 4] and all [1..5],
        /// and an empty input gives an empty result.
        /// </summary>
        private List<AreaAuthorities> MakeAreaAuthorities(IEnumerable<AuthorityTypes> authorities)
        {
            var allAreas = new List<int>();
            for (var i = 1; i <= _panelTypeFeatures.NumberOfAreas; i++)
            {
                allAreas.Add(i);
            }
            var oddAreas = new List<int>();
            for (int area = 1; area <= allAreas.Count; area += 2)
            {
                oddAreas.Add(area);
            }

            var evenAreas = new List<int>();
            for (var area = 2; area <= allAreas.Count; area += 2)
            {
                evenAreas.Add(area);
            }
            var r = new List<AreaAuthorities>();
            foreach (var authority in authorities)
            {
                if (authority == AuthorityTypes.EvenAreasOnly)
                {
                    r.Add(new AreaAuthorities(authority, evenAreas));
                }
                else
                {
                    r.Add(new AreaAuthorities(authority, allAreas));
                }
            }
            return r;
        }

        public BatchMultiPanelInfo RequestBatchMultiPanelInfo(List<int> areaList)
        {
            // Only RequestPanelStatus rights are reported, and the area list is ignored.
            var pState =  new PanelActionRights(PanelActions.RequestPanelStatus, true);
            var d = new Dictionary<PanelActions, PanelActionRights>();
            d.Add(PanelActions.RequestPanelStatus, pState);
            var multiPanelInfo = new BatchMultiPanelInfo
            {
                ActionRights = d,
                PanelTime = DateTime.Now
            };
            return multiPanelInfo;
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

        /// <summary> Sends the events newer than maxEventNumber (0: every event) through HistoryArrived. </summary>
        public void RequestPanelHistory(int maxEventNumber)
        {
            SendHistory(_panelState.HistoryEvents.Where(h => h.EventNumber > maxEventNumber).ToList(), maxEventNumber == 0);
        }

        /// <summary> Sends up to count events below earliestCachedEventNumber; all is retrieved once none older remain. </summary>
        public void RequestPanelHistoryChunk(int earliestCachedEventNumber, int count)
        {
            var older = _panelState.HistoryEvents.Where(h => h.EventNumber < earliestCachedEventNumber).ToList();
            SendHistory(older.Skip(Math.Max(0, older.Count - count)).ToList(), older.Count <= count);
        }

        /// <summary> Raises HistoryLastNumberArrived, then sends the newest chunk. </summary>
        public void RequestPanelLastHistoryEventNumber()
        {
            var last = _panelState.HistoryEvents.Select(h => h.EventNumber).DefaultIfEmpty(0).Max();
            HistoryLastNumberArrived?.Invoke(last);
            RequestPanelHistoryChunk(last + 1, HISTORY_CHUNK_SIZE);
        }

        void SendHistory(List<HistoryEvent> events, bool allHistoryRetrieved)
        {
            Thread.Sleep(_statusLatencyMilliseconds);
            if (events.Count > 0 && HistoryArrived != null)
                HistoryArrived(new HistoryEventCollection(events, allHistoryRetrieved));
        }

        public void StartQueueProcessor()
        {
            
        }

        public bool AllPointMetaDataLoaded => true;

        public bool RequestSetPanicAlarm()
        {
            return true;
        }
    }
}
