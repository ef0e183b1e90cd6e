/*
 * One failed login against a panel; LoginFailureRepository stamps Timestamp and stores the row in
 * SQLite.
 */
using System;

namespace AccountManagement
{
    public class FailedLoginAttempt
    {
        public string PanelIdentifier { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
