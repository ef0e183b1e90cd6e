/*
 * SQLite row for the stored user settings, with the email, account password and FCM token held
 * only as encrypted text columns. Each plain property is ignored by SQLite; it encrypts on set and
 * decrypts on get through one static cryptographer built from the key and IV arrays below, shared
 * by all instances.
 */
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using EncryptionService;
using SQLite;
using System;

namespace AccountManagement
{
    internal class MobileUserSettings
    {
        /// <summary>
        /// Not auto-incremented, so the caller chooses the Id.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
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
        public int NotificationSoundIndex { get; set; }
        public EventCategories EventCategoriesEnabled { get; set; }
        public string NotificationSoundUri { get; set; }
        [Ignore]
        public string FcmToken
        {
            get { return StringCryptographer.Decrypt(FcmTokenEncrypted); }
            set { FcmTokenEncrypted = StringCryptographer.Encrypt(value); }
        }
        public string FcmTokenEncrypted { get; set; }
        public DateTime FcmTokenExpiryTime { get; set; }
        /// <summary>
        /// Same local-time expiry check as MobileUser.
        /// </summary>
        public bool FcmTokenIsValid => DateTime.Now < FcmTokenExpiryTime;

        static byte[] key =
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        static byte[] initVector =
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        /// <summary>
        /// Static initializers run in textual order, so key and initVector must stay declared above
        /// this line, or the cryptographer would receive nulls.
        /// </summary>
        static IStringCryptographer StringCryptographer =
            new RijndaelStringCryptographer(key, initVector);
    }
}
