using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Migration;
using BrivaTia.Model.CertificateRepository;
using BrivaTia.Model.Models;
using CloudRelay;
using Ixdalin.Core.Enumerations;
using Mode2Panel;
using PanelServiceFactory;
using RpsPanel;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ConnectService as its callers use it: the app's form with an account's Device, and the
    /// certificate form with a ConnectInfoV2 record, against the stand-ins.
    /// </summary>
    [Collection("AccountManagerFactory")]
    public class ConnectTests
    {
        private sealed class Log : ISessionLog
        {
            public int Cleared;
            public void LogSend(IEnumerable<byte> unencodedCommand, string description) { }
            public void LogReply(IEnumerable<byte> decodedReply, string description) { }
            public void Clear() { Cleared++; }
            public bool ShowDescriptions { get; set; }
            public bool ShowDecodedMessages { get; set; }
        }

        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetEnv(string name, string value, int overwrite);

        /// <summary>
        /// A logged-in account on the account stand-in with one panel, and the stand-in Mode2 panel
        /// that holds the device's Mode2 password.
        /// </summary>
        private sealed class Account : IDisposable
        {
            public readonly AccountServer.Server Server = new AccountServer.Server();
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "connect-" + Guid.NewGuid().ToString("N"));
            public readonly PanelState State = PanelState.Sample();
            public readonly Device Device;

            public Account()
            {
                AccountManagerFactory.AccountServerUri = Server.AccountUri;
                AccountManagerFactory.PushServerUri = Server.PushUri;
                AccountManagerFactory.DataFolder = Folder;
                Migrator.Migrate();
                Server.AddUser("connect@example.com", "Passw0rd1");
                var manager = AccountManagerFactory.Make("connect@example.com");
                manager.LoginAsync(new LoginRequest("connect@example.com", "Passw0rd1", false)).Wait();
                manager.RegisterMobileDeviceThread(new RegisterMobileDeviceRequest
                {
                    Registrar = PushNotificationRegistrar.Google, ApplicationIdentifier = "app", MobileDeviceIdentifier = "phone1",
                    Language = "en", RegistrarDeviceToken = "fcm-token"
                });
                for (var i = 0; i < 100 && !Server.Read(s => s.PushClients.ContainsKey("phone1")); i++) Thread.Sleep(50);
                var dsn = "CONNECTPANEL" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
                byte crc = 0;
                for (var i = 0; i < 20; i++) crc ^= (byte)(dsn[i] + i + 0xA0);
                manager.AddDeviceAsync(new AddDeviceRequest(new Device { UId = dsn + crc.ToString("X2"), Name = "Home" })).Wait();
                Device = manager.RetrieveDeviceByUId(dsn + crc.ToString("X2"));
                State.ConnectionPasscode = Device.Mode2Password;
            }

            public ConnectInfoV2 Record(ProductIds panelType, int port)
            {
                State.ProductId = (byte)panelType;
                var record = ConnectTests.Record(panelType, port);
                record.PanelId = Device.UId;
                record.NetworkInfo.ConnectionPasscode = Device.Mode2Password;
                record.NetworkInfo.Mode2ConnectionUser = Mode2ConnectionUsers.UserBased;
                return record;
            }

            public void Dispose()
            {
                Server.Dispose();
                try { Directory.Delete(Folder, true); } catch (IOException) { }
            }
        }

        private static ConnectInfoV2 Record(ProductIds panelType, int port)
        {
            return new ConnectInfoV2
            {
                Id = 1, PanelName = "Test", PanelType = panelType, StartDate = DateTime.Now.AddDays(-1), ExpirationDate = DateTime.Now.AddDays(100),
                NetworkInfo = new NetworkInfo { Allowed = true, PanelIpAddress = "127.0.0.1", PanelPort = port, TimeoutSeconds = 1, ConnectionPasscode = "123456" },
                PanelUsers = new List<BrivaTia.Model.CertificateRepository.User> { new BrivaTia.Model.CertificateRepository.User { UserIndex = 1, UserName = "one" } }
            };
        }

        private static ConnectService CertificateService(ConnectInfoV2 record)
        {
            return new ConnectService(new LocalCertificateRepository(new List<ConnectInfoV2> { record }), false);
        }

        [Fact]
        public void DemoAccountDeviceGivesASessionOnTheDemoPanel()
        {
            var device = AccountManagerFactory.Make("demo").GetUserDevices()[0];
            var service = new ConnectService();
            Assert.Equal(ConnectionValidationResponses.Valid, service.ValidateConnectionValues(device, "1234"));
            var log = new Log();
            var session = service.ConnectToPanel(device, "1234", PushNotificationRegistrar.Google, "app", "phone", log, TimeSpan.FromMinutes(1));
            try
            {
                Assert.Equal(1, log.Cleared);
                Assert.IsType<RemoteControlDemo.PanelService.ServiceProvider>(session.Provider);
                Assert.True(session.Connect());
                Assert.NotEmpty(session.SecuritySummary.AreaStatusList);
            }
            finally
            {
                session.Disconnect();
            }
        }

        [Fact]
        public void RealAccountDeviceGivesASessionOnTheMode2PanelOverPeerToPeer()
        {
            using (var account = new Account())
            using (var panel = new PanelServer(account.State))
            {
                SetEnv("P2P_STANDIN_PANELS", account.Device.UId + "=127.0.0.1:" + panel.Port, 1);
                var service = new ConnectService();
                var paths = new List<ConnectPaths>();
                service.EstablishingConnection += paths.Add;
                var session = service.ConnectToPanel(account.Device, "2580", PushNotificationRegistrar.Google, "app", "phone1", new Log(), TimeSpan.FromMinutes(1));
                try
                {
                    Assert.Equal(new[] { ConnectPaths.PeerToPeer }, paths);
                    Assert.IsType<Mode2Protocol.PanelService.ServiceProvider>(session.Provider);
                    Assert.True(session.Connect());
                    Assert.Equal(1, account.State.KeyExchanges);
                    Assert.Equal(1, account.State.Logins);
                    Assert.Equal(2, session.SecuritySummary.AreaStatusList.Count);
                }
                finally
                {
                    session.Disconnect();
                }
            }
        }

        [Fact]
        public void WrongPasscodeFailsAsBadLogon()
        {
            using (var account = new Account())
            using (var panel = new PanelServer(account.State))
            {
                SetEnv("P2P_STANDIN_PANELS", account.Device.UId + "=127.0.0.1:" + panel.Port, 1);
                var session = new ConnectService().ConnectToPanel(account.Device, "9999", PushNotificationRegistrar.Google, "app", "phone1", new Log(), TimeSpan.FromMinutes(1));
                var reason = ConnectToPanelFailedReasons.None;
                session.ConnectionFailed += (r, status) => reason = r;
                Assert.False(session.Connect());
                Assert.Equal(ConnectToPanelFailedReasons.BadLogon, reason);
                Assert.Equal(0, account.State.Logins);
            }
        }

        [Fact]
        public void UnmappedDeviceFailsAsUnableToConnect()
        {
            var device = new Device { UId = "NOTMAPPEDPANEL000000" + "00", Mode2Password = "123456", ProductId = ProductIds.B9512G };
            var failure = Assert.Throws<ConnectToPanelException>(() => new ConnectService().ConnectToPanel(device, "1234",
                PushNotificationRegistrar.Google, "app", "phone1", new Log(), TimeSpan.FromMinutes(1)));
            Assert.Equal(ConnectToPanelFailedReasons.UnableToConnectToPanel, failure.Reason);
        }

        [Fact]
        public void ValidationNamesAMissingDeviceAndAShortPasscode()
        {
            var service = new ConnectService();
            var device = new Device { UId = "ABCDEFGHIJKLMNOPQRST00", ProductId = ProductIds.B9512G };
            Assert.Equal(ConnectionValidationResponses.DeviceNotAssigned, service.ValidateConnectionValues((Device)null, "1234"));
            Assert.Equal(ConnectionValidationResponses.PasscodeInvalid, service.ValidateConnectionValues(device, "12"));
            Assert.Equal(ConnectionValidationResponses.PasscodeInvalid, service.ValidateConnectionValues(device, "1234567"));
            Assert.Equal(ConnectionValidationResponses.Valid, service.ValidateConnectionValues(device, "123"));
        }

        [Fact]
        public void RpsRecordConnectsOverNetwork()
        {
            using (var panel = new RpsPanelServer("123456"))
            {
                var record = Record(ProductIds.D9412GV3Rps, panel.Port);
                var service = CertificateService(record);
                var paths = new List<ConnectPaths>();
                service.EstablishingConnection += paths.Add;
                var session = service.ConnectToPanel(record, "1234", new Log(), null);
                try
                {
                    Assert.Equal(new[] { ConnectPaths.Network }, paths);
                    Assert.IsType<RpsProtocol.PanelService.ServiceProvider>(session.Provider);
                    Assert.True(session.Connect());
                    Assert.Equal(32, session.Features.PanelTypeFeatures.NumberOfAreas);
                }
                finally
                {
                    session.Disconnect();
                }
            }
        }

        [Theory]
        [InlineData(ProductIds.B9512G)]
        [InlineData(ProductIds.D9412GV4)]
        public void Mode2RecordConnectsOverNetwork(ProductIds panelType)
        {
            using (var account = new Account())
            using (var tls = new TlsListener(account.State))
            using (var udp = new UdpDhListener(account.State))
            {
                var record = account.Record(panelType, panelType == ProductIds.D9412GV4 ? udp.Port : tls.Port);
                var session = CertificateService(record).ConnectToPanel(record, "2580", new Log(), null);
                try
                {
                    Assert.IsType<Mode2Protocol.PanelService.ServiceProvider>(session.Provider);
                    var why = "";
                    session.ConnectionFailed += (r, c) => why = r + " " + c;
                    Assert.True(session.Connect(), why);
                    Assert.Equal(panelType == ProductIds.D9412GV4 ? 1 : 0, account.State.KeyExchanges);
                    Assert.Equal(1, account.State.Logins);
                }
                finally
                {
                    session.Disconnect();
                }
            }
        }

        [Fact]
        public void FailingCloudPathFallsBackToNetwork()
        {
            using (var account = new Account())
            using (var tls = new TlsListener(account.State))
            using (var cloud = new CloudService())
            {
                var record = account.Record(ProductIds.B9512G, tls.Port);
                record.CloudInfo = new CloudInfo { Allowed = true, PanelCloudId = "home", PanelCloudToken = "t", OverrideUri = cloud.BaseUri };
                cloud.Panels["home"] = new CloudPanel { Token = "t", Host = "127.0.0.1", Port = tls.Port, Online = false };
                var service = CertificateService(record);
                var paths = new List<ConnectPaths>();
                service.EstablishingConnection += paths.Add;
                var session = service.ConnectToPanel(record, "2580", new Log(), cloud.AuthorityBytes);
                try
                {
                    Assert.Equal(new[] { ConnectPaths.Cloud, ConnectPaths.Network }, paths);
                    Assert.True(session.Connect());
                }
                finally
                {
                    session.Disconnect();
                }
            }
        }

        [Fact]
        public void NoPathConnectingFailsWithTheCloudsHttpStatus()
        {
            using (var cloud = new CloudService())
            {
                var record = Record(ProductIds.B9512G, 1);
                record.CloudInfo = new CloudInfo { Allowed = true, PanelCloudId = "unknown", PanelCloudToken = "t", OverrideUri = cloud.BaseUri };
                var paths = new List<ConnectPaths>();
                var service = CertificateService(record);
                service.EstablishingConnection += paths.Add;
                var failure = Assert.Throws<ConnectToPanelException>(() => service.ConnectToPanel(record, "1234", new Log(), cloud.AuthorityBytes));
                Assert.Equal(new[] { ConnectPaths.Cloud, ConnectPaths.Network }, paths);
                Assert.Equal(ConnectToPanelFailedReasons.None, failure.Reason);
                Assert.Equal(404, failure.HttpStatusCode);
            }
        }
    }
}
