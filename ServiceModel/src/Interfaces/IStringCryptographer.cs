namespace ServiceModel.Interfaces
{
    public interface IStringCryptographer
    {
        /// <summary>
        /// Encrypt a string using Rijndael encryption and returns the encrypted data as base64-encoded string
        /// </summary>
        string Encrypt(string plainText);

        string Encrypt(byte[] plainData);

        /// <summary>
        /// Decrypt a string using Rijndael decryption
        /// </summary>
        /// <param name="cipherText">Base64-encoded encrypted string</param>
        string Decrypt(string cipherText);

        string Decrypt(byte[] cipherData);
    }
}
