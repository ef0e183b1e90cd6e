/*
 * Hand-written conversions between certificate repository records and the detail and connection
 * types used elsewhere. The list converters copy each item one to one. ConvertCertificate flattens
 * a certificate into a ConnectInfo and uses two private helpers to pick the proxy or the direct
 * address and port by connection method. ConvertToConnectInfoV2 copies the shared fields and then
 * places the connection settings in a NetworkInfo or a WylessInfo by method. The methods keep no
 * state and can be called in any order. ToFormattedUid is a string extension for showing panel
 * UIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixdalin.Core.Enumerations;

using BrivaTia.Model.CertificateRepository;

using ServiceModel.Model;

namespace BrivaTia.Model.AutoMapping
{
    public static class ByHandMapper
    {
        /// <summary>
        /// Converts a list of <see cref="Area"/> objects to a list of <see cref="AreaDetail"/> objects
        /// </summary>
        /// <param name="areaList"><see cref="Area"/> object list</param>
        /// <returns>List of <see cref="AreaDetail"/> objects</returns>
        public static List<AreaDetail> ConvertAreaList(List<CertificateRepository.Area> areaList)
        {
            // Copies only Number and Text into a new list that keeps the input order; an empty
            // list gives an empty list, and a null list makes Select throw ArgumentNullException.
            return areaList.Select(a => new AreaDetail { Number = a.Number, Text = a.Text }).ToList();
        }

        /// <summary>
        /// Converts a list of <see cref="Door"/> objects to a list of <see cref="DoorDetail"/> objects
        /// </summary>
        /// <param name="doorList"><see cref="Door"/> object list</param>
        /// <returns>List of <see cref="DoorDetail"/> objects</returns>
        public static List<DoorDetail> ConvertDoorList(List<CertificateRepository.Door> doorList)
        {
            // Same shape as ConvertAreaList: one DoorDetail per door, in order, with only Number
            // and Text copied.
            return doorList.Select(a => new DoorDetail { Number = a.Number, Text = a.Text }).ToList();
        }

        /// <summary>
        /// Converts a list of <see cref="Output"/> objects to a list of <see cref="OutputDetail"/> objects
        /// </summary>
        /// <param name="outputList"><see cref="Output"/> object list</param>
        /// <returns>List of <see cref="OutputDetail"/> objects</returns>
        public static List<OutputDetail> ConvertOutputList(List<CertificateRepository.Output> outputList)
        {
            // Same shape as ConvertAreaList: one OutputDetail per output, in order, with only
            // Number and Text copied.
            return outputList.Select(a => new OutputDetail { Number = a.Number, Text = a.Text }).ToList();
        }

        /// <summary>
        /// Converts a list of <see cref="Point"/> objects to a list of <see cref="PointDetail"/> objects
        /// </summary>
        /// <param name="pointList"><see cref="Point"/> object list</param>
        /// <returns>List of <see cref="PointDetail"/> objects</returns>
        public static List<PointDetail> ConvertPointList(List<CertificateRepository.Point> pointList)
        {
            // Points differ from the other lists only by also carrying AreaNumber, which is copied
            // as is.
            return pointList.Select(a => new PointDetail { Number = a.Number, Text = a.Text, AreaNumber = a.AreaNumber }).ToList();
        }

        /// <summary>
        /// Builds a ConnectInfo mostly field by field. The address and port come from
        /// ResolvePanelAddress and ResolvePort, so both always follow the same connection method.
        /// The certificate holds one UserIndex and UserName, which become the only entry of a new
        /// PanelUsers list.
        /// </summary>
        public static ConnectInfo ConvertCertificate(CertificateRepository.Certificate certificate)
        {
            return new ConnectInfo
                       {
                           CertificateIdString = certificate.CertificateGuid,
                           CloudRemoteId = certificate.DealerId,
                           CloudRemotePassword = certificate.DealerPassword,
                           CloudUriOverride = certificate.CloudUriOverride,
                           ConnectionPasscode = certificate.RpsPasscode,
                           PanelAddress = ResolvePanelAddress(certificate),
                           PanelPort = ResolvePort(certificate),
                           TimeoutSeconds = certificate.Timeout,
                           ConnectionMethod = certificate.ConnectionMethod,
                           DataLockCode = certificate.DataLockCode,
                           DealerAddress = certificate.DealerAddress,
                           DealerContactName = certificate.DealerContactName,
                           DealerEmail = certificate.DealerEmail,
                           DealerName = certificate.DealerName,
                           DealerLogoByteArray = certificate.DealerLogoByteArray,
                           DealerPhoneNumber = certificate.DealerPhoneNumber,
                           DealerWebsite = certificate.DealerWebsite,
                           EncryptionKey = certificate.EncryptionKey,
                           ExpirationDate = certificate.ExpirationDate,
                           PanelId = certificate.PanelId,
                           PanelName = certificate.PanelName,
                           PanelType = certificate.PanelType,
                           StartDate = certificate.StartDate,
                           PanelUsers = new List<User> { new User { UserIndex = certificate.UserIndex, UserName = certificate.UserName } }
                       };
        }



        /// <summary>
        /// Builds a ConnectInfoV2 from a ConnectInfo. The common dealer, panel and date fields are
        /// copied first, and the connection method then decides which connection-specific block is
        /// filled in.
        /// </summary>
        public static ConnectInfoV2 ConvertToConnectInfoV2(CertificateRepository.ConnectInfo source)
        {
            // CloudV1 is rejected before any object is built, so such a source yields an
            // InvalidOperationException and no partial result.
            if (source.ConnectionMethod == ConnectionMethods.CloudV1)
            {
                throw new InvalidOperationException("V1 Cloud Certs (Pilot) can not be converted to V2");
            }
                           
            var newConnectInfo = new CertificateRepository.ConnectInfoV2
                                     {
                                         CertificateId = source.CertificateId,                                       
                                         DealerAddress = source.DealerAddress,
                                         DealerContactName = source.DealerContactName,
                                         DealerEmail = source.DealerEmail,
                                         DealerLogoByteArray = source.DealerLogoByteArray,
                                         DealerName = source.DealerName,
                                         DealerPhoneNumber = source.DealerPhoneNumber,
                                         DealerWebsite = source.DealerWebsite,
                                         ExpirationDate = source.ExpirationDate,
                                         PanelId = source.PanelId,
                                         PanelName = source.PanelName,
                                         PanelType = source.PanelType,
                                         PanelUsers = source.PanelUsers,
                                         StartDate = source.StartDate
                                     };

            // There is no default case, so any method other than Local or Wyless returns with both
            // NetworkInfo and WylessInfo left unset.
            switch (source.ConnectionMethod)
            {
                case ConnectionMethods.Local:

                    // A blank or whitespace DataLockCode becomes 0, and anything else goes through
                    // int.Parse. For example, "1234" becomes 1234, while "12a" throws
                    // FormatException and a value beyond the int range throws OverflowException.
                    newConnectInfo.NetworkInfo = new NetworkInfo
                                                     {
                                                         Allowed = true,
                                                         ConnectionPasscode = source.ConnectionPasscode,
                                                         Mode2ConnectionUser = Mode2ConnectionUsers.Normal,
                                                         DataLockCode = string.IsNullOrWhiteSpace(source.DataLockCode) ? 0 : int.Parse(source.DataLockCode),
                                                         EncryptionKey = source.EncryptionKey,
                                                         PanelIpAddress = source.PanelAddress,
                                                         PanelPort = source.PanelPort,
                                                         TimeoutSeconds = source.TimeoutSeconds
                                                     };

                    break;
                case ConnectionMethods.Wyless:

                    // Only the passcode, address and port are set for Wyless; the data lock code,
                    // encryption key and timeout are not carried over.
                    newConnectInfo.WylessInfo = new WylessInfo
                                                    {
                                                        Allowed = true,
                                                        ConnectionPasscode = source.ConnectionPasscode,
                                                        Mode2ConnectionUser = Mode2ConnectionUsers.Normal,
                                                        PanelIpAddress = source.PanelAddress,
                                                        PanelPort = source.PanelPort,
                                                        
                                                    };

                    break;
            }

            return newConnectInfo;
        }

        /// <summary>
        /// A panel UID for display: upper case in groups of four joined by dashes, so
        /// "123456789abcdefghijk" becomes "1234-5678-9ABC-DEFG-HIJK". Null or empty is returned
        /// as is.
        /// </summary>
        public static string ToFormattedUid(this string uid)
        {
            // Null or empty input is returned unchanged; without this check, Length on null would
            // throw.
            if (string.IsNullOrEmpty(uid))
            {
                return uid;
            }
            // (Length + 3) / 4 rounds the group count up, and Math.Min shortens the last group so
            // Substring never runs past the end. For a 10-character UID this gives 3 groups:
            // (0,4), (4,4) and (8,2). So "abcdef0123" becomes "ABCD-EF01-23".
            var groups = Enumerable.Range(0, (uid.Length + 3) / 4).Select(i => uid.Substring(i * 4, Math.Min(4, uid.Length - i * 4)));
            return string.Join("-", groups).ToUpperInvariant();
        }

        /// <summary>
        /// Wyless certificates use ProxyIpAddress, and every other method uses IpAddress.
        /// </summary>
        private static string ResolvePanelAddress(CertificateRepository.Certificate certificate)
        {
            return certificate.ConnectionMethod == ConnectionMethods.Wyless 
                ? certificate.ProxyIpAddress
                : certificate.IpAddress;
        }

        /// <summary>
        /// This uses the same test as ResolvePanelAddress: ProxyPort for Wyless and Port otherwise,
        /// so the address and port always match.
        /// </summary>
        private static int ResolvePort(CertificateRepository.Certificate certificate)
        {
            return certificate.ConnectionMethod == ConnectionMethods.Wyless 
                ? certificate.ProxyPort
                : certificate.Port;
        }
    }
}
