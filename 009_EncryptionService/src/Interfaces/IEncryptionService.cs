namespace EncryptionService.Interfaces
{
    public interface IEncryptionService
    {
        byte[] Encrypt(byte[] dataToEncrypt);
        byte[] Decrypt(byte[] dataToDecrypt);
    }
}
