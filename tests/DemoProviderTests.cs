using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ixdalin.Core.Enumerations;
using RemoteControlDemo.PanelService;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Xunit;

namespace Tests
{
    public class DemoProviderTests
    {
        // As PanelServiceFactory's ServiceFactory makes it for DemoPanel (5000, 8000, 250, 500), with shorter times.
        const int DoorCycleMs = 300, ArmDelayMs = 300;

        static IPanelServiceProvider Demo()
        {
            return new ServiceProvider(ProductIds.DemoPanel, DoorCycleMs, ArmDelayMs, 5, 5);
        }

        static AreaArmingStates Area(IPanelServiceProvider p, int area)
        {
            return p.RequestAreaStatusSynchronous().AreaStatusList.Single(a => a.AreaNumber == area).AreaArmingState;
        }

        static bool WaitFor(Func<bool> condition, int ms = 3000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end) Thread.Sleep(20);
            return condition();
        }

        [Fact]
        public void ConnectsAndReadsPanelAreasPointsOutputsAndDoors()
        {
            var p = Demo();
            Assert.True(p.ConnectToPanelSyncronous().PanelFeatures.AlarmEvents);
            Assert.Equal(ProductIds.DemoPanel, p.ProtocolVersions.ProductId);
            Assert.Equal(ProductIds.DemoPanel, p.RequestPanelStatusSynchronous().ProductId);
            AreaStatusCollection arrived = null;
            p.AreaStatusArrived += a => arrived = a;
            p.RequestAreaStatus();
            Assert.Equal(new[] { "Ground Floor", "Second Floor", "Garage" }, arrived.AreaStatusList.Select(a => a.Description));
            Assert.Equal(p.ConfiguredPointDetails.Keys.OrderBy(k => k), p.RequestPointStatusSynchronous().PointStatusList.Select(s => s.PointNumber));
            Assert.Equal(new[] { "Output 1", "Output 2" }, p.RequestOutputStatusSynchronous().OutputStatusList.Select(o => o.Description));
            Assert.Equal(new[] { 1, 2, 3, 4 }, p.RequestDoorStatusSynchronous().DoorStatusList.Select(d => d.DoorNumber));
            p.Disconnect();
        }

        [Fact]
        public void ArmAwayPassesThroughExitDelayToArmed()
        {
            var p = Demo();
            p.DisarmArea(new List<int> { 3 });
            Assert.True(p.ArmAreaExitDelay(new List<int> { 3 }));
            Assert.Equal(AreaArmingStates.ExitDelay, Area(p, 3));
            Assert.True(WaitFor(() => Area(p, 3) == AreaArmingStates.ArmedAway));
        }

        [Fact]
        public void ArmingAnAreaWithAFaultedPointIsRefusedUnlessForced()
        {
            var p = Demo();
            ArmingEventStatus status = null;
            p.ArmingEventStatusArrived += s => status = s;
            p.DisarmArea(new List<int> { 1 });
            p.ArmAreaExitDelay(new List<int> { 1 });
            Assert.Equal(ActionResults.AreaFaulted, status.ActionResult);
            Assert.Equal(AreaArmingStates.Disarmed, Area(p, 1));
            p.ForceArmAreaExitDelay(new List<int> { 1 });
            Assert.Equal(AreaArmingStates.ExitDelay, Area(p, 1));
        }

        [Fact]
        public void StayArmStaysStayArmedAfterTheArmDelay()
        {
            var p = Demo();
            p.ArmAreaExitDelay(new List<int> { 3 });
            Assert.True(p.StayArm(new List<int> { 3 }));
            Thread.Sleep(ArmDelayMs + 500);
            Assert.Equal(AreaArmingStates.ArmedStay, Area(p, 3));
        }

        [Fact]
        public void DisarmCancelsAPendingArming()
        {
            var p = Demo();
            p.ArmAreaExitDelay(new List<int> { 3 });
            Assert.True(p.DisarmArea(new List<int> { 3 }));
            Thread.Sleep(ArmDelayMs + 500);
            Assert.Equal(AreaArmingStates.Disarmed, Area(p, 3));
        }

        [Fact]
        public void BypassAndUnbypassAPointAbove7()
        {
            var p = Demo();
            Func<PointLogicalStates> point50 = () => p.RequestPointStatusSynchronous().PointStatusList.Single(s => s.PointNumber == 50).PointLogicalState;
            p.BypassPoints(new List<int> { 50 });
            Assert.Equal(PointLogicalStates.UserBypassed, point50());
            p.UnBypassPoints(new List<int> { 50 });
            Assert.Equal(PointLogicalStates.Normal, point50());
        }

        [Fact]
        public void TurnsAnOutputOnAndOffAndRefusesAnUnknownOne()
        {
            var p = Demo();
            Assert.True(p.TurnOnOutputSynchronous(2));
            Assert.True(p.RequestOutputStatusSynchronous().OutputStatusList[1].IsOn);
            Assert.True(p.TurnOffOutputSynchronous(2));
            Assert.False(p.RequestOutputStatusSynchronous().OutputStatusList[1].IsOn);
            Assert.False(p.TurnOnOutputSynchronous(100));
        }

        [Fact]
        public void EachDoorActionGivesItsDoorMode()
        {
            var p = Demo();
            Func<DoorModes> door2 = () => p.RequestDoorStatusSynchronous().DoorStatusList[1].DoorMode;
            p.UnlockDoorsSynchronous(2);
            Assert.Equal(DoorModes.Unlocked, door2());
            p.LockDoorsSynchronous(2);
            Assert.Equal(DoorModes.Locked, door2());
            p.SecureDoorsSynchronous(2);
            Assert.Equal(DoorModes.Secured, door2());
            p.UnsecureDoorsSynchronous(2);
            Assert.Equal(DoorModes.Locked, door2());
            p.CycleDoorsSynchronous(2);
            Assert.True(WaitFor(() => door2() == DoorModes.Unlocked, 1000));
            p.SecureDoorsSynchronous(2);
            Assert.Equal(DoorModes.Unlocked, door2());
            Assert.True(WaitFor(() => door2() == DoorModes.Locked));
        }

        [Fact]
        public void HistoryArrivesNewestChunkFirstThenOlderAndNewer()
        {
            var p = Demo();
            int last = 0;
            var chunks = new List<HistoryEventCollection>();
            p.HistoryLastNumberArrived += n => last = n;
            p.HistoryArrived += h => chunks.Add(h);
            p.RequestPanelLastHistoryEventNumber();
            Assert.Equal(10, last);
            Assert.Equal(Enumerable.Range(1, 10), chunks.Single().HistoryEvents.Select(e => e.EventNumber));
            Assert.True(chunks[0].AllHistoryRetrieved);
            p.RequestPanelHistoryChunk(8, 3);
            Assert.Equal(new[] { 5, 6, 7 }, chunks[1].HistoryEvents.Select(e => e.EventNumber));
            Assert.False(chunks[1].AllHistoryRetrieved);
            p.RequestPanelHistory(8);
            Assert.Equal(new[] { 9, 10 }, chunks[2].HistoryEvents.Select(e => e.EventNumber));
            p.RequestPanelHistory(10);
            Assert.Equal(3, chunks.Count);
        }

        [Fact]
        public void AlarmDetailsArriveAndRepeatUntilTerminated()
        {
            var p = Demo();
            var details = new List<AlarmEventDetailCollection>();
            p.AlarmEventDetailArrived += d => { lock (details) details.Add(d); };
            Assert.Equal(1, p.RequestAlarmEventSummarySynchronous()[AlarmMemoryPriorities.Burglary]);
            p.RequestAlarmEventDetails(AlarmMemoryPriorities.Burglary, 1);
            Assert.Equal("Vault Intrusion", details.Single().AlarmEvents.Single().ItemName);
            Assert.True(WaitFor(() => { lock (details) return details.Count > 1; }));
            p.TerminateAlarmEventDetails(AlarmMemoryPriorities.Burglary);
            Thread.Sleep(100);
            int count;
            lock (details) count = details.Count;
            Thread.Sleep(1300);
            lock (details) Assert.Equal(count, details.Count);
        }
    }
}
