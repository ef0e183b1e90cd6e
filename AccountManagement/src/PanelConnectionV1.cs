/*
 * Two narrower column layouts for the panel connection row, built the same way as PanelConnection:
 * plain-text secret properties are [Ignore]d and stored only through encrypted string columns via
 * a shared static cryptographer.
 */
using Ixdalin.Core.Enumerations;
using EncryptionService;
using SQLite;

namespace AccountManagement
{
    /// <summary>
    /// Holds only identity, product, the panel-authentication flag and the encrypted Mode2
    /// password; it has no session token, PIN, quick-login or expiry columns.
    /// </summary>
    internal class PanelConnectionV1
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string UId { get; set; }
        public string Name { get; set; }
        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}", "Id", Id, "UId", UId, "Name", Name,
            "UserAuthenticatedByPanel", UserAuthenticatedByPanel);
        }
        public ProductIds ProductId { get; set; }
        public bool UserAuthenticatedByPanel { get; set; }

        /// <summary>
        /// The getter decrypts and the setter encrypts, so only Mode2PasswordEncrypted reaches the
        /// table.
        /// </summary>
        [Ignore]
        public string Mode2Password
        {
            get { return StringCryptographer.Decrypt(Mode2PasswordEncrypted); }
            set { Mode2PasswordEncrypted = StringCryptographer.Encrypt(value); }
        }
        public string Mode2PasswordEncrypted { get; set; }
        // Placeholder key material
        private static readonly ServiceModel.Interfaces.IStringCryptographer StringCryptographer =
            new RijndaelStringCryptographer(new byte[32], new byte[16]);
    }




    /// <summary>
    /// Adds the encrypted session key, both IVs and both sequence bytes to the V1 columns, but
    /// still lacks PIN, quick-login and session-expiry columns.
    /// </summary>
    internal class PanelConnectionV2
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string UId { get; set; }
        public string Name { get; set; }
        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}", "Id", Id, "UId", UId, "Name", Name,
            "UserAuthenticatedByPanel", UserAuthenticatedByPanel);
        }
        public ProductIds ProductId { get; set; }
        public bool UserAuthenticatedByPanel { get; set; }

        [Ignore]
        public string Mode2Password
        {
            get { return StringCryptographer.Decrypt(Mode2PasswordEncrypted); }
            set { Mode2PasswordEncrypted = StringCryptographer.Encrypt(value); }
        }
        public string Mode2PasswordEncrypted { get; set; }

        /// <summary>
        /// Same pattern as Mode2Password: the readable key is never a column, and every get or set
        /// goes through the cryptographer.
        /// </summary>
        [Ignore]
        public string Token_SessionEncryptKey
        {
            get { return StringCryptographer.Decrypt(Token_SessionEncryptKeyEncrypted); }
            set { Token_SessionEncryptKeyEncrypted = StringCryptographer.Encrypt(value); }
        }
        public string Token_SessionEncryptKeyEncrypted { get; set; }

        /// <summary>
        /// Stored as BLOB columns without encryption, unlike the session key.
        /// </summary>
        public byte[] Token_TxIv { get; set; }
        public byte[] Token_RxIv { get; set; }
        public byte ToKen_TxSeqNo { get; set; }
        public byte ToKen_RxSeqNo { get; set; }
        // Placeholder key material
        private static readonly ServiceModel.Interfaces.IStringCryptographer StringCryptographer =
            new RijndaelStringCryptographer(new byte[32], new byte[16]);
    }
}
