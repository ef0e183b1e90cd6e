using System;
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.Certificates;

namespace Ixdalin.RSC.CertificatesV1
{
    /// <summary>
    /// Version 1 certificate: one connection method with its address and port, the names of the
    /// panel's items and its users. Plain data for XmlSerializer.
    /// </summary>
    public class SecurityCertificate
    {
        public Guid CertificateGuid { get; set; }
        public CertMakerInfo CertMakerInfo { get; set; }
        public string PanelName { get; set; }
        public string PanelIdentifier { get; set; }
        public ProductIds ProductId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public ConnectionMethods ConnectionMethod { get; set; }
        public string ConnectionPasscode { get; set; }
        public string DataLockCode { get; set; }
        public string EncryptionKey { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public int Timeout { get; set; }
        public string WylessIpAddress { get; set; }
        public int WylessPort { get; set; }
        public string CloudUriOverride { get; set; }
        public Dealer DealerInfo { get; set; }
        public List<AreaInfo> AreaInfoList { get; set; }
        public List<DoorInfo> DoorInfoList { get; set; }
        public List<OutputInfo> OutputInfoList { get; set; }
        public List<PointInfo> PointInfoList { get; set; }
        public List<UserInfo> PanelUsers { get; set; }
    }
}
