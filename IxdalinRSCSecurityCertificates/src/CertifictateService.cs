/*
 * Converts remote-control security certificates from the V0 format to V1, and from V1 to V2. Each
 * conversion builds a new certificate. It copies scalar fields directly and rebuilds list and
 * connection data in the target types, only reading its input. To move a V0 certificate to V2,
 * pass the result of ConvertToV1Certificate into ConvertToV2Certificate. The class keeps no state,
 * so one instance can serve any number of calls.
 */
using System.Linq;
using Ixdalin.RSC.CertificatesV1;

namespace Ixdalin.RSC.SecurityCertificates
{
    public class CertifictateService
    {
        /// <summary>
        /// V0 holds a single panel user, so it becomes a one-entry PanelUsers list, and each plain
        /// name list becomes numbered entries. PointInfoList stays empty because nothing here fills
        /// it. PanelUser, ProxyConnectionData and PanelInfo are dereferenced without checks, so a
        /// null in any of them raises NullReferenceException.
        /// </summary>
        public SecurityCertificate ConvertToV1Certificate(CertificatesV0.SecurityCertificate v0Certificate)
        {
            // ConnectionMethod is set to DIRECT here only as a starting value, and the branch
            // after the area loop overwrites it.
            var v1Certificate = new SecurityCertificate
            {
                AreaInfoList = new System.Collections.Generic.List<AreaInfo>(),
                CertificateGuid = v0Certificate.CertificateGuid,
                CertMakerInfo = v0Certificate.CertMakerInfo,
                CloudUriOverride = v0Certificate.CloudUriOverride,
                ConnectionMethod = Ixdalin.Core.Enumerations.ConnectionMethods.DIRECT,
                ConnectionPasscode = v0Certificate.RpsPasscode,
                DataLockCode = v0Certificate.DataLockCode,
                DealerInfo = v0Certificate.DealerInfo,
                DoorInfoList = new System.Collections.Generic.List<DoorInfo>(),
                EncryptionKey = v0Certificate.EncryptionKey,
                ExpirationDate = v0Certificate.ExpirationDate,
                IpAddress = v0Certificate.IpAddress,
                OutputInfoList = new System.Collections.Generic.List<OutputInfo>(),
                PanelIdentifier = v0Certificate.PanelIdentifier,
                PanelName = v0Certificate.PanelName,
                PanelUsers = new System.Collections.Generic.List<UserInfo>()
                {
                    new UserInfo()
                    {
                        UserName = v0Certificate.PanelUser.UserName,
                        UserIndex = v0Certificate.PanelUser.UserIndex
                    }
                },
                PointInfoList = new System.Collections.Generic.List<PointInfo>(),
                // An empty port (TempPassCode without a port field) becomes 0.
                Port = int.TryParse(v0Certificate.Port, out var port) ? port : 0,
                ProductId = (Core.Enumerations.ProductIds)v0Certificate.ProductId,
                StartDate = v0Certificate.StartDate,
                Timeout = v0Certificate.Timeout,
                WylessIpAddress = v0Certificate.ProxyConnectionData.IpAddress,
                WylessPort = v0Certificate.ProxyConnectionData.Port
            };
            // Names become 1-based numbered entries in list order; for example, AreaNames ["Main",
            // "Garage"] yields area 1 "Main" and area 2 "Garage". The door and output loops below
            // follow the same rule.
            for (int index = 0; index < v0Certificate.PanelInfo.AreaNames.Count; ++index)
                v1Certificate.AreaInfoList.Add(new AreaInfo
                {
                    Number = index + 1,
                    Text = v0Certificate.PanelInfo.AreaNames[index]
                });
            // Cloud is checked before proxy, so a certificate flagged as both becomes CLOUD; with
            // neither flag it stays DIRECT.
            if (v0Certificate.IsCloudCertificateType)
                v1Certificate.ConnectionMethod = Core.Enumerations.ConnectionMethods.CLOUD;
            else if (v0Certificate.IsProxyCertificateType)
                v1Certificate.ConnectionMethod = Core.Enumerations.ConnectionMethods.WYLESS;
            else
                v1Certificate.ConnectionMethod = Core.Enumerations.ConnectionMethods.DIRECT;
            for (int index = 0; index < v0Certificate.PanelInfo.DoorNames.Count; ++index)
                v1Certificate.DoorInfoList.Add(new DoorInfo
                {
                    Number = index + 1,
                    Text = v0Certificate.PanelInfo.DoorNames[index]
                });
            for (int index = 0; index < v0Certificate.PanelInfo.OutputNames.Count; ++index)
                v1Certificate.OutputInfoList.Add(new OutputInfo
                {
                    Number = index + 1,
                    Text = v0Certificate.PanelInfo.OutputNames[index]
                });
            return v1Certificate;
        }

        /// <summary>
        /// Stamps the fixed type "REMOTE_CONTROL" and version "V2". BuilderInfo is filled from
        /// CertMakerInfo, which must be non-null along with its DeploymentIdentity. HostingSystem
        /// wraps the maker's version, so version "X" gives "Legacy CertMaker (X)".
        /// </summary>
        public CertificatesV2.SecurityCertificate ConvertToV2Certificate(CertificatesV1.SecurityCertificate v1Certificate)
        {
            var v2Certificate = new CertificatesV2.SecurityCertificate
            {
                CertificateType = "REMOTE_CONTROL",
                CertificateGuid = v1Certificate.CertificateGuid,
                CertificateVersion = "V2",
                DealerInfo = v1Certificate.DealerInfo,
                ExpirationDate = v1Certificate.ExpirationDate,
                PanelName = v1Certificate.PanelName,
                ProductId = v1Certificate.ProductId,
                StartDate = v1Certificate.StartDate,

                BuilderInfo = new Ixdalin.RSC.Certificates.BuilderInfo()
                {
                    BuilderVersion = "N/A",
                    CreatedAt = v1Certificate.CertMakerInfo.CreatedAt,
                    HostingSystem = string.Format("Legacy CertMaker ({0})", v1Certificate.CertMakerInfo.DeploymentIdentity.Version),
                    MachineCreatedOn = v1Certificate.CertMakerInfo.MachineCreatedOn,
                    WindowsLogin = v1Certificate.CertMakerInfo.WindowsLogin,
                },
            };

            // Only the connection object matching ConnectionMethod is assigned; the others keep
            // whatever the V2 type defaults them to. CLOUD assigns none, and a value outside the
            // three cases also falls through with none assigned.
            switch(v1Certificate.ConnectionMethod)
            {
                case Core.Enumerations.ConnectionMethods.DIRECT:
                    // A direct connection carries the panel's own address, port, passcode, data
                    // lock code, encryption key and timeout, and always uses the RCA connection
                    // user.
                    v2Certificate.NetworkConnection = new CertificatesV2.NetworkConnection
                    {
                        Allowed = true,
                        ConnectionPasscode = v1Certificate.ConnectionPasscode,
                        DataLockCode = v1Certificate.DataLockCode,
                        EncryptionKey = v1Certificate.EncryptionKey,
                        Mode2ConnectionUser = Core.Enumerations.Mode2ConnectionUsers.RCA,
                        PanelIpAddress = v1Certificate.IpAddress,
                        PanelPort = v1Certificate.Port,
                        TimeoutSeconds = v1Certificate.Timeout
                    };
                    break;
                case Core.Enumerations.ConnectionMethods.WYLESS:
                    // An empty WylessConnection is assigned first, so the certificate still has
                    // one, with default values, when the checks below fail.
                    v2Certificate.WylessConnection = new CertificatesV2.WylessConnection();
                    // The filled connection is built only when the proxy address and passcode are
                    // non-blank and the port lies in 1..65535; for example, port 0 or 70000 keeps
                    // the empty connection.
                    if (!string.IsNullOrWhiteSpace(v1Certificate.WylessIpAddress) && v1Certificate.WylessPort > 0 && v1Certificate.WylessPort <= ushort.MaxValue && !string.IsNullOrWhiteSpace(v1Certificate.ConnectionPasscode))
                    {
                        v2Certificate.WylessConnection = new CertificatesV2.WylessConnection
                        {
                            Allowed = true,
                            ConnectionPasscode = v1Certificate.ConnectionPasscode,
                            PanelIpAddress = v1Certificate.WylessIpAddress,
                            PanelPort = v1Certificate.WylessPort,
                            Mode2ConnectionUser = Core.Enumerations.Mode2ConnectionUsers.RCA,
                        };
                    }
                    break;
                case Core.Enumerations.ConnectionMethods.CLOUD:
                    break;
            }


            // Each list is copied element by element into the V2 types with numbers and text
            // unchanged; points also keep their area number. A null source list would make Select
            // throw ArgumentNullException.
            v2Certificate.AreaInfoList = v1Certificate.AreaInfoList.Select(a => new CertificatesV2.AreaInfo()
            {
                Number = a.Number,
                Text = a.Text
            }).ToList();

            v2Certificate.DoorInfoList = v1Certificate.DoorInfoList.Select(a => new CertificatesV2.DoorInfo()
            {
                Number = a.Number,
                Text = a.Text
            }).ToList();

            v2Certificate.OutputInfoList = v1Certificate.OutputInfoList.Select(a => new CertificatesV2.OutputInfo()
            {
                Number = a.Number,
                Text = a.Text
            }).ToList();

            v2Certificate.PointInfoList = v1Certificate.PointInfoList.Select(a => new CertificatesV2.PointInfo()
            {
                AreaNumber = a.AreaNumber,
                Number = a.Number,
                Text = a.Text
            }).ToList();

            // Each V1 panel user becomes an authorized user with the same index and name; a
            // certificate produced by ConvertToV1Certificate yields exactly one.
            v2Certificate.AuthorizedUsers = v1Certificate.PanelUsers.Select(u => new CertificatesV2.UserInfo()
            {
                UserIndex = u.UserIndex,
                UserName = u.UserName
            }).ToList();

            return v2Certificate;
        }
    }
}
