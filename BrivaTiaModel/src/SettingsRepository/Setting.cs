using SQLite;

namespace BrivaTia.Model.SettingsRepository
{
    /// <summary>
    /// One persisted setting: its key and its value as text.
    /// </summary>
    public class Setting
    {
        public Setting()
        {
        }

        public Setting(SettingKey key, string value)
        {
            Key = key;
            Value = value;
        }

        [PrimaryKey]
        public SettingKey Key { get; set; }

        public string Value { get; set; }
    }
}
