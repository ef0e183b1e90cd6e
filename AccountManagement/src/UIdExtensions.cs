/*
 * Splits a combined id string into its first 20 characters, the next 2 checksum characters, or
 * both (22); shorter input makes Substring throw.
 */
namespace AccountManagement
{
    public static class UIdExtensions
    {
        public static string ExtractUid(this string from)
        {
            return from.Substring(0, 20);
        }

        public static string ExtractChecksum(this string from)
        {
            return from.Substring(20, 2);
        }

        public static string ExtractUidAndChecksum(this string from)
        {
            return from.Substring(0, 22);
        }
    }
}
