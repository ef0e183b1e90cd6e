using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace EncryptionService
{
    /// <summary>
    /// Bytes become text under the chosen StringEncoding before Rijndael encryption, so both ends
    /// need the same key, IV and StringEncoding to round-trip.
    /// </summary>
    public class RijndaelEncryptionService : IEncryptionService
    {
        /// <summary>
        /// Encryption key
        /// </summary>
        public byte[] Key { get; private set; }

        /// <summary>
        /// Encryption iv
        /// </summary>
        public byte[] Iv { get; private set; }

        /// <summary>
        /// How to encode the unencrypted data into strings
        /// </summary>
        public StringEncoding Encoding { get; private set; }

        public RijndaelEncryptionService(byte[] key, byte[] iv, StringEncoding encoding)
        {
            // Empty arrays are rejected like null. Key and IV sizes are checked only later, when
            // RijndaelManaged is given them.
            if (key == null || key.Length == 0) throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0) throw new ArgumentNullException("iv");

            // Arrays are kept by reference, so later changes to the caller's array alter this
            // instance's key or IV.
            Key = key;
            Iv = iv;
            Encoding = encoding;
        }

        /// <summary>
        /// Encrypt a data using rijndael encryption, using constructor specified settings for key, iv, and encoding
        /// </summary>
        /// <param name="dataToEncrypt">Data to encrypt</param>
        /// <returns>Encrypted data</returns>
        public byte[] Encrypt(byte[] dataToEncrypt)
        {
            if (dataToEncrypt == null) throw new ArgumentNullException("dataToEncrypt");

            // An Encoding outside the four cases leaves this empty, so empty text gets encrypted.
            // Input must be valid text in the chosen encoding to round-trip; Base64 accepts any
            // bytes.
            var dataToEncryptString = string.Empty;
            switch (Encoding)
            {
                case StringEncoding.Base64:
                    dataToEncryptString = Convert.ToBase64String(dataToEncrypt);
                    break;
                case StringEncoding.Ascii:
                    var ascii = new ASCIIEncoding();
                    dataToEncryptString = ascii.GetString(dataToEncrypt);
                    break;
                case StringEncoding.Utf8:
                    var utf8 = new UTF8Encoding();
                    dataToEncryptString = utf8.GetString(dataToEncrypt);
                    break;
                case StringEncoding.Unicode:
                    var unicode = new UnicodeEncoding();
                    dataToEncryptString = unicode.GetString(dataToEncrypt);
                    break;
            }

            MemoryStream encryptedMessage;
            RijndaelManaged rijAlg = null;
            try
            {
                // Key must be 16, 24 or 32 bytes and IV 16 bytes (the default block size), or the
                // setter throws.
                rijAlg = new RijndaelManaged { Key = Key, IV = Iv };

                // Create an encryptor to perform the stream transform.
                var encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for encryption.
                encryptedMessage = new MemoryStream();
                // The final padded block is only written when this stream is disposed, so ToArray
                // must come after it. For example, 3 input bytes become 4 Base64 characters, which
                // pad to one 16-byte block.
                using (CryptoStream csEncrypt = new CryptoStream(encryptedMessage, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        //Write all data to the stream.
                        swEncrypt.Write(dataToEncryptString);
                    }
                }
            }
            finally
            {
                // Clears key material even if encryption throws.
                if (rijAlg != null)
                    rijAlg.Clear();
            }

            return encryptedMessage.ToArray();
        }

        /// <summary>
        /// Decrypts a string of encrypted and encoded data
        /// </summary>
        /// <param name="dataToDecrypt">Data to decrypt and decode</param>
        /// <returns>Decrypted and decoded data</returns>
        /// <remarks>Uses the constructor-set encoding</remarks>
        public byte[] Decrypt(byte[] dataToDecrypt)
        {
            if (dataToDecrypt == null) throw new ArgumentNullException("dataToDecrypt");

            string decryptedBytes;

            RijndaelManaged rijAlg = null;
            try
            {
                rijAlg = new RijndaelManaged { Key = Key, IV = Iv };

                // Create a decrytor to perform the stream transform.
                var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption.
                using (var msDecrypt = new MemoryStream(dataToDecrypt))
                {
                    // A wrong key, IV or corrupted data can surface here as a
                    // CryptographicException during the read.
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // Reads as UTF-8 by default, matching the StreamWriter used in Encrypt.
                        using (var srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream and place them in a string.
                            decryptedBytes = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            finally
            {
                if (rijAlg != null)
                    rijAlg.Clear();
            }

            var unencrypteDataBytes = new byte[0];
            switch (Encoding)
            {
                case StringEncoding.Base64:
                    // Throws FormatException if the text is not Base64, e.g. data encrypted under
                    // another StringEncoding.
                    unencrypteDataBytes = Convert.FromBase64String(decryptedBytes);
                    break;
                case StringEncoding.Ascii:
                    var ascii = new ASCIIEncoding();
                    unencrypteDataBytes = ascii.GetBytes(decryptedBytes);
                    break;
                case StringEncoding.Utf8:
                    var utf8 = new UTF8Encoding();
                    unencrypteDataBytes = utf8.GetBytes(decryptedBytes);
                    break;
                case StringEncoding.Unicode:
                    var unicode = new UnicodeEncoding();
                    unencrypteDataBytes = unicode.GetBytes(decryptedBytes);
                    break;
            }

            return unencrypteDataBytes;
        }

        public EncryptionTypes EncryptionType => EncryptionTypes.RijndaelPackage;
        public IDiffieHellman DiffieHellmanKeyService => null;

        /// <summary>
        /// Specifies how the unencrypted data should be encoded into strings for encrypting
        /// </summary>
        public enum StringEncoding
        {
            Base64 = 0,
            Ascii = 1,
            Utf8 = 2,
            Unicode = 3
        }
    }
}
