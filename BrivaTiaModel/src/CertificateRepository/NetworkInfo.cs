/*
 * Holds the address, port, timeout and lock settings for reaching a panel over the network, gated
 * by the inherited Allowed flag.
 */
using Ixdalin.RSC.SecurityCertificates;

namespace BrivaTia.Model.CertificateRepository
{
    public class NetworkInfo : ConnectionTypeInfoBase
    {
        public string PanelIpAddress { get; set; }

        public int PanelPort { get; set; }

        public int TimeoutSeconds { get; set; }

        public int DataLockCode { get; set; }

        public string EncryptionKey { get; set; }

        /// <summary>
        /// The text leaves out DataLockCode and EncryptionKey, and shows only "Not Allowed" when
        /// Allowed is false.
        /// </summary>
        public override string ToString()
        {
            if (!Allowed)
            {
                return "Not Allowed";
            }

            return $"PanelIpAddress: {PanelIpAddress}, PanelPort: {PanelPort}, TimeoutSeconds: {TimeoutSeconds}";
        }
    }
}
