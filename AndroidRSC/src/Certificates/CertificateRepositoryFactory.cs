using System.Collections.Generic;
using System.IO;
using AccountManagement;
using BrivaTia.Model.CertificateRepository;
using BrivaTia.Model.SettingsRepository;

namespace AndroidRSC.Certificates
{
    /// <summary>
    /// The stored connections (certificate records) and the app settings, one of each per
    /// process; the settings database lives in the app's data folder.
    /// </summary>
    public static class CertificateRepositoryFactory
    {
        private static ICertificateRepository _certificateRepository;
        private static ISettingsRepository _settingsRepository;

        public static ICertificateRepository CertificateRepository =>
            _certificateRepository ?? (_certificateRepository = new LocalCertificateRepository(new List<ConnectInfoV2>()));

        public static ISettingsRepository SettingsRepository
        {
            get
            {
                if (_settingsRepository == null)
                {
                    Directory.CreateDirectory(AccountManagerFactory.DataFolder);
                    _settingsRepository = new SqliteSettingsRepository(Path.Combine(AccountManagerFactory.DataFolder, "Settings.db3"));
                }

                return _settingsRepository;
            }
        }

        /// <summary>
        /// The Id of the connection chosen last, or -1 when none was.
        /// </summary>
        public static int GetLastSelectedCertificateId()
        {
            var setting = SettingsRepository.Retrieve(SettingKey.LastSelectedCertificateId);
            return setting != null && int.TryParse(setting.Value, out var id) ? id : -1;
        }
    }
}
