using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Migration;
using BrivaTia.Model.CertificateRepository;
using CloudRelay;
using ConnectionProvider;
using Ixdalin.Core.Enumerations;
using Mode2Panel;
using Mode2Protocol.PanelService;
using PanelServiceFactory;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using WylessRelay;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Mode2ProtocolPanelService's provider over each transport of ConnectionProvider as ServiceFactory.GetConnectionProvider builds it
    /// from a certificate record, against the stand-in panel's TLS and UDP ports and the Wyless and
    /// cloud relays; the provider is joined to the account's Device as the app joins it.
    /// </summary>
    [Collection("AccountManagerFactory")]
    public class TransportTests : IDisposable
    {
        private const string Email = "transport@example.com", Password = "Passw0rd1", Owner = "2580";
        private readonly AccountServer.Server _account = new AccountServer.Server();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "transport-" + Guid.NewGuid().ToString("N"));
        private readonly PanelState _state = PanelState.Sample();
        private readonly TlsListener _tls;
        private readonly UdpDhListener _udp;
        private readonly Device _device;
        private readonly List<IConnection> _open = new List<IConnection>();

        private sealed class Log : ISessionLog
        {
            public void LogSend(IEnumerable<byte> unencodedCommand, string description) { }
            public void LogReply(IEnumerable<byte> decodedReply, string description) { }
            public void Clear() { }
            public bool ShowDescriptions { get; set; }
            public bool ShowDecodedMessages { get; set; }
        }

        public TransportTests()
        {
            AccountManagerFactory.AccountServerUri = _account.AccountUri;
            AccountManagerFactory.PushServerUri = _account.PushUri;
            AccountManagerFactory.DataFolder = _folder;
            Migrator.Migrate();
            _account.AddUser(Email, Password);
            var manager = AccountManagerFactory.Make(Email);
            manager.LoginAsync(new LoginRequest(Email, Password, false)).Wait();
            manager.RegisterMobileDeviceThread(new RegisterMobileDeviceRequest
            {
                Registrar = PushNotificationRegistrar.Google, ApplicationIdentifier = "app", MobileDeviceIdentifier = "phone1",
                Language = "en", RegistrarDeviceToken = "fcm-token"
            });
            for (var i = 0; i < 100 && !_account.Read(s => s.PushClients.ContainsKey("phone1")); i++) Thread.Sleep(50);
            var dsn = "TRANSPORTPANEL" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
            byte crc = 0;
            for (var i = 0; i < 20; i++) crc ^= (byte)(dsn[i] + i + 0xA0);
            manager.AddDeviceAsync(new AddDeviceRequest(new Device { UId = dsn + crc.ToString("X2"), Name = "Shop" })).Wait();
            _device = manager.RetrieveDeviceByUId(dsn + crc.ToString("X2"));
            _state.ConnectionPasscode = _device.Mode2Password;
            _tls = new TlsListener(_state);
            _udp = new UdpDhListener(_state);
        }

        public void Dispose()
        {
            _open.ForEach(o => o.Terminate());
            _tls.Dispose();
            _udp.Dispose();
            _account.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        private ConnectInfoV2 Record(ProductIds panelType)
        {
            _state.ProductId = (byte)panelType;
            var passcode = _device.Mode2Password;
            return new ConnectInfoV2
            {
                PanelType = panelType,
                NetworkInfo = new NetworkInfo { Allowed = true, PanelIpAddress = "127.0.0.1", ConnectionPasscode = passcode, TimeoutSeconds = 3,
                    PanelPort = panelType == ProductIds.D9412GV4 ? _udp.Port : _tls.Port },
                WylessInfo = new WylessInfo { Allowed = true, PanelIpAddress = "127.0.0.1", PanelPort = _tls.Port, ConnectionPasscode = passcode },
                CloudInfo = new CloudInfo { Allowed = true, PanelCloudId = "shop-panel", PanelCloudToken = "cloud-token", ConnectionPasscode = passcode }
            };
        }

        private IConnection Connect(ConnectPaths path, ConnectInfoV2 record, byte[] authority = null)
        {
            var info = path == ConnectPaths.Network ? record.NetworkInfo : path == ConnectPaths.Wyless ? (ConnectionTypeInfoBase)record.WylessInfo : record.CloudInfo;
            var connection = ServiceFactory.GetConnectionProvider(path, record, ServiceFactory.GetEncryptionService(record.PanelType, info), authority, false);
            _open.Add(connection);
            Assert.True(connection.IsConnected);
            return connection;
        }

        /// <summary>Connect, log in with the owner's passcode, read the configuration, then the area status.</summary>
        private void LogInAndReadAreaStatus(IConnection connection)
        {
            var provider = new ServiceProvider(connection, _device, new Log(), Mode2ConnectionUsers.UserBased, new AlarmRewriter(),
                Owner, _device.Mode2Password, PushNotificationRegistrar.Google, "app", "phone1");
            try
            {
                Assert.Equal(1, provider.ConnectToPanelSyncronous().PanelFeatures.UserIndex);
                provider.StartQueueProcessor();
                provider.RequestBatchRightsAndConfiguration();
                lock (_state) _state.Areas[2].State = (byte)AreaArmingStates.StayOneArmed;
                var areas = provider.RequestAreaStatusSynchronous().AreaStatusList;
                Assert.Equal(new[] { AreaArmingStates.Disarmed, AreaArmingStates.StayOneArmed }, areas.Select(a => a.AreaArmingState));
                Assert.Equal(1, _state.Logins);
            }
            finally
            {
                provider.Disconnect();
                provider.Dispose();
            }
        }

        [Fact]
        public void TlsLinkLogsInAndReadsAreaStatus()
        {
            var connection = Connect(ConnectPaths.Network, Record(ProductIds.B9512G));
            Assert.IsType<TcpSslConnection>(connection);
            LogInAndReadAreaStatus(connection);
            Assert.Equal(0, _state.KeyExchanges);
        }

        [Fact]
        public void UdpDiffieHellmanLinkLogsInAndReadsAreaStatus()
        {
            var connection = Connect(ConnectPaths.Network, Record(ProductIds.D9412GV4));
            Assert.IsType<UdpDiffieHellmanConnection>(connection);
            LogInAndReadAreaStatus(connection);
            Assert.Equal(1, _state.KeyExchanges);
        }

        [Fact]
        public void WylessRelayLogsInAndReadsAreaStatus()
        {
            using (var wyless = new WylessService())
            {
                WylessTcpTlsProxy.DefaultProxyAddress = wyless.Url;
                var connection = Connect(ConnectPaths.Wyless, Record(ProductIds.B9512G));
                Assert.IsType<WylessTcpTlsProxy>(connection);
                LogInAndReadAreaStatus(connection);
            }
        }

        [Fact]
        public void CloudRelayLogsInAndReadsAreaStatus()
        {
            using (var cloud = new CloudService())
            {
                cloud.Panels["shop-panel"] = new CloudPanel { Token = "cloud-token", Host = "127.0.0.1", Port = _tls.Port };
                CbsConnection.ServiceUri = cloud.BaseUri;
                var connection = Connect(ConnectPaths.Cloud, Record(ProductIds.B9512G), cloud.AuthorityBytes);
                Assert.IsType<CbsConnection>(connection);
                LogInAndReadAreaStatus(connection);
            }
        }

        [Fact]
        public void RelayCertificateNotSignedByTheGivenAuthorityIsRefused()
        {
            using (var cloud = new CloudService())
            using (var key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            using (var other = new CertificateRequest("CN=Other authority", key, HashAlgorithmName.SHA256)
                       .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1)))
            {
                cloud.Panels["shop-panel"] = new CloudPanel { Token = "cloud-token", Host = "127.0.0.1", Port = _tls.Port };
                var record = Record(ProductIds.B9512G);
                record.CloudInfo.OverrideUri = cloud.BaseUri;
                var refused = Assert.Throws<ConnectToPanelException>(() =>
                    Connect(ConnectPaths.Cloud, record, other.Export(X509ContentType.Cert)));
                Assert.Equal(ConnectToPanelFailedReasons.UnableToConnectToPanel, refused.Reason);
                Assert.Empty(_state.Commands);
            }
        }

        [Theory]
        [InlineData(ConnectPaths.Network, ProductIds.B9512G)]
        [InlineData(ConnectPaths.Network, ProductIds.D9412GV4)]
        [InlineData(ConnectPaths.Wyless, ProductIds.B9512G)]
        public void PanelThatDoesNotAnswerTimesOut(ConnectPaths path, ProductIds panelType)
        {
            using (var wyless = new WylessService { DeviceTimeoutMilliseconds = 1000 })
            {
                WylessTcpTlsProxy.DefaultProxyAddress = wyless.Url;
                var connection = (IOneStepConnection)Connect(path, Record(panelType));
                _tls.Silent = _udp.Silent = true;
                connection.TimeoutMilliseconds = 500;
                var watch = Stopwatch.StartNew();
                Assert.Throws<ConnectionTimeoutException>(() => connection.ClearSendAndReceive(new byte[] { 0x01, 0x02, 0x01, 0x03 }));
                Assert.InRange(watch.ElapsedMilliseconds, 400, 2000);
            }
        }
    }
}
