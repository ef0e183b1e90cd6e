using ServiceModel.Interfaces;
using Ssi.Utility;

namespace ServiceModel
{
    /// <summary>
    /// CRC-16 (CCITT, initial 0xFFFF) of a datagram, the checksum of the UDP Diffie-Hellman link.
    /// </summary>
    public class CheckSumCalculator : ICheckSumCalculator
    {
        public ushort Calculate(byte[] data)
        {
            return new Crc16(0xFFFF).ComputeChecksum(data);
        }
    }
}
