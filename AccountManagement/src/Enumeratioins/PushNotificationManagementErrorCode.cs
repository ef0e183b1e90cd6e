/*
 * Lists push-notification management outcomes with explicit values, so an uninitialised value is
 * 0, which means UnexpectedError, not Success.
 */
namespace AccountManagement.Enumeratioins
{
	public enum PushNotificationManagementErrorCode
	{
		UnexpectedError = 0,
		Success = 1,
		RequestError = 400,
		Unauthorized = 401,
		ReturnStatusCodeError = 405,
		ParameterError = 406,
		MappingError = 411,
		AppidError = 412,
		UnknownOs = 413,
		BlackBlock = 421,
		WhiteBlock = 422,
		NoUploadedFile = 431,
		InvalidFileToken = 432,
		InvalidAwsS3Settings = 433,
		MessageDidNotSend = 520,
		CommandFailed = 521
	}
}
