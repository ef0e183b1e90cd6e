using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ssi.Utility
{
    public static class Utilities
    {
        /// <summary>
        /// Hex dump for logs, e.g. "01 AB FF". A null array gives "(null)".
        /// </summary>
        public static string PrintableByteArray(this IEnumerable<byte> bytes)
        {
            if (bytes == null) return "(null)";
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// Copies length bytes from start. A length of 0 (or less) gives an empty array; bytes
        /// past the end of data are not there to copy, so the result is then shorter.
        /// </summary>
        public static byte[] ExtractBytes(this IEnumerable<byte> data, int start, int length)
        {
            if (length <= 0) return new byte[0];
            return data.Skip(start).Take(length).ToArray();
        }

        /// <summary>
        /// Maps 0-9, A-F and a-f to 0 to 15; any other character throws.
        /// </summary>
        public static int CharToNibble(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'A' && c <= 'F') return c - 'A' + 10;
            if (c >= 'a' && c <= 'f') return c - 'a' + 10;
            throw new ArgumentException("Not a hex character: '" + c + "'", "c");
        }

        /// <summary>
        /// Two hex characters per byte, high nibble first: "1D0F" gives 1D 0F. An odd trailing
        /// character is ignored.
        /// </summary>
        public static byte[] HexCharsToNibbles(string hex)
        {
            var result = new byte[hex.Length / 2];
            for (var i = 0; i < result.Length; i++)
                result[i] = (byte)((CharToNibble(hex[2 * i]) << 4) | CharToNibble(hex[2 * i + 1]));
            return result;
        }

        /// <summary>
        /// The reverse of HexCharsToNibbles: each byte as two upper-case hex characters.
        /// </summary>
        public static string NibblesToHexChars(this byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// Reads the bytes as one big-endian number, e.g. 01 2C gives 300.
        /// </summary>
        public static int PanelBytesToInt(byte[] bytes)
        {
            var result = 0;
            foreach (var b in bytes) result = (result << 8) | b;
            return result;
        }

        /// <summary>
        /// Writes value big-endian into length bytes, e.g. (300, 2) gives 01 2C.
        /// </summary>
        public static byte[] IntToByteArray(int value, int length)
        {
            var result = new byte[length];
            for (var i = length - 1; i >= 0; i--, value >>= 8) result[i] = (byte)value;
            return result;
        }

        /// <summary>
        /// Locates 1-based item offset in an MSB-first bitmap: item 1 is 0x80 of byte 0, item 9
        /// is 0x80 of byte 1.
        /// </summary>
        public static void GetByteBitmaskForOffset(int offset, out int byteIndex, out byte bitMask)
        {
            byteIndex = (offset - 1) / 8;
            bitMask = (byte)(0x80 >> ((offset - 1) % 8));
        }

        /// <summary>
        /// One bit per value, bit 0 (least significant) of byte 0 first, as BitOperations.IsBitSet
        /// reads Rps bitmaps: value 8 is bit 0 of byte 1.
        /// </summary>
        public static byte[] BoolArrayToByteArray(bool[] values)
        {
            var result = new byte[(values.Length + 7) / 8];
            for (var i = 0; i < values.Length; i++)
                if (values[i]) result[i / 8] |= (byte)(1 << (i % 8));
            return result;
        }

        /// <summary>
        /// 1-based numbers as an MSB-first bitmask just long enough for the highest number, the
        /// encoding ToIntList reads back: [1, 10] gives 80 40.
        /// </summary>
        public static byte[] IntListToByteArray(this List<int> numbers)
        {
            var result = new byte[numbers.Count == 0 ? 0 : (numbers.Max() + 7) / 8];
            foreach (var n in numbers)
            {
                int byteIndex;
                byte bitMask;
                GetByteBitmaskForOffset(n, out byteIndex, out bitMask);
                result[byteIndex] |= bitMask;
            }
            return result;
        }

        /// <summary>
        /// Each number as a big-endian word: [1, 258] gives 00 01 01 02.
        /// </summary>
        public static byte[] IntListToArrayOfWords(this List<int> numbers)
        {
            var result = new byte[numbers.Count * 2];
            for (var i = 0; i < numbers.Count; i++) IntToByteArray(numbers[i], 2).CopyTo(result, i * 2);
            return result;
        }

        /// <summary>
        /// Reads an MSB-first bitmask into ascending 1-based numbers, as DecodePointsInAreaMask
        /// does: 80 01 gives [1, 16].
        /// </summary>
        public static List<int> ToIntList(this byte[] data)
        {
            var result = new List<int>();
            for (var i = 0; i < data.Length * 8; i++)
                if ((data[i / 8] & (0x80 >> (i % 8))) != 0) result.Add(i + 1);
            return result;
        }
    }
}
