/*
 * Tracks two kinds of login lockout. Per panel, failed attempts are SQLite rows: GetUnlockTime
 * prunes rows older than the attempt window and, once the remaining count reaches the limit,
 * returns the newest attempt time plus the lock duration. Account-wide, a consecutive-failure
 * count lives both in a field and in a JSON settings file in the data folder, and each change
 * rewrites the file with a lock-out time that doubles with each failure. The constructor creates
 * the file with a zero count if it is missing and seeds the field from it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using Newtonsoft.Json;
using SQLite;

namespace AccountManagement
{
    public class LoginFailureRepository : ILoginFailureRepository
    {
        private static readonly ILog Logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Computed on each access, so a new AccountManagerFactory.DataFolder takes effect at once.
        /// </summary>
        private static string SystemSettingsFile =>
            Path.Combine(AccountManagerFactory.DataFolder, "SystemSettings.json");

        private readonly int _maxFailedAttempts;
        private readonly TimeSpan _failedAttemptsInterval;
        private readonly TimeSpan _lockDuration;
        private readonly SQLiteConnection _db;
        /// <summary>
        /// Loaded from the file only in the constructor; after that, increments build on this
        /// field, not on the file.
        /// </summary>
        private int _consecutiveAccountLoginFailures;

        public LoginFailureRepository(string pathToDatabase, int maxFailedAttempts, TimeSpan failedAttemptsInterval,
            TimeSpan lockDuration)
        {
            if (!File.Exists(SystemSettingsFile))
                SetSystemSettings(0);
            _consecutiveAccountLoginFailures = RetrieveSystemSettings().ConsecutiveAccountLoginFailures;
            _maxFailedAttempts = maxFailedAttempts;
            _failedAttemptsInterval = failedAttemptsInterval;
            _lockDuration = lockDuration;
            _db = new SQLiteConnection(pathToDatabase, true);
        }

        /// <summary>
        /// Whole minutes, truncated: a 90-second lock gives 1.
        /// </summary>
        public int LockoutMinutes => (int) _lockDuration.TotalMinutes;

        public int LockoutSeconds => (int) _lockDuration.TotalSeconds;

        private static SystemSettings SetSystemSettings(int consecutiveFailedAttempts)
        {
            // A zero count means no lockout, stored as DateTime.MinValue.
            var lockedOutUntil = DateTime.MinValue;
            if (consecutiveFailedAttempts > 0)
                lockedOutUntil = DateTime.Now.Add(TimeSpan.FromSeconds(Math.Pow(2, consecutiveFailedAttempts - 1)));
            var settings = new SystemSettings
            {
                ConsecutiveAccountLoginFailures = consecutiveFailedAttempts,
                LockedOutUntil = lockedOutUntil
            };
            File.WriteAllText(SystemSettingsFile, JsonConvert.SerializeObject(settings));
            return settings;
        }

        private SystemSettings RetrieveSystemSettings()
        {
            var json = File.ReadAllText(SystemSettingsFile);
            var settings = JsonConvert.DeserializeObject<SystemSettings>(json);
            return settings;
        }

        public void DeleteByPanelIdentifier(string panelIdentifier)
        {
            var command = _db.CreateCommand("delete from FailedLoginAttempt where PanelIdentifier = ?", panelIdentifier);
            var deleted = command.ExecuteNonQuery();
            if (Logger.IsInfoEnabled)
                Logger.Info($"Deleted {deleted} records for panelIdentifier {panelIdentifier}");
        }

        public void Save(FailedLoginAttempt failedLoginAttempt)
        {
            failedLoginAttempt.Timestamp = DateTime.Now;
            _db.Insert(failedLoginAttempt);
        }

        public DateTime GetUnlockTime(string panelIdentifier)
        {
            // Example with the factory's 2 attempts, 5-minute window and 5-minute lock: failures
            // at 10:00 and 10:02, queried at 10:03, give a count of 2 and an unlock time of 10:07.
            // Queried at 10:06, the 10:00 row is deleted, the count is 1 and MinValue is returned.
            const string deleteSql = "delete from FailedLoginAttempt where PanelIdentifier = ? and Timestamp < ?";
            var threshold = DateTime.Now.Subtract(_failedAttemptsInterval);
            var command = _db.CreateCommand(deleteSql, panelIdentifier, threshold);
            var deleted = command.ExecuteNonQuery();
            if (Logger.IsInfoEnabled)
                Logger.Info($"Deleted {deleted} records for panelIdentifier {panelIdentifier} older than {threshold}");

            var count = _db.Table<FailedLoginAttempt>().Count(x => x.PanelIdentifier == panelIdentifier);
            if (count >= _maxFailedAttempts)
                return _db.Table<FailedLoginAttempt>()
                    .Where(x => x.PanelIdentifier == panelIdentifier)
                    .Max(x => x.Timestamp)
                    .Add(_lockDuration);

            // DateTime.MinValue signals no lock.
            return DateTime.MinValue;
        }

        public void ResetConsecutiveAccountLoginFailures()
        {
            _consecutiveAccountLoginFailures = 0;
            SetSystemSettings(_consecutiveAccountLoginFailures);
        }

        public SystemSettings IncrementConsecutiveAccountLoginFailures()
        {
            return SetSystemSettings(++_consecutiveAccountLoginFailures);
        }

        public DateTime GetAccountUnlockTime()
        {
            return RetrieveSystemSettings().LockedOutUntil;
        }
    }
}
