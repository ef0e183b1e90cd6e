/*
 * Lists account-operation outcomes, numbered implicitly from Success as 0.
 */
namespace AccountManagement.Enumeratioins
{
	public enum ResponseCodes
	{
		Success,

		UserNotFound,

		InvalidPasswordFormat,

		UserAlreadyRegistered,

		ValueTypeError,

		InvalidUserCredentials,

		UserAccountDisabled,

		InvalidDeviceIdentifier,

		DeviceIdentifierAlreadyExists,

		DeviceNotFound,

		ConnectionFailed,

		DataError,

		UnexpectedError,

		Unknown,

		NoAuthority,

		ConnectionFailure,

		BadRequest,

		AccountLockedOut,

		/// <summary>
		/// Both aliases share AccountLockedOut's value, so comparisons and switch cases cannot tell
		/// the three apart.
		/// </summary>
		AccountExistsButIsLockedOut = AccountLockedOut,

		PasswordMaximumAttemptsReached = AccountLockedOut
	}
}
