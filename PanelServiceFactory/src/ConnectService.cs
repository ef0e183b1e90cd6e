/*
 * Validates connection choices and opens a panel session, either for an app device (the demo panel
 * or a peer-to-peer link) or for a certificate's connect info. The connect info is tried over
 * cloud, then network, then Wyless, among the allowed paths, until one yields a service provider.
 * Each path goes through CreateServiceProvider, which asks ServiceFactory for an encryption
 * service, then a connection, then a protocol provider. It then loads area, door, output and point
 * names from the certificate repository into that provider. Subscribers to EstablishingConnection
 * hear each path just before it is tried, and a successful connect wraps the provider in a Session
 * stamped with the time the attempt began.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccountManagement;
using AccountManagement.Enumeratioins;
using ConnectionProvider;
using EncryptionService;
using RDTLibraryBroker;
using RPSM;
using BrivaTia.Model.AutoMapping;
using BrivaTia.Model.CertificateRepository;
using BrivaTia.Model.Models;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.Certificates;
using Mode2Protocol.PanelService;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using log4net;
using System.Reflection;
using ServiceModel.Exceptions;
using ServiceModel;
using Ssi.Utility.ExtensionMethods;
using Session = BrivaTia.Model.Models.Session;

namespace PanelServiceFactory
{
    /// <summary>
    /// Results of the two ValidateConnectionValues overloads; Valid means every check passed, and
    /// any other value names the first check that failed.
    /// </summary>
    public enum ConnectionValidationResponses
    {
        Valid,
        NoCertificateChosen,
        NameResolutionFailed,
        PasscodeMissing,
        CertificateInactive,
        PanelTypeNotSupported,
        DeviceNotAssigned,
        PasscodeInvalid
    }

    public class ConnectService
    {
        /// <summary>
        /// Source of certificate status and of the names loaded into each provider; it is also
        /// handed to the Session built by the certificate overload of ConnectToPanel.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;
        /// <summary>
        /// Passed unchanged to ServiceFactory.GetConnectionProvider, which hands it to the TLS
        /// connection used on the network path for Mode2 panel types.
        /// </summary>
        private readonly bool _platformHasFragmentationBug;
        /// <summary>
        /// Each Info call below is guarded by IsInfoEnabled, so message formatting such as Fmt is
        /// skipped when Info logging is off.
        /// </summary>
        ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Raised with the path about to be tried: once per attempted path in the certificate
        /// overload of ConnectToPanel, and with PeerToPeer only for non-demo devices in the device
        /// overload.
        /// </summary>
        public event Action<ConnectPaths> EstablishingConnection;

        // The peer-to-peer link's timeout.
        private const int PeerToPeerTimeoutMilliseconds = 20000;

        /// <summary>
        /// Leaves the certificate repository unset and the fragmentation flag false; the
        /// certificate overloads and CreateServiceProvider read the repository, so they need the
        /// two-argument constructor.
        /// </summary>
        public ConnectService() : this(null, false)
        {
        }

        public ConnectService(ICertificateRepository certificateRepository, bool platformHasFragmentationBug)
        {
            _certificateRepository = certificateRepository;
            _platformHasFragmentationBug = platformHasFragmentationBug;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins, so a revoked certificate with an
        /// empty passcode reports CertificateInactive, not PasscodeMissing.
        /// </summary>
        public ConnectionValidationResponses ValidateConnectionValues(ConnectInfoV2 chosenConnectInfo, string passcode)
        {
            if (chosenConnectInfo == null)
            {
                return ConnectionValidationResponses.NoCertificateChosen;
            }
            // The certificate is looked up by the connect info's Id; only Restricted and Revoked
            // statuses count as inactive, and every other status passes this check.
            var cert = _certificateRepository.Retrieve(chosenConnectInfo.Id);
            if (cert.Status == CertificateStatus.Restricted || cert.Status == CertificateStatus.Revoked)
            {
                return ConnectionValidationResponses.CertificateInactive;
            }
            if (!BrivaTia.Model.Models.Validation.IsSupportedPanelType(cert.PanelType))
            {
                return ConnectionValidationResponses.PanelTypeNotSupported;
            }
            // Any non-empty passcode passes here, whitespace included; the device overload applies
            // stricter length rules.
            if (string.IsNullOrEmpty(passcode))
            {
                return ConnectionValidationResponses.PasscodeMissing;
            }
            return ConnectionValidationResponses.Valid;
        }

        /// <summary>
        /// The app's check before it connects: a chosen device, and a passcode of 3 to 6
        /// characters as the passcode field takes it.
        /// </summary>
        public ConnectionValidationResponses ValidateConnectionValues(Device chosenDevice, string passcode)
        {
            if (chosenDevice == null)
            {
                return ConnectionValidationResponses.DeviceNotAssigned;
            }
            // Whitespace-only input is rejected before the length test; for example "12" and
            // "1234567" give PasscodeInvalid, while "1234" is Valid.
            if (string.IsNullOrWhiteSpace(passcode) || passcode.Length < 3 || passcode.Length > 6)
            {
                return ConnectionValidationResponses.PasscodeInvalid;
            }
            return ConnectionValidationResponses.Valid;
        }

        /// <summary>
        /// The app's connect: the demo account's panel is the in-memory demo panel; any other
        /// device is reached by its UId over the peer-to-peer link, encrypted with Diffie-Hellman
        /// over its Mode2 password, and logs in as a Mode2 user with the passcode. The session
        /// logs in when it connects.
        /// </summary>
        public Session ConnectToPanel(Device device, string passcode, PushNotificationRegistrar registrar, string applicationId,
            string deviceId, ISessionLog sessionLog, TimeSpan idleTimeout)
        {
            // Taken before any connecting, so LoginStartTime covers the whole attempt, including
            // the peer-to-peer setup.
            var start = DateTime.Now;
            // The session log is emptied at the start of every attempt, so it holds only this
            // connect's entries.
            sessionLog.Clear();
            // A device counts as demo when the demo account manager finds its UId; no
            // EstablishingConnection event is raised on that path.
            var isDemo = AccountManagerFactory.Make("demo").RetrieveDeviceByUId(device.UId) != null;
            IPanelServiceProvider serviceProvider;
            if (isDemo)
            {
                var demoConnection = new DemoConnection(ServiceFactory.GetEncryptionService(ProductIds.DemoPanel, null, null));
                // The demo provider does not read connect info, so null is passed for it and for
                // the user index list.
                serviceProvider = ServiceFactory.GetServiceProvider(ProductIds.DemoPanel, null, demoConnection, sessionLog, passcode, null);
            }
            else
            {
                if (EstablishingConnection != null) { EstablishingConnection(ConnectPaths.PeerToPeer); }
                if (Logger.IsInfoEnabled) Logger.Info("Attempting peer-to-peer connection to {0}".Fmt(device.UId));
                var connection = new RdtConnection(device.UId, PeerToPeerTimeoutMilliseconds,
                    new DiffieHellmanEncryptionService(new IxdalinDH(device.Mode2Password)));
                // A link that did not come up throws with Reason UnableToConnectToPanel, so
                // callers can tell it apart by the exception's Reason.
                if (connection.IsConnected == false)
                {
                    throw new ConnectToPanelException("Connection failed") { Reason = ConnectToPanelFailedReasons.UnableToConnectToPanel };
                }
                // The Mode2 provider connects as a user-based Mode2 user, using the device's Mode2
                // password as its connection passcode and passing the push registration details
                // through.
                serviceProvider = new Mode2Protocol.PanelService.ServiceProvider(connection, device, sessionLog, Mode2ConnectionUsers.UserBased,
                    new AlarmRewriter(), passcode, device.Mode2Password, registrar, applicationId, deviceId);
            }
            // The product is DemoPanel for demo devices, so the product and the demo flag agree;
            // the idle timeout is the caller's, and the remaining arguments are left empty, zero,
            // null or false.
            return new Session(isDemo ? ProductIds.DemoPanel : device.ProductId, serviceProvider, passcode, new List<int>(), idleTimeout,
                null, 0, null, 0, false, isDemo) { LoginStartTime = start };
        }

        /// <summary>
        /// Tries the allowed paths in order cloud, network, Wyless, moving on only while no
        /// provider exists; each path's failure is logged and swallowed, and the method throws only
        /// once no path produced a provider.
        /// </summary>
        public Session ConnectToPanel(ConnectInfoV2 chosenConnectInfo, string passcode, ISessionLog sessionLog, byte[] certificateAuthority)
        {
            var start = DateTime.Now;

            sessionLog.Clear();

            IPanelServiceProvider serviceProvider = null;
            // exceptionReason and returnedHttpStatusCode are filled only by a cloud
            // ConnectToPanelException, and they are what the final exception reports.
            var exceptionReason = ConnectToPanelFailedReasons.None;
            var returnedHttpStatusCode = 0;
            var singleUser = true;

            // Passed to every provider attempt; the Session below builds its own list of the same
            // indexes.
            var userIndexes = chosenConnectInfo.PanelUsers.Select(u => u.UserIndex).ToList();

            if (chosenConnectInfo.CloudInfo.Allowed)
            {
                if (EstablishingConnection != null) { EstablishingConnection(ConnectPaths.Cloud); }
                if (Logger.IsInfoEnabled) Logger.Info("Attempting Cloud connection");
                try
                {
                    // Cloud setup runs inside the try, so a failure here also falls through to the
                    // network path.
                    ConnectionInit.Init(certificateAuthority, chosenConnectInfo.CloudInfo.PanelCloudToken, chosenConnectInfo.CloudInfo.OverrideUri);
                    serviceProvider = this.CreateServiceProvider(ConnectPaths.Cloud, chosenConnectInfo, sessionLog,
                        certificateAuthority, passcode, userIndexes);
                    singleUser = chosenConnectInfo.CloudInfo.Mode2ConnectionUser == Mode2ConnectionUsers.Global;
                }
                catch (ConnectToPanelException ex)
                {
                    // Only cloud failures of this type keep their reason and HTTP status; other
                    // exception types are just logged.
                    exceptionReason = ex.Reason;
                    returnedHttpStatusCode = ex.HttpStatusCode;
                }
                catch (Exception ex)
                {
                    if (Logger.IsInfoEnabled) Logger.Info("Cloud connection failed", ex);
                }
            }

            if (serviceProvider == null && chosenConnectInfo.NetworkInfo.Allowed)
            {
                // Clears the cloud reason once another path is tried; for example, cloud failing
                // with a reason and network then failing ends in reason None, whereas cloud
                // failing with network and Wyless both disallowed keeps the cloud reason.
                exceptionReason = ConnectToPanelFailedReasons.None;
                if (EstablishingConnection != null) { EstablishingConnection(ConnectPaths.Network); }
                if (Logger.IsInfoEnabled) Logger.Info("Attempting Network connection");
                try
                {
                    serviceProvider = this.CreateServiceProvider(ConnectPaths.Network, chosenConnectInfo, sessionLog, 
                        certificateAuthority, passcode, userIndexes);
                    singleUser = chosenConnectInfo.NetworkInfo.Mode2ConnectionUser == Mode2ConnectionUsers.Global;
                }
                catch (Exception ex)
                {
                    if (Logger.IsInfoEnabled) Logger.Info("Network connection failed", ex);
                }
            }

            if (serviceProvider == null && chosenConnectInfo.WylessInfo.Allowed)
            {
                exceptionReason = ConnectToPanelFailedReasons.None;
                if (EstablishingConnection != null) { EstablishingConnection(ConnectPaths.Wyless); }
                if (Logger.IsInfoEnabled) Logger.Info("Attempting Wyless connection");
                try
                {
                    serviceProvider = this.CreateServiceProvider(ConnectPaths.Wyless, chosenConnectInfo, sessionLog, 
                        certificateAuthority, passcode, userIndexes);
                    singleUser = chosenConnectInfo.WylessInfo.Mode2ConnectionUser == Mode2ConnectionUsers.Global;
                }
                catch (Exception ex)
                {
                    if (Logger.IsInfoEnabled) Logger.Info("Wyless connection failed", ex);
                }
            }

            // Reached both when no path was allowed and when every attempted path failed; in the
            // first case the reason stays None and the status 0.
            if (serviceProvider == null)
            {
                throw new ServiceModel.Exceptions.ConnectToPanelException { Reason = exceptionReason, HttpStatusCode = returnedHttpStatusCode };
            }

            if (Logger.IsInfoEnabled) Logger.Info("Creating Session");

            // The session gets a fixed 10 minute idle timeout, dealer details from the connect
            // info, and the network data lock code whichever path connected; it is marked demo
            // when the panel type is DemoPanel.
            var session =
                new Session(chosenConnectInfo.PanelType, serviceProvider, passcode, chosenConnectInfo.PanelUsers.Select(u => u.UserIndex).ToList(),
                    new TimeSpan(0, 0, 10, 0),
                    new Dealer
                    {
                        Name = chosenConnectInfo.DealerName,
                        Address = chosenConnectInfo.DealerAddress,
                        Website = chosenConnectInfo.DealerWebsite,
                        ContactName = chosenConnectInfo.DealerContactName,
                        Email = chosenConnectInfo.DealerEmail,
                        PhoneNumber = chosenConnectInfo.DealerPhoneNumber,
                        LogoByteArray = chosenConnectInfo.DealerLogoByteArray
                    },
                    chosenConnectInfo.NetworkInfo.DataLockCode, this._certificateRepository, chosenConnectInfo.Id,
                    singleUser, chosenConnectInfo.PanelType == ProductIds.DemoPanel) {LoginStartTime = start};
            return session;
        }

        /// <summary>
        /// Maps the path to its settings, then builds encryption, connection and protocol provider
        /// in that order, and finally copies the certificate's names into the provider; a path with
        /// no matching settings throws InvalidOperationException.
        /// </summary>
        internal IPanelServiceProvider CreateServiceProvider(ConnectPaths connectionMethod, ConnectInfoV2 chosenConnectInfo, ISessionLog sessionLog, byte[] certificateAuthority, string passcode, List<int> userIndexes)
        {
            if (Logger.IsInfoEnabled) Logger.Info("Creating Encryption Service");

            ConnectionTypeInfoBase connectionTypeInfo;
            switch (connectionMethod)
            {
                case ConnectPaths.Network: connectionTypeInfo = chosenConnectInfo.NetworkInfo; break;
                case ConnectPaths.Wyless: connectionTypeInfo = chosenConnectInfo.WylessInfo; break;
                case ConnectPaths.Cloud: connectionTypeInfo = chosenConnectInfo.CloudInfo; break;
                default: throw new InvalidOperationException("Unsupported connection method {0}".Fmt(connectionMethod));
            }

            var encryptionService = ServiceFactory.GetEncryptionService(chosenConnectInfo.PanelType, connectionTypeInfo);

            if (Logger.IsInfoEnabled) Logger.Info("Creating Connection");
            var connection = ServiceFactory.GetConnectionProvider(connectionMethod, chosenConnectInfo,
                encryptionService, certificateAuthority, _platformHasFragmentationBug);
            // A connection that did not come up throws ConnectToPanelException with no Reason set,
            // which ConnectToPanel catches before moving to the next allowed path.
            if (connection.IsConnected == false)
            {
                if (Logger.IsInfoEnabled) Logger.Info("Connection Failed");
                Console.WriteLine(@"Connection failed");
                throw new ConnectToPanelException("Connection failed");
            }

            if (Logger.IsInfoEnabled) Logger.Info("Creating Provider");
            var serviceProvider = ServiceFactory.GetServiceProvider(chosenConnectInfo.PanelType, connectionTypeInfo, connection, sessionLog, passcode, userIndexes, chosenConnectInfo.PanelId);

            // The names come from the certificate repository, keyed by the certificate Id rather
            // than read from the panel, and are applied only after the provider exists.
            var areaNames = ByHandMapper.ConvertAreaList(_certificateRepository.GetAreas(chosenConnectInfo.Id));
            serviceProvider.SetAreaNames(areaNames);

            var doorNames = ByHandMapper.ConvertDoorList(_certificateRepository.GetDoors(chosenConnectInfo.Id));
            serviceProvider.SetDoorNames(doorNames);

            var outputNames = ByHandMapper.ConvertOutputList(_certificateRepository.GetOutputs(chosenConnectInfo.Id));
            serviceProvider.SetOutputNames(outputNames);

            var pointDetails = ByHandMapper.ConvertPointList(_certificateRepository.GetPoints(chosenConnectInfo.Id));
            serviceProvider.SetPointDetails(pointDetails);

            return serviceProvider;
        }
    }
}
