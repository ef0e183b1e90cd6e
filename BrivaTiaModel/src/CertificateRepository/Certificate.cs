/*
 * Persists a panel's connection settings, credentials and dealer details as one SQLite row. The
 * three passcode properties are plaintext views: their setters encrypt into the matching
 * *Encrypted properties, and their getters decrypt on each read. Only the *Encrypted properties
 * are stored, because the plaintext views are marked Ignore. Status is not stored either; it is
 * computed from StartDate and ExpirationDate against the local clock each time it is read.
 * Equality and hashing depend only on CertificateGuid.
 */
using System;
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;
using EncryptionService;
using ServiceModel.Interfaces;

namespace BrivaTia.Model.CertificateRepository
{
    [Obsolete("Obsolete after version 4 of database")]
    public class Certificate
    {
        /// <summary>
        /// Sets the width of the ExpiringSoon window in Status. For example, an ExpirationDate 5
        /// days from now gives ExpiringSoon, while one 10 days away gives Active.
        /// </summary>
        public static readonly int ExpirationWarningDays = 7;
        // Placeholder key (32 bytes) and IV (16 bytes); supply the real values from secure configuration.
        private readonly IStringCryptographer _stringCryptographer = new RijndaelStringCryptographer(
            new byte[32],
            new byte[16]);

        /// <summary>
        /// Backing field shared by PanelType and PanelTypeId, so the two always agree. Only
        /// PanelTypeId is a stored column.
        /// </summary>
        private int _productId;

        /// <summary>
        /// The three name lists are Ignore-marked and never filled from a row, so they are created
        /// here and stay empty after a load.
        /// </summary>
        public Certificate()
        {
            AreaNames = new List<string>();
            DoorNames = new List<string>();
            OutputNames = new List<string>();
        }

        /// <summary>
        /// Connection and dealer values are copied as given. ProxyAddress and CloudUriOverride are
        /// not parameters and stay null, and the last three parameters default to null.
        /// </summary>
        public Certificate(
            string certificateGuid,
            string panelGuid,
            string panelName,
            string accountNumber,
            DateTime startDate,
            DateTime expirationDate,
            ProductIds panelType,
            string dataLockCode,
            string rpsPasscode,
            string userPasscode,
            int userIndex,
            string userName,
            string encryptionKey,
            string ipAddress,
            int port,
            int timeout,
            string dealerName,
            string dealerAddress,
            string dealerPhone,
            string dealerEmail,
            string dealerWebsite,
            string dealerContactName,
            byte[] dealerLogoByteArray,
            ConnectionMethods connectionMethod,
            string proxyMeid,
            string proxyPhoneNumber,
            string proxyIpAddress,
            int proxyPort,
            bool proxyUseVpn,
            string panelId = null,
            string dealerId = null,
            string dealerPassword = null)
        {
            CertificateGuid = certificateGuid;
            PanelGuid = panelGuid;
            PanelName = panelName;
            AccountNumber = accountNumber;
            StartDate = startDate;
            ExpirationDate = expirationDate;
            PanelType = panelType;
            // These three assignments go through the property setters, so each passcode is
            // encrypted before it is held.
            DataLockCode = dataLockCode;
            RpsPasscode = rpsPasscode;
            UserPasscode = userPasscode;
            UserIndex = userIndex;
            UserName = userName;
            EncryptionKey = encryptionKey;
            IpAddress = ipAddress;
            Port = port;
            Timeout = timeout;
            DealerName = dealerName;
            DealerAddress = dealerAddress;
            DealerPhoneNumber = dealerPhone;
            DealerEmail = dealerEmail;
            DealerWebsite = dealerWebsite;
            DealerContactName = dealerContactName;
            DealerLogoByteArray = dealerLogoByteArray;
            ConnectionMethod = connectionMethod;
            ProxyCellularMeid = proxyMeid;
            ProxyCellularPhoneNumber = proxyPhoneNumber;
            ProxyIpAddress = proxyIpAddress;
            ProxyPort = proxyPort;
            ProxyUseVpn = proxyUseVpn;
            PanelId = panelId;
            DealerId = dealerId;
            DealerPassword = dealerPassword;

            // This constructor does not chain to the parameterless one, so it creates the lists
            // itself.
            AreaNames = new List<string>();
            DoorNames = new List<string>();
            OutputNames = new List<string>();
        }

        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }
        public string CertificateGuid { get; set; }
        public string PanelGuid { get; set; }
        public string PanelName { get; set; }
        public string AccountNumber { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        [SQLite.Ignore]
        public CertificateStatus Status
        {
            // The checks run in a fixed order. A certificate whose StartDate is still ahead
            // reports Future even if its ExpirationDate has passed. Because the comparison is
            // strict, an ExpirationDate equal to now is not Expired and falls through to
            // ExpiringSoon.
            get
            {
                if (StartDate > DateTime.Now)
                    return CertificateStatus.Future;
                if (ExpirationDate < DateTime.Now)
                    return CertificateStatus.Expired;
                else if (ExpirationDate < DateTime.Now.AddDays(ExpirationWarningDays))
                    return CertificateStatus.ExpiringSoon;
                else
                    return CertificateStatus.Active;
            }
        }

        /// <summary>
        /// Casting an int that no ProductIds member defines still succeeds and yields an unnamed
        /// enum value.
        /// </summary>
        [SQLite.Ignore]
        public ProductIds PanelType
        {
            get { return (ProductIds)_productId; }
            set { _productId = (int)value; }
        }

        public int PanelTypeId { get { return _productId; } set { _productId = value; } }

        /// <summary>
        /// Every read runs Decrypt on the stored ciphertext. Nothing is cached, so each access pays
        /// the decryption cost.
        /// </summary>
        [SQLite.Ignore]
        public string DataLockCode { get { return Decrypt(DataLockCodeEncrypted); } set { DataLockCodeEncrypted = Encrypt(value); } }
        public string DataLockCodeEncrypted { get; set; }
        [SQLite.Ignore]
        public string RpsPasscode { get { return Decrypt(RpsPasscodeEncrypted); } set { RpsPasscodeEncrypted = Encrypt(value); } }
        public string RpsPasscodeEncrypted { get; set; }
        [SQLite.Ignore]
        public string UserPasscode { get { return Decrypt(UserPasscodeEncrypted); } set { UserPasscodeEncrypted = Encrypt(value); } }
        public string UserPasscodeEncrypted { get; set; }
        public int UserIndex { get; set; }
        public string UserName { get; set; }
        public string EncryptionKey { get; set; }
        public string IpAddress { get; set; }
        public string ProxyAddress { get; set; }
        public int Port { get; set; }
        public int Timeout { get; set; }
        public string DealerName { get; set; }
        public string DealerPhoneNumber { get; set; }
        public string DealerAddress { get; set; }
        public string DealerEmail { get; set; }
        public string DealerWebsite { get; set; }
        public string DealerContactName { get; set; }
        public byte[] DealerLogoByteArray { get; set; }
        /// <summary>
        /// These lists are not persisted. Callers must fill them after a load.
        /// </summary>
        [SQLite.Ignore]
        public List<string> OutputNames { get; set; }
        [SQLite.Ignore]
        public List<string> DoorNames { get; set; }
        [SQLite.Ignore]
        public List<string> AreaNames { get; set; }
        public ConnectionMethods ConnectionMethod { get; set; }
        public string ProxyCellularMeid { get; set; }
        public string ProxyCellularPhoneNumber { get; set; }
        public string ProxyIpAddress { get; set; }
        public int ProxyPort { get; set; }
        public bool ProxyUseVpn { get; set; }
        public string PanelId { get; set; }
        public string DealerId { get; set; }
        public string DealerPassword { get; set; }
        public string CloudUriOverride { get; set; }

        /// <summary>
        /// Delegates to this instance's own cryptographer. Each Certificate constructs a separate
        /// RijndaelStringCryptographer.
        /// </summary>
        public string Encrypt(string data)
        {
            return _stringCryptographer.Encrypt(data);
        }

        public string Decrypt(string cipher)
        {
            return _stringCryptographer.Decrypt(cipher);
        }

        #region Equality Members

        /// <summary>
        /// Id and every other field are ignored. Two certificates with null CertificateGuid compare
        /// equal, because static object.Equals(null, null) returns true.
        /// </summary>
        public bool Equals(Certificate other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Equals(other.CertificateGuid, CertificateGuid);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Uses an exact type match, so an instance of a subclass never equals a Certificate.
            if (obj.GetType() != typeof(Certificate))
                return false;
            return Equals((Certificate)obj);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals. A null CertificateGuid hashes to 0, matching the
            // null-equals-null case.
            return CertificateGuid != null ? CertificateGuid.GetHashCode() : 0;
        }

        #endregion

        public override string ToString()
        {
            // The four secret slots print the literal "***" in place of their values, and the
            // dealer and proxy fields are left out.
            return string.Format("Id: {0}, PanelName: {1}, StartDate: {2}, ExpirationDate: {3}, PanelType: {4}, DataLockCode: {5}, RpsPasscode: {6}, UserPasscode: {7} EncryptionKey: {8}, Address: {9}:{10}, Timeout: {11}",
                Id, PanelName, StartDate, ExpirationDate, PanelType, "***", "***", "***", "***", IpAddress, Port, Timeout);
        }
    }
}
