/*
 * Implements IEncryptionService with no transformation. Encrypt and Decrypt return the input array
 * itself, the type reports PassThru, and the key service is null.
 */
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace EncryptionService
{
    public class PassThruEncryptionService : IEncryptionService
    {
        public byte[] Encrypt(byte[] dataToEncrypt)
        {
            return dataToEncrypt;
        }

        public byte[] Decrypt(byte[] dataToDecrypt)
        {
            return dataToDecrypt;
        }

        public EncryptionTypes EncryptionType => EncryptionTypes.PassThru;
        public IDiffieHellman DiffieHellmanKeyService => null;
    }
}
