using System;
using System.IO;
using System.Reflection;
using log4net;
using System.Security.Cryptography;
using Ssi.Utility;

namespace EncryptionService
{
    /// <summary>
    /// Sets up encryption for string data to be read by server
    /// </summary>
    public static class RijndaelEncryption
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Encrypt data using Rijndael encryption
        /// </summary>
        /// <param name="plainData">Data bytes to be encrypted</param>
        /// <param name="key">Encryption key</param>
        /// <param name="iv">Encryption iv</param>
        /// <param name="paddingMode">Padding mode</param>
        /// <returns>Encrypted data bytes</returns>
        public static byte[] Encrypt(byte[] plainData, byte[] key, byte[] iv, PaddingMode paddingMode)
        {
            if (plainData == null) throw new ArgumentNullException("plainData");
            if (key == null || key.Length == 0) throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0) throw new ArgumentNullException("iv");

            var rijndael = Rijndael.Create(); // Service provider's implementation of Rijndael isn't thread safe
            rijndael.Key = key;
            rijndael.IV = iv;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = paddingMode;
            byte[] result;
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, rijndael.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainData, 0, plainData.Length);
                }

                if (Logger.IsDebugEnabled) Logger.DebugFormat("Encryption complete");
                
                result = memoryStream.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Decrypt a string of data using Rijndael encryption
        /// </summary>
        /// <param name="cipherData">Data bytes to decrypt</param>
        /// <param name="key">Encryption key</param>
        /// <param name="iv">Encryption IV</param>
        /// <param name="paddingMode">Padding mode</param>
        /// <returns>Decrypted data bytes</returns>
        public static byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv, PaddingMode paddingMode)
        {
            if (cipherData == null) throw new ArgumentNullException("cipherData");
            if (key == null || key.Length == 0) throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0) throw new ArgumentNullException("iv");

            var rijndael = Rijndael.Create(); // Service provider's implementation of Rijndael isn't thread safe
            rijndael.Key = key;
            rijndael.IV = iv;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = paddingMode;
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("Attempting to decrypt {0} using {1} mode and {2} padding; iv: {3}", Utilities.PrintableByteArray(cipherData),
                                   rijndael.Mode, rijndael.Padding, rijndael.IV);
            }
            byte[] result;
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, rijndael.CreateDecryptor(key, iv), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(cipherData, 0, cipherData.Length);
                }

                if (Logger.IsDebugEnabled) Logger.DebugFormat("Decryption complete");
                
                result = memoryStream.ToArray();
            }

            if (Logger.IsDebugEnabled) Logger.DebugFormat("Descrypted data: {0}", Utilities.PrintableByteArray(result));
            return result;
        }
    }
}
