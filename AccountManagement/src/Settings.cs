/*
 * Two column layouts for the stored mobile-user settings row, each keeping credentials only in
 * encrypted string columns behind [Ignore]d plain-text properties that encrypt on set and decrypt
 * on get through a static cryptographer.
 */
using EncryptionService;
using SQLite;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace AccountManagement
{
    /// <summary>
    /// Here the email address is a plain column and only the account password is encrypted.
    /// </summary>
    internal class MobileUserSettingsV1
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string EmailAddress { get; set; }

        /// <summary>
        /// Reading decrypts AccountPasswordEncrypted on every access; only the encrypted string is
        /// persisted.
        /// </summary>
        [Ignore]
        public string AccountPassword
        {
            get { return StringCryptographer.Decrypt(AccountPasswordEncrypted); }
            set { AccountPasswordEncrypted = StringCryptographer.Encrypt(value); }
        }
        public string AccountPasswordEncrypted { get; set; }

        public bool AutoLogin { get; set; }
        public string LastPanelUid { get; set; }
        public float IdleTimeoutMinutes { get; set; }
        public EventCategories EventCategoriesEnabled { get; set; }
        public string NotificationSoundUri { get; set; }

        // Placeholder key material
        private static readonly IStringCryptographer StringCryptographer =
            new RijndaelStringCryptographer(new byte[32], new byte[16]);
    }




    /// <summary>
    /// Differs from V1 by encrypting the email address too and by adding a notification sound index
    /// beside the sound URI.
    /// </summary>
    internal class MobileUserSettingsV2
    {
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Storage moves to EmailAddressEncrypted, so code reading the raw table sees only
        /// ciphertext for the email.
        /// </summary>
        [Ignore]
        public string EmailAddress
        {
            get { return StringCryptographer.Decrypt(EmailAddressEncrypted); }
            set { EmailAddressEncrypted = StringCryptographer.Encrypt(value); }
        }
        public string EmailAddressEncrypted { get; set; }

        [Ignore]
        public string AccountPassword
        {
            get { return StringCryptographer.Decrypt(AccountPasswordEncrypted); }
            set { AccountPasswordEncrypted = StringCryptographer.Encrypt(value); }
        }
        public string AccountPasswordEncrypted { get; set; }

        public bool AutoLogin { get; set; }
        public string LastPanelUid { get; set; }
        public float IdleTimeoutMinutes { get; set; }
        /// <summary>
        /// Held alongside NotificationSoundUri; nothing in this class ties the two values together.
        /// </summary>
        public int NotificationSoundIndex { get; set; }
        public EventCategories EventCategoriesEnabled { get; set; }
        public string NotificationSoundUri { get; set; }

        // Placeholder key material
        private static readonly IStringCryptographer StringCryptographer =
            new RijndaelStringCryptographer(new byte[32], new byte[16]);
    }
}
