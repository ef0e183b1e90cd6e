/*
 * Declares storage for login failures: failed attempts per panel with unlock times, and an
 * account-wide consecutive-failure counter whose increment returns a SystemSettings.
 */
using System;

namespace AccountManagement
{
	/// <summary>
	/// Login failure repository interface.
	/// </summary>
	public interface ILoginFailureRepository
    {
        void DeleteByPanelIdentifier(string panelIdentifier);
        void Save(FailedLoginAttempt failedLoginAttempt);
        DateTime GetUnlockTime(string panelIdentifier);
        void ResetConsecutiveAccountLoginFailures();
        SystemSettings IncrementConsecutiveAccountLoginFailures();
        DateTime GetAccountUnlockTime();

        int LockoutMinutes { get; }
    }
}
