/*
 * Encrypts each message with a fixed key and a fresh random 16-byte IV, then packs the IV, the
 * original length and the ciphertext through RijndaelPackageBuilder. Decrypt unpacks that layout,
 * decrypts without removing padding, and trims the result to the stored length. The length field,
 * rather than the padding, therefore marks where the data ends.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility;

namespace EncryptionService
{
    public class RijndaelPackageEncryptionService : IEncryptionService
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly byte[] _key;
        private readonly RandomNumberGenerator _random = RandomNumberGenerator.Create();

        /// <param name="key">Encryption key to be used for each encryption</param>
        public RijndaelPackageEncryptionService(byte[] key)
        {
            if (key == null || key.Length == 0) throw new ArgumentException("key");
            _key = key;

            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("using key of {0} bytes", key.Length);
            }
        }

        /// <param name="dataToEncrypt">Data to be encrypted</param>
        public byte[] Encrypt(byte[] dataToEncrypt)
        {
            // Input is capped at 65534 bytes so the length fits the package's two-byte field.
            if (dataToEncrypt.Length > ushort.MaxValue - 1) throw new ArgumentException("Maximum data size is " + (ushort.MaxValue - 1), "dataToEncrypt");

            var iv = new byte[16];
            _random.GetBytes(iv);
            var encryptedData = RijndaelEncryption.Encrypt(dataToEncrypt, _key, iv, PaddingMode.PKCS7);
            if (Logger.IsDebugEnabled) Logger.DebugFormat("Data to encrypt: {0}; Result: {1}", Utilities.PrintableByteArray(dataToEncrypt), Utilities.PrintableByteArray(encryptedData));
            // Lengths above 32767 become negative shorts here, but their bits survive; Decrypt
            // reads them back through a ushort cast, so 40000 becomes -25536 and then 40000 again.
            return RijndaelPackageBuilder.Pack(encryptedData, iv, unchecked((short)dataToEncrypt.Length));
        }

        public byte[] Decrypt(byte[] dataToDecrypt)
        {
            var parameters = RijndaelPackageBuilder.Unpack(dataToDecrypt);
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("PackageParameters to be decrypted: {0}", parameters);
            }
            // PaddingMode.None keeps the PKCS7 padding bytes, so 5 data bytes come back as a
            // 16-byte block, of which the return line keeps the first 5.
            var decryptedData = RijndaelEncryption.Decrypt(parameters.PaddedData, _key, parameters.Iv, PaddingMode.None);

            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("Encrypted: {0}", Utilities.PrintableByteArray(parameters.Data));
                Logger.DebugFormat("Result   : {0}", Utilities.PrintableByteArray(decryptedData));
            }

            return Utilities.ExtractBytes(decryptedData, 0, (ushort)parameters.DataLength);
        }

        public EncryptionTypes EncryptionType => EncryptionTypes.RijndaelPackage;
        public IDiffieHellman DiffieHellmanKeyService => null;
    }
}
