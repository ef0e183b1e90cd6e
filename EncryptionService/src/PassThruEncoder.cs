/*
 * Implements IEncodingService as a no-op: both methods return the very array reference they
 * receive, without copying.
 */
using ServiceModel.Interfaces;

namespace EncryptionService
{
    public class PassThruEncoder : IEncodingService
    {
        public byte[] Encode(byte[] dataToEncode)
        {
            return dataToEncode;
        }

        public byte[] Decode(byte[] dataToDecode)
        {
            return dataToDecode;
        }
    }
}
