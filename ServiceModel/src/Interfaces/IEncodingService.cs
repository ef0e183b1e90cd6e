/*
 * Declares a pair of byte-array transforms, implemented by the pass-through and sequence-passcode
 * encoders.
 */
namespace ServiceModel.Interfaces
{
    public interface IEncodingService
    {
        byte[] Encode(byte[] dataToEncode);
        byte[] Decode(byte[] dataToDecode);
    }
}
