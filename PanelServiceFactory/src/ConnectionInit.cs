/*
 * Sets the process-wide TLS certificate check for the cloud service, then sends one protocol
 * support request to that service and logs the reply state.
 */
using ConnectionProvider.CbsServiceModel;
using ServiceStack;
using log4net;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using System.Reflection;

namespace PanelServiceFactory
{
    public static  class ConnectionInit
    {
        static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void Init(byte[] certificateAuthorityBytes, string authenticationToken, string overrideUri = null)
        {
            // Assigning ServicePointManager's callback replaces any earlier one for every HTTPS
            // request in the process, so the authority bytes from the latest Init call apply.
            ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) =>
            {
                if (Logger.IsInfoEnabled) Logger.Info("Validating Server Certificate: {0}".Fmt(certificate));
                var chainIsValid = sslPolicyErrors == SslPolicyErrors.None;

                // Only the exact chain-error flag gets this fallback: the chain is rebuilt with
                // the given authority added, no revocation check and unknown roots allowed, and
                // passes only if its last element's thumbprint equals the authority's; chain
                // errors combined with a name mismatch are rejected.
                if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateChainErrors)
                {
                    var authority = new X509Certificate2(certificateAuthorityBytes);
                    var chain1 = new X509Chain();
                    chain1.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    chain1.ChainPolicy.ExtraStore.Add(authority);

                    chain1.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;

                    chainIsValid = (certificate as X509Certificate2) != null && chain1.Build(certificate as X509Certificate2)
                        && chain1.ChainElements[chain1.ChainElements.Count - 1].Certificate.Thumbprint == authority.Thumbprint;
                }

                return chainIsValid;
            };

            // A null or empty overrideUri selects the default CbsConnection service address.
            var client = new JsonServiceClient(string.IsNullOrEmpty(overrideUri) ? ConnectionProvider.CbsConnection.ServiceUri : overrideUri);

            Logger.Info("Sending ProtocolSupportGet");
            // The reply's state is only logged; any exception from the request propagates to the
            // caller.
            var response = client.Get<ProtocolSupportResponse>(new ProtocolSupportGet { ProtocolVersion = 1, ClientId = "iphoneV2.0.0" });
            Logger.Info("ProtocolSupportResponse: {0}".Fmt(response.State));
        }
    }
}
