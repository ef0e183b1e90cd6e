using SQLite;

namespace BrivaTia.Model.SettingsRepository
{
    /// <summary>
    /// Keeps settings in a SQLite database, one row per key.
    /// </summary>
    public class SqliteSettingsRepository : ISettingsRepository
    {
        private readonly SQLiteConnection _db;

        public SqliteSettingsRepository(string databasePath)
        {
            _db = new SQLiteConnection(databasePath);
            _db.CreateTable<Setting>();
        }

        public Setting Retrieve(SettingKey key)
        {
            return _db.Find<Setting>(key);
        }

        public void Delete(Setting setting)
        {
            _db.Delete<Setting>(setting.Key);
        }

        public void SaveOrUpdate(Setting setting)
        {
            _db.InsertOrReplace(setting);
        }
    }
}
