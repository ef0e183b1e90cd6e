/*
 * In-memory view of the signed-in user's account and notification settings.
 */
using ServiceModel.Enumerations;
using System;

namespace AccountManagement
{
    public class MobileUser
    {
        public string EmailAddress { get; set; }
        public string AccountPassword { get; set; }
        public bool AutoLogin { get; set; }
        public string LastPanelUid { get; set; }
        public float IdleTimeoutMinutes { get; set; }
        public int NotificationSoundIndex { get; set; }
        public EventCategories EventCategoriesEnabled { get; set; }
        public string NotificationSoundUri { get; set; }
        public string FcmToken { get; set; }
        public DateTime FcmTokenExpiryTime { get; set; }
        /// <summary>
        /// Evaluated against local time on every read, so it turns false once the expiry passes,
        /// with no write needed.
        /// </summary>
        public bool FcmTokenIsValid => DateTime.Now < FcmTokenExpiryTime;

        /// <summary>
        /// Leaves out AccountPassword, NotificationSoundIndex and FcmToken.
        /// </summary>
        public override string ToString()
        {
            return
                $"{nameof(EmailAddress)}: {EmailAddress}, {nameof(AutoLogin)}: {AutoLogin}, {nameof(LastPanelUid)}: {LastPanelUid}, {nameof(IdleTimeoutMinutes)}: {IdleTimeoutMinutes}, {nameof(EventCategoriesEnabled)}: {EventCategoriesEnabled}, {nameof(NotificationSoundUri)}: {NotificationSoundUri}";
        }
    }
}
