using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BrivaTia.Model.CertificateRepository;
using ConnectionProvider;
using Ixdalin.Core.Enumerations;
using PanelServiceFactory;
using RpsPanel;
using RpsProtocol.PanelService;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Rps provider over UdpConnection against the stand-in Rps panel, built through ServiceFactory
    /// from a ConnectInfoV2 record on loopback, as ConnectService.CreateServiceProvider builds it.
    /// </summary>
    public class RpsTests
    {
        private const string Key = "000102030405060708090A0B0C0D0E0F";

        private sealed class Session : IDisposable, ISessionLog
        {
            public readonly RpsPanelServer Panel;
            public readonly UdpConnection Connection;
            public readonly ServiceProvider Provider;

            public Session(string passcode = "123456", string key = null, string userPasscode = "1234", string panelKey = null, string panelPasscode = "123456")
            {
                Panel = new RpsPanelServer(panelPasscode, panelKey == null ? null : Utilities.HexCharsToNibbles(panelKey));
                var info = new ConnectInfoV2 { PanelType = ProductIds.D9412GV3Rps, NetworkInfo = new NetworkInfo { Allowed = true,
                    PanelIpAddress = "127.0.0.1", PanelPort = Panel.Port, TimeoutSeconds = 1, ConnectionPasscode = passcode, EncryptionKey = key } };
                var encryption = ServiceFactory.GetEncryptionService(info.PanelType, info.NetworkInfo);
                Connection = (UdpConnection)ServiceFactory.GetConnectionProvider(ConnectPaths.Network, info, encryption, null, false);
                Provider = (ServiceProvider)ServiceFactory.GetServiceProvider(info.PanelType, info.NetworkInfo, Connection, this, userPasscode, new List<int> { 1, 2 });
            }

            public void Dispose()
            {
                Provider.Dispose();
                Connection.Dispose();
                Panel.Dispose();
            }

            public void LogSend(IEnumerable<byte> unencodedCommand, string description) { }
            public void LogReply(IEnumerable<byte> decodedReply, string description) { }
            public void Clear() { }
            public bool ShowDescriptions { get; set; }
            public bool ShowDecodedMessages { get; set; }
        }

        private static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "condition not met in 5 s");
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void ConnectsWithPasscodeAndDataLockAndAuthenticatesTheUser()
        {
            using (var s = new Session())
            {
                var features = s.Provider.ConnectToPanelSyncronous();
                Assert.Equal(1, features.PanelFeatures.UserIndex);
                Assert.Equal(32, features.PanelTypeFeatures.NumberOfAreas);

                s.Panel.State.DataLockCode = 4321;
                Assert.Equal(4321, s.Provider.RequestDataLockSynchronous().DataLockCode);
                Assert.Equal(ConnectToPanelFailedReasons.ProductMismatch,
                    Assert.Throws<ConnectToPanelException>(() => s.Provider.ConnectToPanelSyncronous()).Reason);
                Assert.Equal(1, s.Provider.ConnectToPanelSyncronous(4321).PanelFeatures.UserIndex);

                s.Provider.StartQueueProcessor();
                Until(() => s.Provider.ConfiguredUserNames.TryGetValue(2, out var name) && name == "Guard");
            }
        }

        [Fact]
        public void WrongPasscodeOrUserPasscodeIsRefused()
        {
            using (var s = new Session(passcode: "123457"))
            {
                Assert.Equal(ConnectToPanelFailedReasons.PasscodeMismatch,
                    Assert.Throws<ConnectToPanelException>(() => s.Provider.ConnectToPanelSyncronous()).Reason);
            }
            using (var s = new Session(passcode: "223456"))
            {
                Assert.Equal(ConnectToPanelFailedReasons.PasscodeMismatch,
                    Assert.Throws<ConnectToPanelException>(() => s.Provider.ConnectToPanelSyncronous()).Reason);
                Assert.Null(s.Provider.RequestPanelStatusSynchronous());
            }
            using (var s = new Session(userPasscode: "9999"))
            {
                Assert.Equal(ConnectToPanelFailedReasons.InvalidUserIndex,
                    Assert.Throws<ConnectToPanelException>(() => s.Provider.ConnectToPanelSyncronous()).Reason);
            }
        }

        [Fact]
        public void ReadsPanelStatusAndSetsItsTime()
        {
            using (var s = new Session())
            {
                s.Provider.ConnectToPanelSyncronous();
                var status = s.Provider.RequestPanelStatusSynchronous();
                Assert.Equal(ProductIds.D9412GV3Rps, status.ProductId);
                Assert.Equal(BatteryStates.BatteryOkay, status.BatteryState);

                var time = new DateTime(2024, 5, 6, 15, 42, 0);
                Assert.True(s.Provider.SetPanelTimeSynchronous(time));
                Assert.Equal(time, s.Provider.RequestPanelTimeSynchronous());
                s.Provider.RequestSetPanelTime(time.AddHours(-15));
                s.Provider.StartQueueProcessor();
                Until(() => s.Panel.State.Now.Hour == 0);
            }
        }

        [Fact]
        public void LoadsPointMetadataBlocksAndPointStatus()
        {
            using (var s = new Session())
            {
                s.Provider.ConnectToPanelSyncronous();
                var block = s.Provider.RequestPointMetadataSynchronous(0);
                Assert.Equal("Point 5", block[4].PointText);
                Assert.Equal(2, block[4].AreaNumber);

                var loaded = new ManualResetEventSlim();
                s.Provider.PointMetaDataLoaded += loaded.Set;
                s.Provider.StartQueueProcessor();
                Assert.True(loaded.Wait(5000));
                Assert.Equal(Enumerable.Range(0, 8).Concat(new[] { 127, 247 }), s.Provider.GetProgrammedPoints().Select(p => p.PointNumber));

                s.Panel.State.Points[2].Faulted = true;
                s.Panel.State.Points[6].Bypassed = true;
                var points = s.Provider.RequestPointStatusSynchronous().PointStatusList;
                Assert.Equal(248, points.Count);
                Assert.Equal(PointLogicalStates.Faulted, points[2].PointLogicalState);
                Assert.Equal("Point 3", points[2].Description);
                Assert.Equal(PointLogicalStates.Bypassed, points[6].PointLogicalState);
                Assert.Equal(PointLogicalStates.Normal, points[0].PointLogicalState);
                Assert.Equal(new[] { 2 }, s.Provider.RequestFaultedPointsSynchronous(new List<int> { 1 }).Select(p => p.PointNumber));
                Assert.Empty(s.Provider.RequestFaultedPointsSynchronous(new List<int> { 2 }));
            }
        }

        [Fact]
        public void ArmsAndDisarmsAreas()
        {
            using (var s = new Session())
            {
                s.Provider.ConnectToPanelSyncronous();
                var areas = s.Provider.RequestAreaStatusSynchronous().AreaStatusList;
                Assert.Equal(32, areas.Count);
                Assert.All(areas, a => Assert.Equal(AreaArmingStates.Disarmed, a.AreaArmingState));

                s.Provider.StartQueueProcessor();
                s.Provider.ArmAreaExitDelay(new List<int> { 2 });
                Until(() => s.Provider.RequestAreaStatusSynchronous().AreaStatusList[1].AreaArmingState == AreaArmingStates.ExitDelay);
                Until(() => s.Provider.RequestAreaStatusSynchronous().AreaStatusList[1].AreaArmingState == AreaArmingStates.ArmedAway);
                Assert.Equal(AreaArmingStates.Disarmed, s.Provider.RequestAreaStatusSynchronous().AreaStatusList[0].AreaArmingState);

                s.Provider.DisarmArea(new List<int> { 2 });
                Until(() => s.Provider.RequestAreaStatusSynchronous().AreaStatusList[1].AreaArmingState == AreaArmingStates.Disarmed);
            }
        }

        [Fact]
        public void TurnsOutputsOnAndOff()
        {
            using (var s = new Session())
            {
                s.Provider.ConnectToPanelSyncronous();
                s.Provider.StartQueueProcessor();
                s.Provider.TurnOnOutputSynchronous(5);
                Until(() => s.Panel.State.Outputs[4]);
                s.Panel.State.Outputs[252] = true;
                var outputs = s.Provider.RequestOutputStatusSynchronous();
                Assert.True(outputs.OutputStatusList.Single(o => o.OutputNumber == 5).IsOn);
                Assert.Equal(127, outputs.OutputStatusList.Count(o => !o.IsOn));
                Assert.True(outputs.RelayAStatus.IsOn);
                Assert.False(outputs.RelayBStatus.IsOn);
                Assert.Contains(5, s.Provider.RequestConfiguredOutputsSynchronous());

                s.Provider.TurnOffOutputSynchronous(5);
                Until(() => !s.Panel.State.Outputs[4]);
                s.Provider.SilenceBells(new List<int> { 1 });
                Until(() => !s.Provider.RequestOutputStatusSynchronous().RelayAStatus.IsOn);
            }
        }

        [Fact]
        public void UnlocksSecuresAndLocksDoors()
        {
            using (var s = new Session())
            {
                s.Provider.ConnectToPanelSyncronous();
                s.Provider.StartQueueProcessor();
                s.Provider.UnlockDoorsSynchronous(1);
                s.Provider.SecureDoorsSynchronous(2);
                Until(() => s.Panel.State.Doors[1] == 0x10);
                var doors = s.Provider.RequestDoorStatusSynchronous().DoorStatusList;
                Assert.Equal(DoorModes.Unlocked, doors.Single(d => d.DoorNumber == 1).DoorMode);
                Assert.Equal(DoorModes.Secured, doors.Single(d => d.DoorNumber == 2).DoorMode);
                Assert.Equal(DoorModes.DoorMissing, doors.Single(d => d.DoorNumber == 3).DoorMode);
                Assert.Equal(DoorModes.Locked, doors.Single(d => d.DoorNumber == 4).DoorMode);

                s.Provider.LockDoorsSynchronous(1);
                s.Provider.UnsecureDoorsSynchronous(2);
                Until(() => s.Panel.State.Doors[0] == 0 && s.Panel.State.Doors[1] == 0);
            }
        }

        [Fact]
        public void TalksThroughTheRijndaelPackage()
        {
            using (var s = new Session(key: Key, panelKey: Key))
            {
                Assert.Equal(1, s.Provider.ConnectToPanelSyncronous().PanelFeatures.UserIndex);
                Assert.Equal(ProductIds.D9412GV3Rps, s.Provider.RequestPanelStatusSynchronous().ProductId);
            }
            using (var s = new Session(panelKey: Key))
            {
                Assert.Throws<ConnectToPanelException>(() => s.Provider.ConnectToPanelSyncronous());
            }
        }

        [Fact]
        public void RetriesALostFrameAndReportsASilentPanelAsLost()
        {
            using (var s = new Session())
            {
                s.Provider.ConnectToPanelSyncronous();
                var received = s.Panel.Received;
                s.Panel.DropNext = 1;
                Assert.NotNull(s.Provider.RequestPanelStatusSynchronous());
                Assert.Equal(received + 2, s.Panel.Received);

                var lost = new ManualResetEventSlim();
                s.Provider.ConnectionLost += message => lost.Set();
                s.Provider.StartQueueProcessor();
                s.Panel.Silent = true;
                s.Provider.RequestAreaStatus();
                Assert.True(lost.Wait(5000));
                Assert.Null(s.Provider.RequestPanelTimeSynchronous());
            }
        }
    }
}
