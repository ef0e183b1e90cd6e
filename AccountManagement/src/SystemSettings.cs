/*
 * Holds the account-login failure count and the time until which login stays locked out.
 */
using System;

namespace AccountManagement
{
    public class SystemSettings
    {
        #region Constructors
        public SystemSettings()
        {
        }
        #endregion

        #region Properties
        public int ConsecutiveAccountLoginFailures { get; set; }

        public DateTime LockedOutUntil { get; set; }
        #endregion
    }
}
