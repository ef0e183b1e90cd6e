/*
 * Implements IStringCryptographer without any encryption. The string overloads return their
 * argument unchanged, while both byte-array overloads, Encrypt and Decrypt alike, return the
 * Base64 text of the bytes.
 */
using System;
using ServiceModel.Interfaces;
using log4net;

namespace EncryptionService
{
    public class PassThruStringCryptographer : IStringCryptographer
    {
        public string Encrypt(string stringToEncrypt)
        {
            return stringToEncrypt;
        }

        public string Encrypt(byte[] plainData)
        {
            return Convert.ToBase64String(plainData);
        }

        public string Decrypt(string stringToDecrypt)
        {
            return stringToDecrypt;
        }

        public string Decrypt(byte[] cipherData)
        {
            return Convert.ToBase64String(cipherData);
        }
    }
}
