/*
 * Encrypts and decrypts message frames through the injected IDiffieHellman key service, and byte 0
 * of each frame is never passed through the cipher. On encrypt, byte 0 is copied to index 2 so it
 * travels inside the encrypted body, and the output header becomes XIVS. On decrypt, AdjustRivs
 * first compares the header with RIVS plus the chunk count, then byte 0 is restored from decrypted
 * index 2.
 */
using System;
using System.Reflection;
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility;

namespace EncryptionService
{
    public class DiffieHellmanEncryptionService : IEncryptionService
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const byte SequenceIndex = 2;

        public DiffieHellmanEncryptionService(IDiffieHellman diffieHellmanKeyService)
        {
            DiffieHellmanKeyService = diffieHellmanKeyService;
        }

        public byte[] Encrypt(byte[] dataToEncrypt)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("Encrypting bytes: {0}", Utilities.PrintableByteArray(dataToEncrypt));
            }

            var encryptedData = new byte[dataToEncrypt.Length];
            // This writes into the caller's array and needs at least three bytes; whatever index 2
            // held before is replaced.
            dataToEncrypt[SequenceIndex] = dataToEncrypt[0];
            // The cipher output for the Length - 1 body bytes must fit from index 1 onward, or
            // CopyTo throws.
            DiffieHellmanKeyService.Encrypt(Utilities.ExtractBytes(dataToEncrypt, 1,
                dataToEncrypt.Length - 1)).CopyTo(encryptedData, 1);
            encryptedData[0] = DiffieHellmanKeyService.XIVS;

            if (Logger.IsInfoEnabled) Logger.InfoFormat("Encrypted data: {0}", Utilities.PrintableByteArray(encryptedData));

            return encryptedData;
        }

        public byte[] Decrypt(byte[] dataToDecrypt)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.InfoFormat("Decrypting bytes: {0}", Utilities.PrintableByteArray(dataToDecrypt));
            }

            var decryptedData = new byte[dataToDecrypt.Length];
            // This must run before the body is decrypted, so the key service's RIVS matches the
            // header.
            AdjustRivs(dataToDecrypt, DiffieHellmanKeyService.RIVS);
            DiffieHellmanKeyService.Decrypt(Utilities.ExtractBytes(dataToDecrypt, 1, dataToDecrypt.Length - 1)).CopyTo(decryptedData, 1);
            // Byte 0 comes back from index 2, where Encrypt placed it inside the cipher body.
            decryptedData[0] = decryptedData[SequenceIndex];

            if (Logger.IsInfoEnabled) Logger.InfoFormat("Resulting decrypted bytes: {0}", Utilities.PrintableByteArray(decryptedData));

            return decryptedData;
        }

        public EncryptionTypes EncryptionType => EncryptionTypes.DiffieHellman;

        public IDiffieHellman DiffieHellmanKeyService { get; private set; }

        private void AdjustRivs(byte[] dataToDecrypt, byte storedRivs)
        {
            var unencryptedDataLength = dataToDecrypt.Length - 1;
            var headerRivs = dataToDecrypt[0];
            // This is ceiling division: 20 body bytes with a CHUNKSIZE of 8 give (20 + 7) / 8 = 3
            // chunks.
            var numberOfChunks =
                (byte)
                ((unencryptedDataLength + (DiffieHellmanKeyService.CHUNKSIZE - 1)) / DiffieHellmanKeyService.CHUNKSIZE);
            var encryptedRivs = (byte)(storedRivs + numberOfChunks);

            if (headerRivs == encryptedRivs)
            {
                return;
            }

            if (Logger.IsInfoEnabled) Logger.InfoFormat("Lost messages. Need to adjust IVS");

            // Either branch yields (headerRivs - numberOfChunks - storedRivs) modulo 256. For
            // example, storedRivs 10 with 3 chunks gives 3 for header 16, but 254 for header 11.
            var rivAdjustment = encryptedRivs > headerRivs ? (byte)((-storedRivs + (byte)((byte)(headerRivs - numberOfChunks))) & 0xFF) : (byte)((byte)(headerRivs - numberOfChunks) - storedRivs);
            // Values under 128 are applied as a forward gap. Larger ones are only logged, and
            // decryption continues unadjusted.
            if (rivAdjustment < 128)
            {
                DiffieHellmanKeyService.AdjustRIV((byte)rivAdjustment);
            }
            else if (Logger.IsErrorEnabled) Logger.ErrorFormat("Adjust IVS is bigger than 128 ({0}). Can't fix.", rivAdjustment);
            return;
        }
    }
}
