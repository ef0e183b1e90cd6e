/*
 * Holds the data of one panel certificate and shapes it for XmlSerializer round trips. The start
 * and expiration dates live in two fields and are exposed two ways: as whole DateTime values,
 * which XML ignores, and as serialized month, day and year parts that rebuild the field on each
 * set. The connection address, port and timeout share one comma-separated TempPassCode string,
 * which its setter pads or trims to exactly three parts. The proxy and cloud flags cannot both be
 * true, and equality and hashing use the same fixed subset of fields.
 */
using System;
using System.Xml.Serialization;
using Ixdalin.RSC.Certificates;

namespace Ixdalin.RSC.CertificatesV0
{
    public class SecurityCertificate : IEquatable<SecurityCertificate>
    {
        // Year 4 is a leap year, so a 29 February read back part by part (month, then day, then
        // year) exists at every step.
        private DateTime _startDate = new DateTime(4, 1, 1);
        /// <summary>
        /// Expiration starts at midnight, whereas every value stored through the setters below ends
        /// at 23:59:59.
        /// </summary>
        private DateTime _expirationDate = new DateTime(4, 1, 1);
        private int _productId;
        private string _tempPassCode = string.Empty;
        private ProxyConnectionData _proxyConnectionData;
        private bool _isCloudCertificateType;
        private bool _isProxyCertificateType;

        public SecurityCertificate()
        {
            // Created up front so a new instance has non-null connection data; the property setter
            // can still replace it with null.
            _proxyConnectionData = new ProxyConnectionData();

            // Init caller info with default mock in case caller info fails.
            CertMakerInfo = new CertMakerInfo
                    {
                        ApplicationIdentity = new SourceIdentity { Version = "N/A" },
                        DeploymentIdentity = new SourceIdentity { Version = "N/A" },
                        CreatedAt = "Unknown",
                        InstallUri = "Unknown",
                        MachineCreatedOn = "Unknown",
                        WindowsLogin = "Unknown"
                   };
        }

        public virtual Guid CertificateGuid { get; set; }
        /// <summary>
        /// The getter is fixed and the setter discards its value. The public setter is what lets
        /// XmlSerializer write the property, and reading XML back leaves it unchanged.
        /// </summary>
        public virtual string ApplicationId
        {
            get { return "REMOTE_CONTROL"; }
            set
            {
                //NOOP
            }
        }

        public virtual string Guid { get; set; }
        public virtual string PanelName { get; set; }
        public virtual string AccountId { get; set; }
        public virtual string AccountNumber { get; set; }

        /// <summary>
        /// Left out of XML; the StartMonth, StartDay and StartYear parts are what get serialized.
        /// </summary>
        [XmlIgnore]
        public virtual DateTime StartDate {
            get { return _startDate; }
            // The time of day is dropped, so 5 Mar 2020 14:30 is stored as 5 Mar 2020 00:00:00.
            set { _startDate = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0); }
        }

        [XmlIgnore]
        public virtual DateTime ExpirationDate {
            get { return _expirationDate; }
            // Any time is replaced by 23:59:59 of the same day, so 5 Mar 2020 08:00 is stored as 5
            // Mar 2020 23:59:59.
            set { _expirationDate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59); }
        }

        public virtual int StartMonth
        {
            get { return _startDate.Month; }
            // Each part setter rebuilds the date from the new part and the two current parts. A
            // combination that is not a real date throws ArgumentOutOfRangeException from the
            // DateTime constructor, for example setting month 2 while the day is still 31.
            set { _startDate = new DateTime(StartYear, value, StartDay, 0, 0, 0); }
        }

        public virtual int StartDay
        {
            get { return _startDate.Day; }
            set { _startDate = new DateTime(StartYear, StartMonth, value, 0, 0, 0); }
        }

        public virtual int StartYear
        {
            get { return _startDate.Year; }
            set { _startDate = new DateTime(value, StartMonth, StartDay, 0, 0, 0); }
        }

        public virtual int ExpirationMonth
        {
            get { return _expirationDate.Month; }
            // The same rebuild as the start parts, except the time stays at 23:59:59.
            set { _expirationDate = new DateTime(ExpirationYear, value, ExpirationDay, 23, 59, 59); }
        }

        public virtual int ExpirationDay
        {
            get { return _expirationDate.Day; }
            set { _expirationDate = new DateTime(ExpirationYear, ExpirationMonth, value, 23, 59, 59); }
        }

        public virtual int ExpirationYear
        {
            get { return _expirationDate.Year; }
            set { _expirationDate = new DateTime(value, ExpirationMonth, ExpirationDay, 23, 59, 59); }
        }

        public virtual int ProductId {
            get { return _productId; }
            set { _productId = value; }
        }

        public virtual int EncryptionType { get; set; }
        public virtual int EncryptionKeyId { get; set; }
        public virtual int DataLockId { get; set; }
        public virtual string DataLockCode { get; set; }
        public virtual string RpsPasscode { get; set; }
        public virtual string EncryptionKey { get; set; }
        public virtual string TempPassCode {
            get { return _tempPassCode; }
            set
            {
                var settings = value.Split(',');

                switch (settings.Length)
                {
                    case 1:
                        _tempPassCode = string.Format("{0},,", settings[0]);
                        break;
                    case 2:
                        _tempPassCode = string.Format("{0},{1},", settings[0], settings[1]);
                        break;
                    default:
                        _tempPassCode = string.Format("{0},{1},{2}", settings[0], settings[1], settings[2]);
                        break;
                }
            }
        }
        public virtual Dealer DealerInfo { get; set; }

        public virtual bool IsProxyCertificateType
        {
            get { return _isProxyCertificateType; }

            set
            {
                // Raising either type flag while the other is true throws. Clearing a flag is
                // always accepted, so the other flag must be cleared first; XML with both set to
                // true fails on whichever is read second.
                if (IsCloudCertificateType && value)
                {
                    throw new InvalidOperationException("Certificate can not be both Wyless and Cloud");
                }

                _isProxyCertificateType = value;
            }
        }

        public virtual bool IsCloudCertificateType
        {
            get { return _isCloudCertificateType; }

            set
            {
                if (IsProxyCertificateType && value)
                {
                    throw new InvalidOperationException("Certificate can not be both Wyless and Cloud");
                }

                _isCloudCertificateType = value;
            }
        }

        public virtual string PanelIdentifier { get; set; }

        public virtual ProxyConnectionData ProxyConnectionData {
            get { return _proxyConnectionData; }
            set { _proxyConnectionData = value; }
        }

        [XmlIgnore]
        public virtual string IpAddress {
            get
            {
                var address = string.Empty;
                // Returns empty while TempPassCode still holds its initial empty string. After any
                // set, the string always splits into three parts and the first part is the
                // address.
                if (!string.IsNullOrEmpty(TempPassCode))
                {
                    var settings = TempPassCode.Split(',');
                    if (settings.Length == 3)
                    {
                        address = settings[0];
                    }
                }
                return address;
            }
            set
            {
                var settings = (TempPassCode + ",,").Split(',');
                TempPassCode = String.Format("{0},{1},{2}", value, settings[1], settings[2]);
            }
        }

        [XmlIgnore]
        public virtual string Port {
            get {
                var port = string.Empty;
                if (!string.IsNullOrEmpty(TempPassCode))
                {
                    var settings = TempPassCode.Split(',');
                    if (settings.Length == 3)
                    {
                        port = settings[1];
                    }
                }
                return port;
            }
            set
            {
                var settings = (TempPassCode + ",,").Split(',');
                TempPassCode = String.Format("{0},{1},{2}", settings[0], value, settings[2]);
            }
        }

        [XmlIgnore]
        public virtual int Timeout
        {
            get
            {
                var timeout = string.Empty;
                if (!string.IsNullOrEmpty(TempPassCode))
                {
                    var settings = TempPassCode.Split(',');
                    if (settings.Length == 3)
                    {
                        timeout = settings[2];
                    }
                }
                // An empty third field gives 500. A non-numeric field gives 0, because
                // int.TryParse writes 0 to its out value when parsing fails.
                const int defaultTimeout = 500;
                var result = defaultTimeout;
                if (!string.IsNullOrEmpty(timeout))
                {
                    int.TryParse(timeout, out result);
                }
                return result;
            }
            set
            {
                var settings = (TempPassCode + ",,").Split(',');
                TempPassCode = String.Format("{0},{1},{2}", settings[0], settings[1], value);
            }
        }
        public virtual PanelInfo PanelInfo { get; set; }
        public virtual PanelUser PanelUser { get; set; }

        public string CloudUriOverride { get; set; }

        public CertMakerInfo CertMakerInfo { get; set; }

        public override string ToString()
        {
            // DataLockCode, RpsPasscode and EncryptionKey are printed as "****" rather than their
            // values. TempPassCode is printed as it is stored.
            return string.Format(
                "PanelName: {0}, Guid: {1} Address: {2}:{3}, PanelType: {4}, DataLockCode: {5}, RpsPasscode: {6}, EncryptionKey: {7}, StartDate: {8}, ExpieDate: {9}, User: {10}, Account Number: {11}, TempPassCode: {12}, Timeout: {13}",
                PanelName, CertificateGuid, IpAddress, Port, ProductId, "****", "****", "****", StartDate, ExpirationDate, PanelUser, AccountNumber, TempPassCode, Timeout);
        }

        #region equality

        public virtual bool Equals(SecurityCertificate other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the two dates, the product id and six strings are compared. CertificateGuid,
            // Guid, AccountNumber, PanelInfo, PanelUser, the type flags and the other members play
            // no part, so two certificates that differ only in those are equal.
            return other._startDate.Equals(_startDate) && other._expirationDate.Equals(_expirationDate) && other._productId == _productId && Equals(other.PanelName, PanelName) && Equals(other.AccountId, AccountId) && Equals(other.RpsPasscode, RpsPasscode) && Equals(other.EncryptionKey, EncryptionKey) && Equals(other.DataLockCode, DataLockCode) && Equals(other.TempPassCode, TempPassCode);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact SecurityCertificate type, so an instance of a derived type never
            // compares equal here unless it is the same reference.
            return obj.GetType() == typeof (SecurityCertificate) && Equals((SecurityCertificate) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes in exactly the fields Equals compares, which keeps equal certificates
                // hashing alike. Each step multiplies by 397 and XORs in the next field inside
                // unchecked, so overflow wraps instead of throwing.
                int result = _startDate.GetHashCode();
                result = (result*397) ^ _expirationDate.GetHashCode();
                result = (result*397) ^ _productId;
                result = (result*397) ^ (PanelName != null ? PanelName.GetHashCode() : 0);
                result = (result*397) ^ (AccountId != null ? AccountId.GetHashCode() : 0);
                result = (result*397) ^ (RpsPasscode != null ? RpsPasscode.GetHashCode() : 0);
                result = (result*397) ^ (EncryptionKey != null ? EncryptionKey.GetHashCode() : 0);
                result = (result*397) ^ (DataLockCode != null ? DataLockCode.GetHashCode() : 0);
                result = (result*397) ^ (TempPassCode != null ? TempPassCode.GetHashCode() : 0);
                return result;
            }
        }

        #endregion equality
    }
}
