using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrivaTia.Model.AutoMapping;
using BrivaTia.Model.CertificateRepository;
using BrivaTia.Model.Enumerations;
using BrivaTia.Model.Models;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.Certificates;
using ServiceModel.Enumerations;
using ServiceModel.Model;
using ServiceStack;
using Xunit;

namespace Tests
{
    public class SessionTests
    {
        // As PanelServiceFactory's ConnectService builds it for the demo panel, with short demo latencies.
        static Session Make(RemoteControlDemo.PanelService.ServiceProvider provider, TimeSpan idle)
        {
            return new Session(ProductIds.DemoPanel, provider, "111111", new List<int> { 1 }, idle,
                new Dealer { Name = "Demo Dealer", PhoneNumber = "555" }, 0, new DemoCertificateRepository(), 1, true, true)
            { LoginStartTime = DateTime.Now };
        }

        static RemoteControlDemo.PanelService.ServiceProvider Demo()
        {
            return new RemoteControlDemo.PanelService.ServiceProvider(ProductIds.DemoPanel, 300, 300, 5, 5);
        }

        static bool WaitFor(Func<bool> condition, int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end) Thread.Sleep(20);
            return condition();
        }

        [Fact]
        public void ConnectsFillsSummaryAndSeesAnAreaArmedThroughProvider()
        {
            var provider = Demo();
            provider.DisarmArea(new List<int> { 3 });
            var session = Make(provider, TimeSpan.FromMinutes(10));
            var steps = new List<string>();
            session.Authenticating += () => steps.Add("auth");
            session.RetrievingPanelData += () => steps.Add("data");
            session.RetrievingUserRights += () => steps.Add("rights");
            session.Connected += time => steps.Add("connected");
            SystemSummary changed = null;
            session.ArmingStateChanged += s => changed = s;

            Assert.True(session.Connect());
            Assert.Equal(new[] { "auth", "data", "rights", "connected" }, steps);
            var summary = session.SecuritySummary;
            Assert.Equal(new[] { 1, 2, 3 }, summary.AreaStatusList.Select(a => a.AreaNumber));
            Assert.Equal(SystemArmStates.PartiallyArmed, summary.SystemArmState);
            Assert.Equal(ReadyStates.PartArmedFaults, summary.ReadyState);
            Assert.Equal(2, summary.FaultCount);
            Assert.Equal(new[] { 3 }, session.PossiblyArmableAreas);
            Assert.Equal(new[] { 1, 2 }, session.PossiblyDisarmableAreas);
            Assert.Contains("Dealer phone   555", session.systemInfoSummary);
            var features = session.Features.ToJson().FromJson<SessionFeatures>();
            Assert.True(features.PanelFeatures.IsolateZones && features.RscFeatures.SupportsStay2Arming);

            session.Provider.ArmAreaExitDelay(session.PossiblyArmableAreas);
            Assert.True(WaitFor(() => changed != null, 8000));
            Assert.Contains(changed.AreaStatusList.Single(a => a.AreaNumber == 3).AreaArmingState, new[] { AreaArmingStates.ExitDelay, AreaArmingStates.ArmedAway });
            Assert.Empty(session.PossiblyArmableAreas);
            session.Disconnect();
        }

        [Fact]
        public void ZoneFilterNarrowsThePointList()
        {
            var session = Make(Demo(), TimeSpan.FromMinutes(10));
            Assert.True(session.Connect());
            PointStatusCollection raised = null;
            session.PointStatusChanged += points => raised = points;
            var all = session.PointStatusCollection.PointStatusList.Count;

            session.ZoneFilter = ZoneFilters.Normal;
            Assert.Equal(all - 4, raised.PointStatusList.Count);
            Assert.All(raised.PointStatusList, p => Assert.Equal(PointLogicalStates.Normal, p.PointLogicalState));
            session.ZoneFilter = ZoneFilters.Abnormal;
            Assert.Equal(new[] { 4, 5, 6, 7 }, session.PointStatusCollection.PointStatusList.Select(p => p.PointNumber));
            Assert.All(raised.PointStatusList, p => Assert.NotEqual(PointLogicalStates.Normal, p.PointLogicalState));
            session.Disconnect();
        }

        [Fact]
        public void EndsAfterItsIdleTimeButNotWhileExtended()
        {
            var session = Make(Demo(), TimeSpan.FromMilliseconds(400));
            string lost = null;
            session.ConnectionLost += reason => lost = reason;
            Assert.True(session.Connect());
            for (var i = 0; i < 10; i++)
            {
                Thread.Sleep(100);
                session.ExtendSessionTime();
            }
            Assert.Null(lost);
            Assert.True(WaitFor(() => lost != null, 2000));
            Assert.Equal("Session timed out", lost);
            session.ExtendSessionTime();
        }

        [Fact]
        public void SqliteSessionLogKeepsMessagesAndBroadcastsNewOnes()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
            var log = new SqliteSessionLogService(path);
            List<LogMessage> broadcast = null;
            log.NewLogMessages += messages => broadcast = messages;
            log.Add(new LogMessage { Timestamp = DateTime.Now, Description = "login", Data = new byte[] { 1, 2 }, LogMessageType = LogMessageTypes.SswToDlx });
            Assert.True(WaitFor(() => broadcast != null, 3000));
            Assert.Equal("login", broadcast.Single().Description);
            Assert.Equal(new byte[] { 1, 2 }, log.GetLogMessages().Single().Data);
            log.Clear();
            Assert.Empty(log.GetLogMessages());
        }

        [Fact]
        public void UidsAreFormattedInGroupsOfFour()
        {
            Assert.Equal("1234-5678-9ABC-DEFG-HIJK-3F", "123456789abcdefghijk3f".ToFormattedUid());
            Assert.Equal("", ByHandMapper.ToFormattedUid(""));
        }
    }
}
