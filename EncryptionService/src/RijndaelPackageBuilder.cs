using System;

namespace EncryptionService
{
    public static class RijndaelPackageBuilder
    {
        public static byte[] Pack(RijndaelPackageParameters parameters)
        {
            return Pack(parameters.PaddedData, parameters.Iv, parameters.DataLength);
        }

        /// <summary>
        /// Pack cipher text, iv, and unencrypted data length into a single byte array
        /// </summary>
        /// <param name="encryptedData">Encrypted data</param>
        /// <param name="iv">Initialization Vector used for encryption</param>
        /// <param name="unencryptedDataLength">Data length of unencrypted data</param>
        /// <returns>A byte array with format: [[16 bytes][2 Bytes][#Bytes]] == [[iv][length][encryptedData]]</returns>
        public static byte[] Pack(byte[] encryptedData, byte[] iv, short unencryptedDataLength)
        {
            if (encryptedData == null || encryptedData.Length == 0 || encryptedData.Length % 16 != 0) throw new ArgumentException("encryptedData ");
            if (iv == null || iv.Length != 16) throw new ArgumentException("iv");

            int totalLength = iv.Length + encryptedData.Length + 2;
            var package = new byte[totalLength];
            iv.CopyTo(package, 0);
            package[16] = Convert.ToByte((unencryptedDataLength >> 8) & 0xFF);
            package[17] = Convert.ToByte(unencryptedDataLength & 0xFF);
            encryptedData.CopyTo(package, 18);
            return package;
        }

        /// <summary>
        /// Extract paddedData, iv, and unencrypted default length from the package received
        /// </summary>
        /// <returns>Package Parameters</returns>
        public static RijndaelPackageParameters Unpack(byte[] package)
        {
            if (package == null || package.Length == 0) throw new ArgumentException("package");

            // Parse the package into parameters
            var iv = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                iv[i] = package[i];
            }
            var dataLength = unchecked((short)(package[16] * 256 + package[17]));
            int encryptedDataLength = package.Length - 18;
            var data = new byte[encryptedDataLength];
            for (int i = 0; i < encryptedDataLength; i++)
            {
                data[i] = package[i + 18];
            }

            return new RijndaelPackageParameters(data, iv, dataLength);
        }
    }
}
