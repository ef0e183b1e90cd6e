using System;

namespace Ssi.Utility
{
    public class Crc16
    {
        private const ushort Polynomial = 0x1021;
        private readonly ushort _initialValue;

        public Crc16(ushort initialValue)
        {
            _initialValue = initialValue;
        }

        public ushort ComputeChecksum(byte[] data)
        {
            var crc = _initialValue;
            foreach (var b in data)
            {
                crc ^= (ushort)(b << 8);
                for (var i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ Polynomial) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
