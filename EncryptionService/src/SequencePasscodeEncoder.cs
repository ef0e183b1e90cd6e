/*
 * Masks every byte after the first by XOR with the salt plus the first byte, leaving byte 0
 * unchanged so the mask can be rebuilt. Because XOR undoes itself, Decode is the same operation as
 * Encode.
 */
using System.Reflection;
using ServiceModel.Interfaces;
using log4net;
using Ssi.Utility;

namespace EncryptionService
{
    public class SequencePasscodeEncoder : IEncodingService
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly byte _salt;

        public SequencePasscodeEncoder(string passcode)
        {
            // Short passcodes get leading zeros up to six characters, and the salt is element 2 of
            // the HexCharsToNibbles result.
            passcode = passcode.PadLeft(6, '0');
            _salt = Utilities.HexCharsToNibbles(passcode)[2];
        }

        public byte[] Encode(byte[] dataToEncode)
        {
            if (dataToEncode == null || dataToEncode.Length <= 1) return dataToEncode;
            if (Logger.IsInfoEnabled) Logger.InfoFormat("DataToEncode: {0}", Utilities.PrintableByteArray(dataToEncode));

            var result = new byte[dataToEncode.Length];
            result[0] = dataToEncode[0];
            for (int i = 1; i < dataToEncode.Length; i++)
            {
                // For example, salt 5 with first byte 0x10 gives mask 0x15; 0x41 becomes 0x54, and
                // encoding again returns 0x41.
                result[i] = (byte)((dataToEncode[i] ^ ((byte)(_salt + dataToEncode[0]))) & 0xFF);
                if (Logger.IsInfoEnabled) Logger.InfoFormat("In: {0}; Out: {1}", dataToEncode[i], result[i]);
            }

            if (Logger.IsInfoEnabled) Logger.InfoFormat("EncodedData: {0}", Utilities.PrintableByteArray(result));

            return result;
        }

        public byte[] Decode(byte[] dataToDecode)
        {
            return Encode(dataToDecode);
        }
    }
}
