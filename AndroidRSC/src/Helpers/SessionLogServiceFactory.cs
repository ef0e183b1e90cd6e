/*
 * Returns a session log service chosen by a type string, creating each kind at most once and
 * reusing it on later calls. "db" gives the SQLite service, "inmemory" gives the in-memory one,
 * and any other value, including null, gives the null service.
 */
using BrivaTia.Model.Models;

namespace AndroidRSC.Helpers
{
    public static class SessionLogServiceFactory
    {
        private static SqliteSessionLogService _sqliteSessionLogService;
        private static InMemorySessionLogService _inMemorySessionLogService;
        private static NullSessionLogService _nullSessionLogService;
        public static ISessionLogService Make(string type)
        {
            switch (type)
            {
                case "db":
                    return _sqliteSessionLogService ?? (_sqliteSessionLogService = new SqliteSessionLogService());
                case "inmemory":
                    return _inMemorySessionLogService ?? (_inMemorySessionLogService = new InMemorySessionLogService());
                default:
                    return _nullSessionLogService ?? (_nullSessionLogService = new NullSessionLogService());
            }
        }
    }
}
