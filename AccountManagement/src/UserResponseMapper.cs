/*
 * Turns a portal's integer result into a ResponseCodes value, collapsing several codes into one
 * outcome.
 */
using AccountManagement.Enumeratioins;

namespace AccountManagement
{
    public static class UserResponseMapper
    {
        // From Smart portal team
        // 0 : ERR_COMMON
        // 1 : SUCCESS
        // -1 : INVALID_USER
        // -2 : SYSTEM_IS_BUSY
        // -3 : INVALID_PASSWORD_FORMAT
        // -4 : ALREADY_REGISTERED
        // -5 : CONFIRM DISAGREE
        // -6 : VALUE TYPE ERROR
        // 400 = Bad Request
        // 401 = Unauthorized
        // 404 = not found
        public static ResponseCodes Map(int response)
        {
            // -1 and 404 both give UserNotFound, while 0, -2, -5 and any unlisted value give
            // UnexpectedError.
            switch (response)
            {
                case 0: return ResponseCodes.UnexpectedError;
                case 1: return ResponseCodes.Success;
                case -1: return ResponseCodes.UserNotFound;
                case -2: return ResponseCodes.UnexpectedError;
                case -3: return ResponseCodes.InvalidPasswordFormat;
                case -4: return ResponseCodes.UserAlreadyRegistered;
                case -6: return ResponseCodes.ValueTypeError;
                case 400: return ResponseCodes.BadRequest;
                case 401: return ResponseCodes.NoAuthority;
                case 404: return ResponseCodes.UserNotFound;
                default: return ResponseCodes.UnexpectedError;
            }
        }
    }
}
