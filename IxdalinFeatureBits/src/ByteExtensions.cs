using System;

namespace Ixdalin.FeatureBits
{
	/// <summary>
	/// Bit helpers that number bits 1 to 8 from the most significant bit, so bit 1 is 0x80 and bit
	/// 8 is 0x01.
	/// </summary>
	public static class ByteExtensions
	{
		public static bool IsBitOn(this Byte b, int bitNumber)
		{
			if (bitNumber < 1 | bitNumber > 8)
				throw new ArgumentOutOfRangeException("bitNumber", "Bit number must be 1 to 8");

			int shiftValue = GetShiftValue(bitNumber);
			return (b & (1 << shiftValue)) != 0;
		}

		/// <summary>
		/// Returns a new byte; the input byte is not modified.
		/// </summary>
		public static Byte SetBitOn(this Byte b, int bitNumber)
		{
			if (bitNumber < 1 | bitNumber > 8)
				throw new ArgumentOutOfRangeException("bitNumber", "Bit number must be 1 to 8");

			int shiftValue = GetShiftValue(bitNumber);
			return (Byte) (b | (1 << shiftValue));
		}

		public static Byte SetBitOff(this Byte b, int bitNumber)
		{
			if (bitNumber < 1 | bitNumber > 8)
				throw new ArgumentOutOfRangeException("bitNumber", "Bit number must be 1 to 8");

			int shiftValue = GetShiftValue(bitNumber);
			return (Byte) (b & ~(1 << shiftValue));
		}

		private static int GetShiftValue(int bitNumber)
		{
			/*
			 * Bits are numbered 1 through 8 starting at the most significant bit.
			 * We need to flip the order for shift math. This will calculate the
			 * necessary shift value.
			 */

			return bitNumber + ((bitNumber - 4) * -2);
		}
	}
}
