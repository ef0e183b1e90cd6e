using System;
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;

namespace BrivaTia.Model.CertificateRepository
{
    /// <summary>
    /// One stored connection record: the panel, its dealer, the users it may log in as and one
    /// settings object per route. The route objects and the user list are never null, so a record
    /// that allows a route leaves the others present but not allowed.
    /// </summary>
    public class ConnectInfoV2
    {
        public int Id { get; set; }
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

        /// <summary>
        /// Worked out as <see cref="ConnectionSummary.Status"/> does.
        /// </summary>
        public CertificateStatus Status
        {
            get { return new ConnectionSummary(Id, PanelName, StartDate, ExpirationDate, PanelType, false, false, false, null).Status; }
        }

        public string DealerName { get; set; }
        public string DealerAddress { get; set; }
        public string DealerWebsite { get; set; }
        public string DealerContactName { get; set; }
        public string DealerEmail { get; set; }
        public string DealerPhoneNumber { get; set; }
        public byte[] DealerLogoByteArray { get; set; }

        public NetworkInfo NetworkInfo { get; set; } = new NetworkInfo();
        public WylessInfo WylessInfo { get; set; } = new WylessInfo();
        public CloudInfo CloudInfo { get; set; } = new CloudInfo();
        public List<User> PanelUsers { get; set; } = new List<User>();

        public override string ToString()
        {
            return string.Format("Id: {0}, PanelName: {1}, PanelType: {2}, StartDate: {3}, ExpirationDate: {4}, Network: {5}, Wyless: {6}, Cloud: {7}",
                Id, PanelName, PanelType, StartDate, ExpirationDate, NetworkInfo, WylessInfo, CloudInfo);
        }
    }
}
