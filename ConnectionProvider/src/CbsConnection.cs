using System;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using ConnectionProvider.CbsServiceModel;
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using ServiceStack;
using Ssi.Utility.ExtensionMethods;

namespace ConnectionProvider
{
    /// <summary>
    /// Cloud path: the cloud service (REST, the panel's token as bearer) names a relay for the
    /// panel, and Mode2 frames then go over TLS to that relay, whose certificate must chain to the
    /// given authority. A refusal by the service, a panel that is not online or a relay that can't
    /// be reached throws ConnectToPanelException with the reason.
    /// </summary>
    public class CbsConnection : TcpSslConnection
    {
        /// <summary>The cloud service used when no override URI is given (setting CBS_SERVICE_URI).</summary>
        public static string ServiceUri { get; set; } =
            Environment.GetEnvironmentVariable("CBS_SERVICE_URI") ?? "https://api.panelcloud.example/rest/intrusion";

        public CbsConnection(string panelCloudId, string panelCloudToken, IEncryptionService encryptionService,
            byte[] certificateAuthorityBytes, string overrideUri)
            : base(20000, encryptionService, true)
        {
            PanelIdentifier = panelCloudId;
            _authority = X509CertificateLoader.LoadCertificate(certificateAuthorityBytes);
            var client = new JsonServiceClient(string.IsNullOrEmpty(overrideUri) ? ServiceUri : overrideUri)
            {
                BearerToken = panelCloudToken,
                Timeout = TimeSpan.FromMilliseconds(TimeoutMilliseconds)
            };
            try
            {
                var panel = client.Get(new PanelGet { PanelId = panelCloudId });
                if (!panel.Connected)
                {
                    throw new ConnectToPanelException("Panel {0} is not online".Fmt(panelCloudId))
                        { Reason = ConnectToPanelFailedReasons.NotOnline };
                }
                PanelAddress = client.Post(new PanelConnectionGet { PanelId = panelCloudId, RelayProtocol = "TLS" }).RelayAddress;
            }
            catch (WebServiceException ex)
            {
                throw new ConnectToPanelException("Cloud service answered {0}".Fmt(ex.StatusCode), ex)
                    { Reason = ConnectToPanelFailedReasons.Http503, HttpStatusCode = ex.StatusCode };
            }
            finally
            {
                client.Dispose();
            }
            if (Logger.IsInfoEnabled) Logger.Info("Relay for panel {0}: {1}".Fmt(panelCloudId, PanelAddress));
            var colon = PanelAddress.LastIndexOf(':');
            Open(PanelAddress.Substring(0, colon), int.Parse(PanelAddress.Substring(colon + 1)), ValidateRelay);
            if (!IsConnected)
            {
                throw new ConnectToPanelException("Relay {0} can't be reached".Fmt(PanelAddress))
                    { Reason = ConnectToPanelFailedReasons.UnableToConnectToPanel };
            }
        }

        public override ConnectionTypes ConnectionType { get { return ConnectionTypes.Cloud; } }

        /// <summary>
        /// The relay's chain must end in the given authority; a host-name error fails it too.
        /// </summary>
        private bool ValidateRelay(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if ((errors & ~SslPolicyErrors.RemoteCertificateChainErrors) != 0 || certificate == null)
            {
                return false;
            }
            using (var relayChain = new X509Chain())
            {
                relayChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                relayChain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                relayChain.ChainPolicy.CustomTrustStore.Add(_authority);
                var valid = relayChain.Build(new X509Certificate2(certificate));
                if (!valid && Logger.IsErrorEnabled)
                {
                    Logger.Error("Relay certificate {0} is not signed by the given authority".Fmt(certificate.Subject));
                }
                return valid;
            }
        }

        private readonly X509Certificate2 _authority;

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
