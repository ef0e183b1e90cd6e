namespace BrivaTia.Model.SettingsRepository
{
    /// <summary>
    /// These are the settings that be persisted.
    /// </summary>
    public enum SettingKey
    {
        /// <summary>
        /// Id of the most recently selected Certificate
        /// </summary>
        LastSelectedCertificateId,

        /// <summary>
        /// The number of expired certificates at the last connection action
        /// </summary>
        LastExpiredCerticateCount,

        /// <summary>
        /// The number of devices that were expiring within a week during the last connection action
        /// </summary>
        LastExpiringCertificateCount,

        /// <summary>
        /// The time in ticks since we last notified the user of expired devices or devices that
        /// will expire within the next week
        /// </summary>
        LastWarningDisplayedTicks,

        /// <summary>
        /// Set once a connection has succeeded at least once.
        /// </summary>
        PreviouslyConnected,

        /// <summary>
        /// Records that the user accepted the licence agreement.
        /// </summary>
        EulaAccepted,

        /// <summary>
        /// The name the connection list saves the last selected certificate under.
        /// </summary>
        CertificateStoreRemoteDeviceIndex = LastSelectedCertificateId
    }

    /// <summary>
    /// Interface for the Settings Repository
    /// </summary>
    public interface ISettingsRepository
    {
        /// <summary>
        /// Gets a setting based on its key.
        /// </summary>
        /// <param name="key">The key of the setting to retrieve.</param>
        /// <returns>The setting, or null if the setting wasn't found.</returns>
        Setting Retrieve(SettingKey key);

        /// <summary>
        /// Deletes the specified Setting
        /// </summary>
        /// <param name="setting"></param>
        void Delete(Setting setting);

        /// <summary>
        /// Saves or updates a setting.
        /// </summary>
        /// <param name="setting">The setting.</param>        
        void SaveOrUpdate(Setting setting);
    }
}
