/*
 * Cuts a null-terminated string at its first null character, throwing ArgumentException if the
 * string has none.
 */
using System;
using System.Text;

namespace Mode2Protocol.PanelService
{
    public static class StringExtensions
    {
        private static string _nullCharacter = Encoding.ASCII.GetString(new byte[1]);

        public static String TruncateNullTerminatedString(this String nullTerminatedString)
        {
           // Ordinal search finds the first '\0'; "AB\0CD" yields "AB", and a leading null yields
           // an empty string.
           var terminatorIndex = nullTerminatedString.IndexOf(_nullCharacter, StringComparison.Ordinal);
           if (terminatorIndex < 0)
               throw new ArgumentException("Input should conatin a null", nameof(nullTerminatedString));
           return nullTerminatedString.Substring(0, terminatorIndex);
        }
    }
}
