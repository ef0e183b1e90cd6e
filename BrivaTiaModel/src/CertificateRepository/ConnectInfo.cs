using System;
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;

namespace BrivaTia.Model.CertificateRepository
{
    /// <summary>
    /// A connection record of the older, single-route form: the step between a legacy
    /// <see cref="Certificate"/> row and a <see cref="ConnectInfoV2"/>.
    /// </summary>
    public class ConnectInfo
    {
        public Guid CertificateId { get; set; }

        /// <summary>
        /// The certificate id as text; text that is not a GUID reads back as the empty GUID.
        /// </summary>
        public string CertificateIdString
        {
            get { return CertificateId.ToString(); }
            set { Guid id; CertificateId = Guid.TryParse(value, out id) ? id : Guid.Empty; }
        }

        public string PanelName { get; set; }
        public string PanelId { get; set; }
        public ProductIds PanelType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public ConnectionMethods ConnectionMethod { get; set; }
        public string PanelAddress { get; set; }
        public int PanelPort { get; set; }
        public int TimeoutSeconds { get; set; }
        public string ConnectionPasscode { get; set; }
        public string DataLockCode { get; set; }
        public string EncryptionKey { get; set; }
        public string CloudRemoteId { get; set; }
        public string CloudRemotePassword { get; set; }
        public string CloudUriOverride { get; set; }
        public string DealerName { get; set; }
        public string DealerAddress { get; set; }
        public string DealerWebsite { get; set; }
        public string DealerContactName { get; set; }
        public string DealerEmail { get; set; }
        public string DealerPhoneNumber { get; set; }
        public byte[] DealerLogoByteArray { get; set; }
        public List<User> PanelUsers { get; set; } = new List<User>();
    }
}
