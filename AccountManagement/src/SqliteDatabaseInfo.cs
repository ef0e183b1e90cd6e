/*
 * Builds a versioned SQLite file name and its full path from a folder, base name, version number
 * and suffix.
 */
using System;
using System.IO;
using ServiceModel.Enumerations;

namespace AccountManagement
{
    public class SqliteDatabaseInfo
    {
        public SqliteDatabaseInfo(string path, string baseName, int version, string suffix)
        {
            // Example: baseName "accounts", version 3, suffix ".db3" gives Name "accounts3.db3",
            // and FullName joins it to path with Path.Combine.
            Name = String.Format("{0}{1}{2}", baseName, version, suffix);
            FullName = Path.Combine(path, Name);
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public override string ToString()
        {
            return string.Format(Name);
        }
    }
}
