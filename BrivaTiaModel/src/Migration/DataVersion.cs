namespace BrivaTia.Model.Migration
{
    /// <summary>
    /// Version of a stored database's layout, as it appears in the database file name.
    /// </summary>
    public class DataVersion
    {
        public DataVersion(int version)
        {
            Version = version;
        }

        public int Version { get; private set; }

        /// <summary>
        /// The number as text, so version 5 names the file base + "5" + suffix.
        /// </summary>
        public string VersionString
        {
            get { return Version.ToString(); }
        }
    }
}
