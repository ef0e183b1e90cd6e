using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Migration;
using EncryptionService;
using Ixdalin.Core.Enumerations;
using Mode2Panel;
using Mode2Protocol.PanelService;
using PanelServiceFactory;
using RDTLibraryBroker;
using RPSM;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Mode2ProtocolPanelService's ServiceProvider as the app joins it: a Device of the account, the peer-to-peer link to
    /// the stand-in panel (UId mapped to its loopback port), Diffie-Hellman over the device's Mode2
    /// password, then the user's passcode.
    /// </summary>
    [Collection("AccountManagerFactory")]
    public class Mode2Tests : IDisposable
    {
        private const string Email = "owner@example.com", Password = "Passw0rd1", Owner = "2580", Guest = "1357";
        private readonly AccountServer.Server _account = new AccountServer.Server();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "mode2-" + Guid.NewGuid().ToString("N"));
        private readonly PanelState _state = PanelState.Sample();
        private readonly PanelServer _panel;
        private readonly IAccountManager _manager;
        private readonly string _uid = Uid("MODE2TESTPANEL" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper());
        private readonly List<ServiceProvider> _providers = new List<ServiceProvider>();

        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetEnv(string name, string value, int overwrite);

        private sealed class Log : ISessionLog
        {
            public void LogSend(IEnumerable<byte> unencodedCommand, string description) { }
            public void LogReply(IEnumerable<byte> decodedReply, string description) { }
            public void Clear() { }
            public bool ShowDescriptions { get; set; }
            public bool ShowDecodedMessages { get; set; }
        }

        public Mode2Tests()
        {
            AccountManagerFactory.AccountServerUri = _account.AccountUri;
            AccountManagerFactory.PushServerUri = _account.PushUri;
            AccountManagerFactory.DataFolder = _folder;
            Migrator.Migrate();
            _account.AddUser(Email, Password);
            _manager = AccountManagerFactory.Make(Email);
            _manager.LoginAsync(new LoginRequest(Email, Password, false)).Wait();
            _manager.RegisterMobileDeviceThread(new RegisterMobileDeviceRequest
            {
                Registrar = PushNotificationRegistrar.Google, ApplicationIdentifier = "app", MobileDeviceIdentifier = "phone1",
                Language = "en", RegistrarDeviceToken = "fcm-token"
            });
            for (var i = 0; i < 100 && !_account.Read(s => s.PushClients.ContainsKey("phone1")); i++) Thread.Sleep(50);
            _manager.AddDeviceAsync(new AddDeviceRequest(new Device { UId = _uid, Name = "Home" })).Wait();
            _state.ConnectionPasscode = Device().Mode2Password;
            _panel = new PanelServer(_state);
            // The setting the native stand-in reads; set in the process environment, where native code looks.
            SetEnv("P2P_STANDIN_PANELS", _uid + "=127.0.0.1:" + _panel.Port, 1);
        }

        public void Dispose()
        {
            foreach (var provider in _providers)
            {
                provider.Disconnect();
                provider.Dispose();
            }
            _panel.Dispose();
            _account.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        private static string Uid(string dsn)
        {
            byte crc = 0;
            for (var i = 0; i < 20; i++) crc ^= (byte)(dsn[i] + i + 0xA0);
            return dsn + crc.ToString("X2");
        }

        private Device Device() => _manager.RetrieveDeviceByUId(_uid);

        private ServiceProvider Provider(string passcode, IEncryptionService encryption = null)
        {
            var device = Device();
            var connection = new RdtConnection(device.UId, 3000, encryption ?? new DiffieHellmanEncryptionService(new IxdalinDH(device.Mode2Password)));
            Assert.True(connection.IsConnected);
            var provider = new ServiceProvider(connection, device, new Log(), Mode2ConnectionUsers.UserBased, new AlarmRewriter(),
                passcode, device.Mode2Password, PushNotificationRegistrar.Google, "app", "phone1");
            _providers.Add(provider);
            return provider;
        }

        /// <summary>Connect and log in, then what the session reads first.</summary>
        private ServiceProvider Session(string passcode, out BatchRightsAndConfiguration batch)
        {
            var provider = Provider(passcode);
            provider.ConnectToPanelSyncronous();
            provider.StartQueueProcessor();
            batch = provider.RequestBatchRightsAndConfiguration();
            return provider;
        }

        private static T Await<T>(Action<Action<T>> subscribe, Action act) where T : class
        {
            var arrived = new BlockingCollectionSlot<T>();
            subscribe(arrived.Set);
            act();
            return arrived.Wait();
        }

        private sealed class BlockingCollectionSlot<T> where T : class
        {
            private readonly ManualResetEventSlim _set = new ManualResetEventSlim();
            private T _value;
            public void Set(T value) { if (_value == null) { _value = value; _set.Set(); } }
            public T Wait() { Assert.True(_set.Wait(5000), "no " + typeof(T).Name + " arrived"); return _value; }
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        private bool Panel(Func<PanelState, bool> check)
        {
            lock (_state) return check(_state);
        }

        /// <summary>The session with the panel's own names as the app's cache holds them.</summary>
        private ServiceProvider NamedSession()
        {
            var provider = Provider(Owner);
            provider.SetAreaNames(_state.Areas.Select(a => new AreaDetail { Number = a.Key, Text = a.Value.Name }).ToList());
            provider.SetPointDetails(_state.Points.Select(p => new PointDetail { Number = p.Key, Text = p.Value.Name, PrimaryAreaNumber = p.Value.Area }).ToList());
            provider.SetDoorNames(_state.Doors.Select(d => new DoorDetail { Number = d.Key, Text = d.Value.Name }).ToList());
            provider.SetOutputNames(_state.OutputNames.Select(o => new OutputDetail { Number = o.Key, Text = o.Value }).ToList());
            provider.ConnectToPanelSyncronous();
            provider.StartQueueProcessor();
            provider.RequestBatchRightsAndConfiguration();
            return provider;
        }

        [Fact]
        public void ConnectsAndLogsInWithTheUsersPasscode()
        {
            var features = Provider(Owner).ConnectToPanelSyncronous();

            Assert.Equal(1, features.PanelFeatures.UserIndex);
            Assert.True(features.PanelFeatures.BatchCommands);
            Assert.Equal(PanelFamily.S4, features.PanelTypeFeatures.PanelFamily);
            Assert.Equal((1, 1, 0), (_state.Logins, _state.KeyExchanges, _state.ResumedSessions));
            var device = Device();
            Assert.True(device.UserAuthenticatedByPanel);
            Assert.Equal(ProductIds.Modular6000, _providers[0].ProtocolVersions.ProductId);
        }

        [Fact]
        public void StoredTokenResumesTheEncryptedLink()
        {
            Provider(Owner).ConnectToPanelSyncronous();
            Assert.False(string.IsNullOrEmpty(Device().Token_SessionEncryptKey));

            var resumed = Provider(Guest);
            Assert.Equal(2, resumed.ConnectToPanelSyncronous().PanelFeatures.UserIndex);
            Assert.Equal((1, 1), (_state.KeyExchanges, _state.ResumedSessions));
            Assert.Equal(ProductIds.Modular6000, resumed.RequestPanelStatusSynchronous().ProductId);
        }

        [Fact]
        public void PassThroughLinkLogsInWithoutKeyExchange()
        {
            var provider = Provider(Owner, new PassThruEncryptionService());
            Assert.Equal(1, provider.ConnectToPanelSyncronous().PanelFeatures.UserIndex);
            Assert.Equal((1, 0), (_state.Logins, _state.KeyExchanges));
            Assert.Equal(0x06, _state.Commands[1]);
        }

        [Fact]
        public void WrongPasscodeIsABadLogonAndThePanelIsLockedOutAfterRepeatedFailures()
        {
            for (var i = 0; i < 2; i++)
            {
                var refused = Assert.Throws<ConnectToPanelException>(() => Provider("9999").ConnectToPanelSyncronous());
                Assert.Equal(ConnectToPanelFailedReasons.BadLogon, refused.Reason);
            }
            Assert.False(Device().UserAuthenticatedByPanel);

            var locked = Assert.Throws<PanelLoginLockedOutException>(() => Provider(Owner).ConnectToPanelSyncronous());
            Assert.Equal(ConnectToPanelFailedReasons.LockedOut, locked.ConnectToPanelFailedReason);
            Assert.Equal((2, 0), (_state.FailedLogins, _state.Logins));
        }

        [Fact]
        public void PanelStatusAndTheBatchRightsAndConfiguration()
        {
            var provider = Session(Owner, out var batch);

            Assert.Equal(new[] { 1, 2 }, batch.ConfiguredAreas);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, batch.ConfiguredPoints);
            Assert.Equal(new[] { 1, 2, 3, 5 }, batch.ConfiguredOutputs);
            Assert.Equal(new[] { 1, 2 }, batch.ConfiguredDoors);
            Assert.Equal(new[] { 1, 2 }, batch.ArmRights.AreaList);
            Assert.Equal(new[] { 1 }, batch.PerimeterArmRights.AreaList);
            Assert.Equal(new[] { 2 }, batch.GetAlarmEventRights.AreaList);
            Assert.Equal(new[] { 2, 3 }, batch.UnbypassPointRights.PointList);
            Assert.Equal(new[] { 5, 6 }, batch.IsolatePointRights.PointList);
            Assert.Equal(new[] { 6 }, batch.UnIsolatePointRights.PointList);
            Assert.Equal(PointActions.UnIsolate, batch.UnIsolatePointRights.Action);
            Assert.Equal(new[] { 2 }, batch.SecureDoorRights.DoorList);
            Assert.True(batch.OutputRights.IsAuthorized);
            Assert.Equal(new[] { "Front door", "Hall" }, provider.ConfiguredPointDetails.Keys.Take(2).Select(k => _state.Points[k].Name));

            var status = provider.RequestPanelStatusSynchronous();
            Assert.Equal(ProductIds.Modular6000, status.ProductId);
            Assert.Equal(BatteryStates.Normal, status.BatteryState);

            var guest = Session(Guest, out var guestBatch);
            Assert.Equal(new[] { 1 }, guestBatch.ArmRights.AreaList);
            Assert.Empty(guestBatch.PerimeterArmRights.AreaList);
            Assert.False(guestBatch.OutputRights.IsAuthorized);
        }

        [Fact]
        public void AreaStatusFollowsThePanel()
        {
            var provider = Session(Owner, out _);
            lock (_state) _state.Areas[2].State = (byte)AreaArmingStates.StayOneArmed;

            var areas = provider.RequestAreaStatusSynchronous().AreaStatusList;

            Assert.Equal(new[] { 1, 2 }, areas.Select(a => a.AreaNumber));
            Assert.Equal(new[] { AreaArmingStates.Disarmed, AreaArmingStates.StayOneArmed }, areas.Select(a => a.AreaArmingState));
        }

        [Fact]
        public void ArmAwayStayAndDisarmReportTheirArmingEventStatus()
        {
            var provider = Session(Owner, out _);
            ArmingEventStatus Arm(Func<List<int>, bool> arm, params int[] areas) =>
                Await<ArmingEventStatus>(a => provider.ArmingEventStatusArrived += a, () => arm(areas.ToList()));
            AreaArmingStates State(int area) => provider.RequestAreaStatusSynchronous().AreaStatusList.Single(a => a.AreaNumber == area).AreaArmingState;

            var away = Arm(provider.ArmAreaExitDelay, 1);
            Assert.Equal((ActionResults.Ok, ArmTypes.Away), (away.ActionResult, away.ArmType));
            Assert.Equal(new[] { 1 }, away.AttemptedAreas);
            Assert.Equal(AreaArmingStates.ArmedAway, State(1));

            var stay = Arm(provider.StayArm, 1);
            Assert.Equal((ActionResults.Ok, ArmTypes.Stay), (stay.ActionResult, stay.ArmType));
            Assert.Equal(AreaArmingStates.ArmedStay, State(1));

            var disarm = Arm(provider.DisarmArea, 1);
            Assert.Equal((ActionResults.Ok, ArmTypes.Disarm), (disarm.ActionResult, disarm.ArmType));
            Assert.Equal(AreaArmingStates.Disarmed, State(1));
        }

        [Fact]
        public void ArmingIsRefusedOverAFaultOrWithoutTheRight()
        {
            var provider = Session(Owner, out _);
            lock (_state) _state.Points[5].Faulted = true;

            Assert.Equal(ActionResults.AreaFaulted,
                Await<ArmingEventStatus>(a => provider.ArmingEventStatusArrived += a, () => provider.ArmAreaExitDelay(new List<int> { 2 })).ActionResult);
            Assert.Equal(ActionResults.NokLogNotAuthorized,
                Await<ArmingEventStatus>(a => provider.ArmingEventStatusArrived += a, () => provider.StayArm(new List<int> { 2 })).ActionResult);
            Assert.Equal(ActionResults.Ok,
                Await<ArmingEventStatus>(a => provider.ArmingEventStatusArrived += a, () => provider.ForceArmAreaExitDelay(new List<int> { 2 })).ActionResult);
            Assert.Equal((byte)AreaArmingStates.ArmedAway, _state.Areas[2].State);
        }

        [Fact]
        public void ConnectionIsLostWhenThePanelGoesAway()
        {
            var provider = Session(Owner, out _);
            var lost = 0;
            provider.ConnectionLost += message => Interlocked.Increment(ref lost);

            _panel.Dispose();
            provider.RequestPanelStatus();

            for (var i = 0; i < 50 && lost == 0; i++) Thread.Sleep(100);
            Thread.Sleep(300);
            Assert.Equal(1, lost);
        }

        [Fact]
        public void PointStatusShowsAFaultedPoint()
        {
            var provider = NamedSession();
            lock (_state) { _state.Points[3].Faulted = true; _state.Points[6].Isolated = true; }

            var points = provider.RequestPointStatusSynchronous().PointStatusList.ToDictionary(p => p.PointNumber, p => p.PointLogicalState);
            Assert.Equal(PointLogicalStates.Faulted, points[3]);
            Assert.Equal(PointLogicalStates.Isolated, points[6]);
            Assert.Equal(PointLogicalStates.Normal, points[1]);
            var faulted = provider.RequestFaultedPointsSynchronous(new List<int> { 1, 2 }).Single();
            Assert.Equal((3, 1, "Kitchen"), (faulted.PointNumber, faulted.AreaNumber, faulted.PointText));
        }

        [Fact]
        public void BypassThenUnbypassAndServiceBypass()
        {
            var provider = NamedSession();
            PointLogicalStates State(int point) => provider.RequestPointStatusSynchronous().PointStatusList.Single(p => p.PointNumber == point).PointLogicalState;

            var bypass = Await<BypassPointsEventStatus>(a => provider.BypassPointEventsStatusArrived += a, () => provider.BypassPoints(new List<int> { 2 }));
            Assert.Equal(ActionResults.Ok, bypass.ActionResult);
            Assert.Equal(PointLogicalStates.Bypassed, State(2));
            var unbypass = Await<UnbypassPointsEventStatus>(a => provider.UnbypassPointEventsStatusArrived += a, () => provider.UnBypassPoints(new List<int> { 2 }));
            Assert.Equal(ActionResults.Ok, unbypass.ActionResult);
            Assert.Equal(PointLogicalStates.Normal, State(2));
            Assert.Equal(ActionResults.NokLogNotAuthorized, Await<UnbypassPointsEventStatus>(a => provider.UnbypassPointEventsStatusArrived += a,
                () => provider.UnBypassPoints(new List<int> { 1 })).ActionResult);

            provider.ServiceBypassPoints(new List<int> { 6 });
            WaitFor(() => Panel(s => s.Points[6].Isolated));
            Assert.Equal(PointLogicalStates.Isolated, State(6));
            provider.ServiceUnBypassPoints(new List<int> { 6 });
            WaitFor(() => Panel(s => !s.Points[6].Isolated));
            Assert.Equal(PointLogicalStates.Normal, State(6));
        }

        [Fact]
        public void BatchStatusShowsAServiceBypassedPointIsolated()
        {
            var provider = NamedSession();
            BatchMultiPanelStatus batch = null;
            provider.BatchMultiPanelStatusReplyArrived += s => batch = s;
            bool Shows(PointLogicalStates state) => batch?.PointStatusCollection.PointStatusList.Single(p => p.PointNumber == 6).PointLogicalState == state;
            provider.RequestBatchMultiPanelStatusAsynchronous(1);
            provider.ServiceBypassPoints(new List<int> { 6 });
            WaitFor(() => Shows(PointLogicalStates.Isolated));
            provider.ServiceUnBypassPoints(new List<int> { 6 });
            WaitFor(() => Shows(PointLogicalStates.Normal));
            provider.TerminateBatchMultiPanelStatus();
        }

        [Fact]
        public void OutputOnThenOff()
        {
            var provider = NamedSession();
            bool IsOn(int output) => provider.RequestOutputStatusSynchronous().OutputStatusList.Single(o => o.OutputNumber == output).IsOn;

            provider.TurnOnOutputSynchronous(2);
            WaitFor(() => Panel(s => s.OutputsOn.Contains(2)));
            Assert.True(IsOn(2));
            Assert.False(IsOn(3));
            provider.TurnOffOutputSynchronous(2);
            WaitFor(() => Panel(s => !s.OutputsOn.Contains(2)));
            Assert.False(IsOn(2));
        }

        [Fact]
        public void EachDoorActionGivesItsDoorMode()
        {
            var provider = NamedSession();
            var steps = new (Func<int, bool> action, byte mode, DoorModes expected)[]
            {
                (provider.UnlockDoorsSynchronous, 0x40, DoorModes.Unlocked), (provider.LockDoorsSynchronous, 0x20, DoorModes.Locked),
                (provider.SecureDoorsSynchronous, 0x80, DoorModes.SecureAccess), (provider.UnsecureDoorsSynchronous, 0, DoorModes.NormalAccess),
                (provider.UnlockDoorsSynchronous, 0x40, DoorModes.Unlocked), (provider.CycleDoorsSynchronous, 0, DoorModes.NormalAccess)
            };
            foreach (var step in steps)
            {
                step.action(2);
                WaitFor(() => Panel(s => s.Doors[2].Mode == step.mode));
                Assert.Equal(step.expected, provider.RequestDoorStatusSynchronous().DoorStatusList.Single(d => d.DoorNumber == 2).DoorMode);
            }
            Assert.Equal("SetDoorState", Await<string>(a => provider.NotAuthorized += a, () => provider.SecureDoorsSynchronous(1)));
            Assert.Equal(DoorModes.NormalAccess, provider.RequestDoorStatusSynchronous().DoorStatusList.Single(d => d.DoorNumber == 1).DoorMode);
        }

        [Fact]
        public void TextsAreReadThroughTheirCrcsAfterANameChanges()
        {
            var provider = NamedSession();
            var changes = new List<string>();
            Action<int, string, string> Note(string kind) => (n, old, now) => { lock (changes) changes.Add($"{kind} {n} {old}>{now}"); };
            provider.AreaTextChanged += Note("area");
            provider.PointTextChanged += Note("point");
            provider.DoorTextChanged += Note("door");
            provider.OutputTextChanged += Note("output");
            provider.UserNameChanged += Note("user");
            lock (_state)
            {
                _state.Areas[2].Name = "Shed";
                _state.Points[4].Name = "Nursery";
                _state.Doors[1].Name = "Front gate";
                _state.OutputNames[3] = "Driveway gate";
            }

            provider.RequestAreaTextCrcs();
            provider.RequestPointTextCrcs();
            provider.RequestDoorTextCrcs();
            provider.RequestOutputTextCrcs();
            provider.RequestConfiguredUserNames();
            WaitFor(() => { lock (changes) return changes.Count == 6; });
            Thread.Sleep(300);

            Assert.Equal(new[] { "area 2 Garage>Shed", "door 1 Main entrance>Front gate", "output 3 Gate>Driveway gate", "point 4 Bedroom>Nursery",
                "user 1 Owner>Owner", "user 2 Guest>Guest" }, changes.OrderBy(c => c));
            Assert.Equal("Shed", provider.ConfiguredAreaNames[2]);
            Assert.Equal(Languages.English, provider.RequestUserLanguageSynchronous(1));
        }

        [Fact]
        public void HistoryArrivesInChunksParsedForTheProduct()
        {
            lock (_state) for (var i = 0; i < 25; i++) _state.AddEvent((byte)(i % 2 == 0 ? 57 : 60), 1, 1);
            var provider = NamedSession();
            var last = new List<int>();
            provider.HistoryLastNumberArrived += n => last.Add(n);

            var newest = Await<HistoryEventCollection>(a => provider.HistoryArrived += a, provider.RequestPanelLastHistoryEventNumber);
            Assert.Equal(new[] { 25 }, last);
            Assert.Equal(Enumerable.Range(5, 20), newest.HistoryEvents.Select(e => e.EventNumber));
            Assert.Equal("EventMessage_01_0060_User", newest.HistoryEvents[0].MessageLookupKey);
            Assert.Equal("EventMessage_01_0057_User", newest.HistoryEvents[1].MessageLookupKey);
            Assert.Equal(EventCategories.ArmEvents, newest.HistoryEvents[0].EventCategory);

            var oldest = Await<HistoryEventCollection>(a => provider.HistoryArrived += a, () => provider.RequestPanelHistoryChunk(5, 20));
            Assert.Equal(Enumerable.Range(0, 5), oldest.HistoryEvents.Select(e => e.EventNumber));
        }

        [Fact]
        public void AlarmMemoryAfterAnAlarmThenSilenceAndReset()
        {
            var provider = NamedSession();
            var failures = new List<string>();
            provider.PanelOperationFailed += (operation, message) => failures.Add(operation);
            Await<ArmingEventStatus>(a => provider.ArmingEventStatusArrived += a, () => provider.ArmAreaExitDelay(new List<int> { 1 }));
            lock (_state) _state.Trip(2);

            Assert.Equal(1, provider.RequestAlarmEventSummarySynchronous()[AlarmMemoryPriorities.AreaAlarm]);
            var detail = provider.RequestAlarmEventDetailSynchronous(AlarmMemoryPriorities.AreaAlarm).AlarmEvents.Single();
            Assert.Equal((1, "House", 2, "Hall"), (detail.AreaNumber, detail.AreaName, detail.ItemNumber, detail.ItemName));
            Assert.Contains(AlarmMemoryPriorities.AreaAlarm, provider.RequestAreaStatusSynchronous().AreaStatusList.Single(a => a.AreaNumber == 1).Alarms);

            provider.SilenceBells(new List<int> { 1 });
            provider.ResetSensors(new List<int> { 1 });
            WaitFor(() => Panel(s => s.Areas[1].Alarms == 0 && !s.Points[2].Faulted));
            Thread.Sleep(200);
            Assert.Empty(failures);
        }

        [Fact]
        public void SetTimeThenReadIt()
        {
            var provider = NamedSession();
            var time = new DateTime(2031, 5, 6, 7, 8, 0);

            Assert.True(provider.SetPanelTimeSynchronous(time));
            Assert.InRange(provider.RequestPanelTimeSynchronous().Value, time, time.AddMinutes(1));
        }

        [Fact]
        public void PanicRaisesAnAlarm()
        {
            var provider = NamedSession();

            Assert.True(provider.RequestSetPanicAlarm());
            WaitFor(() => Panel(s => s.AlarmMemory[7] == 1));
            Assert.Equal(1, provider.RequestAlarmEventSummarySynchronous()[AlarmMemoryPriorities.PanicAlarm]);
            Assert.Contains(AlarmMemoryPriorities.PanicAlarm, provider.RequestAreaStatusSynchronous().AreaStatusList.Single(a => a.AreaNumber == 1).Alarms);
            Assert.Equal("User 1", provider.RequestAlarmEventDetailSynchronous(AlarmMemoryPriorities.PanicAlarm).AlarmEvents.Single().ItemName);
        }

        [Fact]
        public void PeriodicRequestsDeliverUntilTerminated()
        {
            var provider = NamedSession();
            lock (_state) _state.Points[5].Faulted = true;
            var counts = new Dictionary<string, int>();
            BatchMultiPanelStatus batch = null;
            void Count(string name) { lock (counts) counts[name] = counts.GetValueOrDefault(name) + 1; }
            provider.AreaStatusArrived += _ => Count("areas");
            provider.DoorStatusArrived += _ => Count("doors");
            provider.OutputStatusArrived += _ => Count("outputs");
            provider.PointStatusArrived += _ => Count("points");
            provider.FaultedPointsArrived += _ => Count("faulted");
            provider.PanelStatusArrived += _ => Count("panel");
            provider.PanelTimeArrived += _ => Count("time");
            provider.AlarmEventSummaryArrived += _ => Count("alarms");
            provider.BatchMultiPanelStatusReplyArrived += s => { batch = s; Count("batch"); };
            var areas = new List<int> { 1, 2 };
            var periodic = new (Action<int> start, Action stop)[]
            {
                (provider.RequestAreaStatus, provider.TerminateRequestAreaStatus), (provider.RequestDoorStatus, provider.TerminateRequestDoorStatus),
                (provider.RequestOutputStatus, provider.TerminateRequestOutputStatus), (provider.RequestPointStatus, provider.TerminateRequestPointStatus),
                (i => provider.RequestFaultedPoints(i, areas), () => provider.TerminateRequestFaultedPoints(areas)),
                (provider.RequestPanelStatus, provider.TerminateRequestPanelStatus), (provider.RequestPanelTime, provider.TerminateRequestPanelTime),
                (provider.RequestAlarmEventSummary, provider.TerminateAlarmEventSummary),
                (i => provider.RequestBatchMultiPanelStatusAsynchronous(i), provider.TerminateBatchMultiPanelStatus)
            };

            foreach (var request in periodic) request.start(1);
            WaitFor(() => { lock (counts) return counts.Count == 9 && counts.Values.All(c => c >= 2); });
            foreach (var request in periodic) request.stop();
            Thread.Sleep(500);
            Dictionary<string, int> stopped;
            lock (counts) stopped = new Dictionary<string, int>(counts);
            Thread.Sleep(1500);
            Assert.Equal(stopped, counts);

            Assert.Equal(ProductIds.Modular6000, batch.panelStatus.ProductId);
            Assert.Equal(2, batch.AreaStatusCollection.AreaStatusList.Count);
            Assert.Equal(PointLogicalStates.Faulted, batch.PointStatusCollection.PointStatusList.Single(p => p.PointNumber == 5).PointLogicalState);
            Assert.Equal(2, batch.DoorStatusCollection.DoorStatusList.Count);
            Assert.True(batch.moduleNetworkStateInfo.bModule1Present);
        }

        [Fact]
        public void BatchMultiPanelInfoAndNetworkInfo()
        {
            var provider = NamedSession();

            var info = provider.RequestBatchMultiPanelInfo(new List<int> { 1, 2 });
            Assert.True(info.ActionRights[PanelActions.ReadEvents].IsAuthorized);
            Assert.Equal(_state.ModuleUid, info.moduleUidInfo.sModule1UID);
            var networks = Await<List<ModuleIPAddressInfoC>>(a => provider.BatchNetInfoReplyArrived += a, () => provider.RequestBatchNetInfoAsynchronous(1));
            provider.TerminateBatchNetInfo();
            Assert.Equal(new byte[] { 127, 0, 0, 1 }, networks[0].ipv4);
        }
    }
}
