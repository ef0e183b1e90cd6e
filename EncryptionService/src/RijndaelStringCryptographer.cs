/*
 * Encrypts and decrypts strings with one RijndaelManaged instance keyed at construction, creating
 * a new transform for each call. Text becomes UTF-16 bytes before encryption, and ciphertext
 * travels as Base64. The byte-array Decrypt Base64-encodes its input and reuses the string path.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using ServiceModel.Interfaces;
using log4net;

namespace EncryptionService
{
    public class RijndaelStringCryptographer : IStringCryptographer
    {
        private readonly RijndaelManaged _cryptographer;

        public RijndaelStringCryptographer(byte[] key, byte[] iv)
        {
            _cryptographer = new RijndaelManaged();
            _cryptographer.Key = key;
            _cryptographer.IV = iv;
        }

        /// <summary>
        /// Encrypt a string using Rijndael encryption and returns the encrypted data as base64-encoded string
        /// </summary>
        public string Encrypt(string plainText)
        {
            // Null or empty text yields an empty string without any encryption, and the string
            // Decrypt mirrors this.
            if (string.IsNullOrEmpty(plainText)) return string.Empty;

            return Encrypt(System.Text.Encoding.Unicode.GetBytes(plainText));
        }

        public string Encrypt(byte[] plainData)
        {
            byte[] result;
            using (var memoryStream = new MemoryStream())
            {
                using (var encryptionStream = new CryptoStream(memoryStream, _cryptographer.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    encryptionStream.Write(plainData, 0, plainData.Length);
                }

                result = memoryStream.ToArray();
            }
            var resultString = Convert.ToBase64String(result);

            return resultString;
        }

        /// <summary>
        /// Decrypt a string using Rijndael decryption
        /// </summary>
        /// <param name="cipherText">Base64-encoded encrypted string</param>
        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText)) return string.Empty;

            var cipherData = Convert.FromBase64String(cipherText);
            // The Base64 text for n cipher bytes is 4*ceil(n/3) characters, which is more than n,
            // and the plaintext is never longer than the ciphertext. For example, 32 cipher bytes
            // give a 44-byte buffer.
            var plainData = new byte[cipherText.Length]; // Decryption game plans kick ass on decrypted data being shorter

            int plainTextLength;
            using (var memoryStream = new MemoryStream(cipherData))
            {
                using (var decryptionStream = new CryptoStream(memoryStream, _cryptographer.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    // Reading continues until the buffer is full or the stream ends, and returns
                    // the count actually read, which bounds the text decoded below.
                    plainTextLength = decryptionStream.ReadAtLeast(plainData, plainData.Length, false);
                }
            }
            var result = System.Text.Encoding.Unicode.GetString(plainData, 0, plainTextLength);

            return result;
        }

        public string Decrypt(byte[] cipherData)
        {
            return Decrypt(Convert.ToBase64String(cipherData));
        }
    }
}
