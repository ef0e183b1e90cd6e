/*
 * Maps a panel product id to the pieces a connection needs: the application protocol and its
 * service provider, the transport for a connect path, the encryption service and the passcode
 * encoder. RPS-family panels (D9412GV3Rps, Gv3U9480Rps, Solution2000) use UDP with an optional
 * Rijndael key and sequence passcode encoding. GV4 panels use Diffie-Hellman over UDP on the
 * network path, and Mode2 panels use TLS, a Wyless proxy or the cloud service. ConnectService
 * calls GetEncryptionService, then GetConnectionProvider, then GetServiceProvider, passing each
 * result on to the next.
 */
using System;
using System.Collections.Generic;
using AccountManagement;
using AccountManagement.Enumeratioins;
using BrivaTia.Model.CertificateRepository;
using ConnectionProvider;
using Ixdalin.Core.Enumerations;
using EncryptionService;
using Mode2Protocol.PanelService;
using RemoteControlDemo.PanelService;
using RPSM;
using RpsProtocol.PanelService;
using ServiceModel;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Ssi.Utility.ExtensionMethods;

namespace PanelServiceFactory
{
    public static class ServiceFactory
    {
        /// <summary>
        /// One checksum calculator and one sequence number generator are shared by every UDP
        /// Diffie-Hellman connection this class creates.
        /// </summary>
        private static readonly ICheckSumCalculator CheckSumCalculator = new CheckSumCalculator();
        private static readonly ISequenceNumberGenerator SequenceNumberGenerator = new Mode2Protocol.PanelService.SequenceNumberGenerator();

        /// <summary>
        /// connectInfo may be null only for the demo protocol, because the RPS and Mode2 branches
        /// read its passcode and connection user.
        /// </summary>
        public static IPanelServiceProvider GetServiceProvider(ProductIds productId, ConnectionTypeInfoBase connectInfo, IConnection connection, ISessionLog sessionLog, string passcode, List<int> userIndexes, string panelId = null)
        {
            var protocol = GetProtocol(productId);
            switch (protocol)
            {
                case ApplicationProtocols.rps:
                    // RPS providers get the connection passcode both directly and inside a
                    // SequencePasscodeEncoder, plus the user type from GetUserType, which is
                    // Master for every RPS product.
                    return new RpsProtocol.PanelService.ServiceProvider(connection, 
                        productId, 
                        connectInfo.ConnectionPasscode, 
                        (byte)GetUserType(productId), 
                        new SequencePasscodeEncoder(connectInfo.ConnectionPasscode),
                        sessionLog, passcode, userIndexes);

                case ApplicationProtocols.demo:                   
                    // The demo provider is built from the product id and fixed numbers alone; the
                    // connection, session log and passcode are not passed to it.
                    return new RemoteControlDemo.PanelService.ServiceProvider(productId, 5000, 8000, 250, 500);

                case ApplicationProtocols.mode2:
                    // The Mode2 device is looked up by panelId in the default account manager; an
                    // unset connection user falls back to the enum's default value, and the push
                    // registrar is fixed to Google with null application and device ids.
                    return new Mode2Protocol.PanelService.ServiceProvider(connection, AccountManagerFactory.Make().RetrieveDeviceByUId(panelId), sessionLog, connectInfo.Mode2ConnectionUser.GetValueOrDefault(), new AlarmRewriter(), passcode, connectInfo.ConnectionPasscode, PushNotificationRegistrar.Google, null, null);

                default:
                    throw new InvalidOperationException(string.Format("Service provider {0} not defined", protocol));
            }
        }

        /// <summary>
        /// The switch is on the connect info's panel type; connectPath matters only for GV4 and
        /// Mode2 types, and a path those types do not handle throws InvalidOperationException.
        /// </summary>
        public static IConnection GetConnectionProvider(ConnectPaths connectPath, ConnectInfoV2 connectInfo,
            IEncryptionService encryptionService, byte[] certificateAuthorityBytes, bool platformHasFragmetnationBug)
        {
            switch (connectInfo.PanelType)
            {
                case ProductIds.D9412GV3Rps:
                case ProductIds.Gv3U9480Rps:
                case ProductIds.Solution2000:
                    // RPS panels always connect by UDP to the network address, whatever
                    // connectPath is; TimeoutSeconds is converted to milliseconds, so 10 becomes
                    // 10000.
                    return new UdpConnection(connectInfo.NetworkInfo.PanelIpAddress, connectInfo.NetworkInfo.PanelPort,
                        connectInfo.NetworkInfo.TimeoutSeconds * 1000, encryptionService,
                        new SequencePasscodeEncoder(connectInfo.NetworkInfo.ConnectionPasscode));

                case ProductIds.D9412GV4:
                case ProductIds.Gv4U9480:
                    if (connectPath == ConnectPaths.Network)
                    {
                        return new UdpDiffieHellmanConnection(connectInfo.NetworkInfo.PanelIpAddress, connectInfo.NetworkInfo.PanelPort, connectInfo.NetworkInfo.TimeoutSeconds * 1000, encryptionService, CheckSumCalculator, SequenceNumberGenerator);
                    }
                    else if (connectPath == ConnectPaths.Wyless) 
                    {
                        // Wyless and cloud connections ignore the supplied encryption service and
                        // use a pass-through one; Wyless also gets a fixed 30000 ms timeout.
                        return new WylessTcpTlsProxy("", connectInfo.WylessInfo.PanelIpAddress, connectInfo.WylessInfo.PanelPort, 30000, new PassThruEncryptionService());
                    }
                    else if (connectPath == ConnectPaths.Cloud) 
                    {
                        return new CbsConnection(connectInfo.CloudInfo.PanelCloudId, 
                            connectInfo.CloudInfo.PanelCloudToken,
                            new PassThruEncryptionService(),
                            certificateAuthorityBytes,
                            connectInfo.CloudInfo.OverrideUri);
                    }

                    throw new InvalidOperationException(string.Format("Unsupported ConnectionMethod {1} for ProductId {0}", connectPath, connectInfo.PanelType));
                    
                case ProductIds.D9412GV4Mode2:
                case ProductIds.Gv4U9480Mode2:
                case ProductIds.Solution3000:
                case ProductIds.B10099600:
                case ProductIds.B10109600:
                case ProductIds.D9412GV43100:
                case ProductIds.Gv5_3000:
                case ProductIds.B9512G:
                    // Mode2 panel types use TLS over TCP on the network path, with the
                    // fragmentation flag from ConnectService passed through.
                    if (connectPath == ConnectPaths.Network)
                    {
                        return new TcpSslConnection(connectInfo.NetworkInfo.PanelIpAddress, connectInfo.NetworkInfo.PanelPort,
                            connectInfo.NetworkInfo.TimeoutSeconds * 1000, new PassThruEncryptionService(),
                            platformHasFragmetnationBug);
                    }
                    if (connectPath == ConnectPaths.Wyless)
                    {
                        return new WylessTcpTlsProxy("", connectInfo.WylessInfo.PanelIpAddress,
                            connectInfo.WylessInfo.PanelPort, 30000, new PassThruEncryptionService());
                    }
                    if (connectPath == ConnectPaths.Cloud)
                    {
                        return new CbsConnection(connectInfo.CloudInfo.PanelCloudId,
                            connectInfo.CloudInfo.PanelCloudToken,
                            new PassThruEncryptionService(),
                            certificateAuthorityBytes,
                            connectInfo.CloudInfo.OverrideUri);
                    }

                    throw new InvalidOperationException(string.Format("Unsupported ConnectionMethod {1} for ProductId {0}", connectPath, connectInfo.PanelType));

                case ProductIds.DemoPanel:
                    // Demo panels ignore the path and all addresses, keeping only the encryption
                    // service.
                    return new DemoConnection(encryptionService);

                default:
                    throw new InvalidOperationException(string.Format("Unsupported ProductId {0}", connectInfo.PanelType));
            }
        }

        /// <summary>
        /// CreateServiceProvider uses this overload with the settings of the path being tried.
        /// </summary>
        public static IEncryptionService GetEncryptionService(ProductIds productId, ConnectionTypeInfoBase connectionTypeInfo)
        {
            switch (productId)
            {
                case ProductIds.D9412GV3Rps:
                case ProductIds.Gv3U9480Rps:
                case ProductIds.Solution2000:
                    // RPS panels accept only NetworkInfo settings; any other settings type throws
                    // InvalidOperationException.
                    var ni = connectionTypeInfo as NetworkInfo;
                    if (ni == null)
                    {
                        throw new InvalidOperationException(string.Format("ProductId {0} can only connect using Network", productId));
                    }

                    // A non-blank EncryptionKey is read as hex text, turned into nibbles and used
                    // as the Rijndael key; a blank one gives pass-through.
                    if (string.IsNullOrWhiteSpace(ni.EncryptionKey) == false)
                    {
                        return new RijndaelPackageEncryptionService(
                            Ssi.Utility.Utilities.HexCharsToNibbles(ni.EncryptionKey));
                    }
                    else
                    {
                        return new PassThruEncryptionService();
                    }

                case ProductIds.D9412GV4:
                case ProductIds.Gv4U9480:
                    // GV4 panels use Diffie-Hellman keyed by the connection passcode only with
                    // network settings; Wyless and cloud settings get pass-through, as do products
                    // outside the RPS and GV4 cases.
                    return connectionTypeInfo is NetworkInfo ? new DiffieHellmanEncryptionService(new IxdalinDH(connectionTypeInfo.ConnectionPasscode)) : new PassThruEncryptionService();
                default:
                    return new PassThruEncryptionService();
            }
        }

        /// <summary>
        /// Same mapping for callers holding a raw key and passcode instead of path settings; GV4
        /// always gets Diffie-Hellman here, and a null key gives RPS panels pass-through.
        /// </summary>
        public static IEncryptionService GetEncryptionService(ProductIds productId, string connectionPasscode, byte[] encryptionKey = null)
        {
            switch (productId)
            {
                case ProductIds.D9412GV3Rps:
                case ProductIds.Gv3U9480Rps:
                case ProductIds.Solution2000:
                    if (encryptionKey != null)
                    {
                        return new RijndaelPackageEncryptionService(encryptionKey);
                    }
                    else
                    {
                        return new PassThruEncryptionService();
                    }

                case ProductIds.D9412GV4:
                case ProductIds.Gv4U9480:
                    return new DiffieHellmanEncryptionService(new IxdalinDH(connectionPasscode));
                default:
                    return new PassThruEncryptionService();
            }
        }

        /// <summary>
        /// RPS panels get sequence passcode encoding; every other product gets a pass-through
        /// encoder.
        /// </summary>
        public static IEncodingService GetEncoderService(ProductIds productId, string rpsPasscode)
        {
            switch (productId)
            {
                case ProductIds.D9412GV3Rps:
                case ProductIds.Gv3U9480Rps:
                case ProductIds.Solution2000:
                    return new SequencePasscodeEncoder(rpsPasscode);

                default:
                    return new PassThruEncoder();
            }
        }

        /// <summary>
        /// Any product not listed as demo or RPS is treated as Mode2, so an unlisted product id
        /// reaches the Mode2 provider.
        /// </summary>
        private static ApplicationProtocols GetProtocol(ProductIds panelType)
        {
            switch (panelType)
            {
                case ProductIds.DemoPanel:
                    return ApplicationProtocols.demo;

                case ProductIds.D9412GV3Rps:
                case ProductIds.Gv3U9480Rps:
                case ProductIds.Solution2000:
                    return ApplicationProtocols.rps;

                default:
                    return ApplicationProtocols.mode2;
            }
        }

        /// <summary>
        /// Returns Master for RPS products and App for the rest; only the RPS branch of
        /// GetServiceProvider calls it.
        /// </summary>
        private static PanelUserTypes GetUserType(ProductIds panelType)
        {
            switch (panelType)
            {
                case ProductIds.D9412GV3Rps:
                case ProductIds.Gv3U9480Rps:
                case ProductIds.Solution2000:
                    return PanelUserTypes.Master;

                default:
                    return PanelUserTypes.App;
            }
        }
    }
}
