/*
 * Translates integer result codes into ResponseCodes. Small negative codes and HTTP-style statuses
 * share one mapping, so -1 and 404 both yield DeviceNotFound, and -6 and 401 both yield
 * NoAuthority.
 */
using AccountManagement.Enumeratioins;
using log4net;

namespace AccountManagement
{
    public static class DeviceResponseMapper
    {
        public static ResponseCodes Map(int response)
        {
            switch (response)
            {
                case 1:
                    return ResponseCodes.Success;
                case -1:
                    return ResponseCodes.DeviceNotFound;
                case -2:
                    return ResponseCodes.InvalidDeviceIdentifier;
                case -3:
                    return ResponseCodes.DeviceIdentifierAlreadyExists;
                case -6:
                    return ResponseCodes.NoAuthority;
                case -7:
                    return ResponseCodes.ConnectionFailure;
                case -9:
                    return ResponseCodes.DataError;

                case 400:
                    return ResponseCodes.BadRequest;
                case 401:
                    return ResponseCodes.NoAuthority;
                case 404:
                    return ResponseCodes.DeviceNotFound;

                // Anything unlisted, including 0 and 200, becomes UnexpectedError; only 1 means
                // success.
                default:
                    return ResponseCodes.UnexpectedError;
            }
        }
    }
}
