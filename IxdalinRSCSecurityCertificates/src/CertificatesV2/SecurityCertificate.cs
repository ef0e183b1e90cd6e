using System;
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.Certificates;

namespace Ixdalin.RSC.CertificatesV2
{
    /// <summary>
    /// Version 2 certificate: a connection object per route (null when the route is not given),
    /// the names of the panel's items and the users allowed to log in. Plain data for
    /// XmlSerializer.
    /// </summary>
    public class SecurityCertificate
    {
        public string CertificateType { get; set; }
        public string CertificateVersion { get; set; }
        public Guid CertificateGuid { get; set; }
        public BuilderInfo BuilderInfo { get; set; }
        public string PanelName { get; set; }
        public ProductIds ProductId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public Dealer DealerInfo { get; set; }
        public NetworkConnection NetworkConnection { get; set; }
        public WylessConnection WylessConnection { get; set; }
        public List<AreaInfo> AreaInfoList { get; set; }
        public List<DoorInfo> DoorInfoList { get; set; }
        public List<OutputInfo> OutputInfoList { get; set; }
        public List<PointInfo> PointInfoList { get; set; }
        public List<UserInfo> AuthorizedUsers { get; set; }
    }

    /// <summary>
    /// The direct network route to the panel.
    /// </summary>
    public class NetworkConnection
    {
        public bool Allowed { get; set; }
        public string ConnectionPasscode { get; set; }
        public string DataLockCode { get; set; }
        public string EncryptionKey { get; set; }
        public Mode2ConnectionUsers Mode2ConnectionUser { get; set; }
        public string PanelIpAddress { get; set; }
        public int PanelPort { get; set; }
        public int TimeoutSeconds { get; set; }
    }

    /// <summary>
    /// The route through the Wyless proxy.
    /// </summary>
    public class WylessConnection
    {
        public bool Allowed { get; set; }
        public string ConnectionPasscode { get; set; }
        public Mode2ConnectionUsers Mode2ConnectionUser { get; set; }
        public string PanelIpAddress { get; set; }
        public int PanelPort { get; set; }
    }
}
