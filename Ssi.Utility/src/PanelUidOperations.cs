using System;
using System.Linq;

namespace Ssi.Utility
{
    public static class PanelUidOperations
    {
        private const int VisibleCharacters = 4;

        /// <summary>
        /// Replaces every letter or digit but the last four with '*', keeping separators, so
        /// "ABCD-EFGH-1234" becomes "****-****-1234". Null or empty input is returned as is.
        /// </summary>
        public static string ConcealUid(string uid)
        {
            if (string.IsNullOrEmpty(uid)) return uid;
            var chars = uid.ToCharArray();
            var toHide = chars.Count(char.IsLetterOrDigit) - VisibleCharacters;
            for (var i = 0; i < chars.Length && toHide > 0; i++)
            {
                if (!char.IsLetterOrDigit(chars[i])) continue;
                chars[i] = '*';
                toHide--;
            }
            return new string(chars);
        }
    }
}
