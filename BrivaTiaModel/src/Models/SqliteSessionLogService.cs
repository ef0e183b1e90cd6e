using System;
using System.Collections.Generic;
using System.Linq;
using BrivaTia.Model.CertificateRepository;
using BrivaTia.Model.Migration;
using SQLite;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// Session log kept in a SQLite database, so it outlives the process. The parameterless
    /// constructor uses SessionLog1.db3 in the user's personal folder.
    /// </summary>
    public class SqliteSessionLogService : SessionLogServiceBase
    {
        private readonly SQLiteConnection _db;

        public SqliteSessionLogService()
            : this(new SqliteDatabaseInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "SessionLog", new DataVersion(1), ".db3").FullName)
        {
        }

        public SqliteSessionLogService(string databasePath) : base(1)
        {
            _db = new SQLiteConnection(databasePath, storeDateTimeAsTicks: true);
            _db.CreateTable<LogMessage>();
        }

        protected override void Store(LogMessage logMessage)
        {
            _db.Insert(logMessage);
        }

        protected override void ClearStore()
        {
            _db.DeleteAll<LogMessage>();
        }

        protected override List<LogMessage> Load()
        {
            return _db.Table<LogMessage>().OrderBy(m => m.Id).ToList();
        }
    }
}
