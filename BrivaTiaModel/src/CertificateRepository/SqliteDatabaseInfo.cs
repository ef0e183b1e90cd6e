using System.IO;

using BrivaTia.Model.Migration;

namespace BrivaTia.Model.CertificateRepository
{
    /// <summary>
    /// Type for obtaining informatio regarding V1 Sqlite Database
    /// </summary>
    public class SqliteDatabaseInfo
    {
        /// <summary>
        /// Initializes an instance of the <see cref="SqliteDatabaseInfo"/> type
        /// </summary>
        /// <param name="path">Path to the database</param>
        /// <param name="baseName">Base name of the database</param>
        /// <param name="version">database version information</param>
        /// <param name="suffix">Suffix of the database name</param>
        public SqliteDatabaseInfo(string path, string baseName, DataVersion version, string suffix)
        {
            // The name is the plain concatenation of base name, version string and suffix with no
            // separator, so the suffix must carry its own dot if an extension is wanted.
            this.Name = string.Format("{0}{1}{2}", baseName, version.VersionString, suffix);
            this.FullName = Path.Combine(path, Name);
        }

        /// <summary>
        /// Gets the name of the database
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the full path of the database
        /// </summary>
        public string FullName { get; private set; }

        /// <summary>
        /// Override for the ToString method
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The name is passed as the format string itself, so a brace in the name would make
            // string.Format throw a FormatException.
            return string.Format(this.Name);
        }
    }
}
