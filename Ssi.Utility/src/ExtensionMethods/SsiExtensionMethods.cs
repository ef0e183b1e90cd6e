using System;
using System.Collections.Generic;

namespace Ssi.Utility.ExtensionMethods
{
    public static class SsiExtensionMethods
    {
        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static string ToCommaString(this IEnumerable<int> numbers)
        {
            return numbers == null ? string.Empty : string.Join(",", numbers);
        }

        public static byte[] ToByteArray(this int value, int length)
        {
            return Utilities.IntToByteArray(value, length);
        }
    }
}
