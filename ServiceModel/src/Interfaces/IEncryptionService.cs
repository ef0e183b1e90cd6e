/*
 * Declares byte-array Encrypt and Decrypt plus the type; the non-Diffie-Hellman implementations
 * here return a null key service.
 */
using ServiceModel.Enumerations;

namespace ServiceModel.Interfaces
{
    public interface IEncryptionService
    {
        byte[] Encrypt(byte[] dataToEncrypt);
        byte[] Decrypt(byte[] dataToDecrypt);
        EncryptionTypes EncryptionType { get; }
        IDiffieHellman DiffieHellmanKeyService { get; }
    }
}
