using System;

namespace Ssi.Utility
{
    public static class BitOperations
    {
        public static bool IsBitSet(byte value, int bitIndex)
        {
            return (value & (1 << bitIndex)) != 0;
        }
    }
}
