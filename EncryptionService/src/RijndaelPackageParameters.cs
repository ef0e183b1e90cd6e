/*
 * Holds one unpacked package: the padded ciphertext, its IV and the original data length. Data is
 * the first DataLength bytes of PaddedData. Equality and hashing use Data, Iv and DataLength, so
 * bytes past DataLength affect neither.
 */
using System;
using System.Linq;
using Ssi.Utility;

namespace EncryptionService
{
    public class RijndaelPackageParameters : IEquatable<RijndaelPackageParameters>
    {
        public byte[] PaddedData { get; private set; }

        /// <summary>
        /// Data is recomputed on every access, and the ushort cast reads lengths stored as negative
        /// shorts as 32768 to 65535.
        /// </summary>
        public byte[] Data => Utilities.ExtractBytes(PaddedData, 0, (ushort)DataLength); 

        public byte[] Iv { get; private set; }

        public short DataLength { get; private set; }

        public RijndaelPackageParameters(byte[] paddedData, byte[] iv, short dataLength)
        {
            PaddedData = paddedData;
            Iv = iv;
            DataLength = dataLength;
        }

        public bool Equals(RijndaelPackageParameters other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return ByteArraysEqual(other.Data, Data) && ByteArraysEqual(other.Iv, Iv) && other.DataLength == DataLength;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // This requires an exact type match, so a derived instance never equals through this
            // overload.
            if (obj.GetType() != typeof(RijndaelPackageParameters)) return false;

            return Equals((RijndaelPackageParameters)obj);
        }

        public override int GetHashCode()
        {
            unchecked // prevent exceptions if integers are too large
            {
                // This is an unchecked polynomial hash: Data {1, 2} gives 17*31+1 = 528, then
                // 528*31+2 = 16370.
                int result = Data.Aggregate(17, (hash, value) => hash * 31 + value);
                result = (result * 397) ^ Iv.Aggregate(17, (hash, value) => hash * 31 + value);
                result = (result * 397) ^ DataLength.GetHashCode();
                return result;
            }
        }

        public override string ToString()
        {
            return string.Format("PaddedData: {0}, Iv: {1}, DataLength: {2}; Data: {3}", Utilities.PrintableByteArray(PaddedData), Utilities.PrintableByteArray(Iv), DataLength, Utilities.PrintableByteArray(Data));
        }

        private static bool ByteArraysEqual(byte[] first, byte[] second)
        {
            // This also returns true when both arrays are null.
            if (ReferenceEquals(first, second)) return true;
            if (first == null || second == null) return false;
            return first.SequenceEqual(second);
        }
    }
}
