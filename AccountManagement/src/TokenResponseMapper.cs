/*
 * Maps raw integer token-service response codes to ResponseCodes values.
 */
using AccountManagement.Enumeratioins;

namespace AccountManagement
{
    public static class TokenResponseMapper
    {
        public static ResponseCodes Map(int response)
        {
            // Both 1 and 200 map to Success and 400 maps to BadRequest; every other value,
            // including 0, falls to UnexpectedError.
            switch (response)
            {
                case 0x00000001:
                    return ResponseCodes.Success;
                case 200:
                    return ResponseCodes.Success;
                case 400:
                    return ResponseCodes.BadRequest;
                default:
                    return ResponseCodes.UnexpectedError;
            }
        }
    }
}
