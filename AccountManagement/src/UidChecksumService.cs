/*
 * Checks that the 2 characters after a 20-character id match a one-byte checksum computed from the
 * id, and builds a remote control code from a validated string.
 */
using System;
using System.Text;
using Ssi.Utility;

namespace AccountManagement
{
    public class UidChecksumService : IUidChecksumService
    {
        public bool Validate(string uidAndChecksum)
        {
            // Characters beyond the first 22 are ignored, so longer strings can still pass.
            if (uidAndChecksum == null || uidAndChecksum.Length < 22) return false;
            
            var dsn = uidAndChecksum.Substring(0, 20);
            var checksum = uidAndChecksum.Substring(20, 2).ToCharArray();

            var dsnBytes = Encoding.ASCII.GetBytes(dsn);

            byte crc = 0;
            byte i = 0;

            // Each byte plus its position plus 0xa0 is truncated to a byte and XORed in, e.g. 'A'
            // (65) at 0 gives 225, then 'B' (66) at 1 gives 227, so crc = 225^227 = 2.
            foreach (var v in dsnBytes) {
                crc ^= (byte)(v + i + 0xa0);
                i += 1;
            }

            try {
                // The first checksum character gives the high four bits, the second the low four;
                // a conversion exception makes the result false.
                var realCheckbytes = (byte)((Utilities.CharToNibble(checksum[0]) << 4) | Utilities.CharToNibble(checksum[1]));
                return crc == realCheckbytes;
            }
            catch (Exception) {
                return false;
            }
        }

        public string GenerateRemoteControlCode(string uidAndChecksum)
        {
            if (uidAndChecksum is null)
                throw new ArgumentNullException(nameof(uidAndChecksum));

            // Lengths of 22 or 23 are accepted, despite the message.
            if (uidAndChecksum.Length < 22 || uidAndChecksum.Length > 23)
                throw new ArgumentException("Must be 22 characters", nameof(uidAndChecksum));

            return uidAndChecksum.ToConnectionPasscode();
        }
    }
}
