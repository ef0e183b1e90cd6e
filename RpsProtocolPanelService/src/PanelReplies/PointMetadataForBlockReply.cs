/*
 * Parses the metadata for the eight points of one block, using the payload size to tell which
 * layout it has. A 600-byte payload is split straight into eight 75-byte records with named
 * fields. The 112-, 120- and 160-byte layouts are first brought to the 160-byte form, eight
 * 20-byte slots, by chaining the conversions in the Data Conversion region. Each slot then goes to
 * a PointMetadataReply as raw bytes. Points are numbered blockNumber * 8 + i, so block 2 covers
 * points 16 to 23.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using log4net;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies.ReplyModel;
using ServiceModel.Enumerations;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class PointMetadataForBlockReply : PanelReplyBase
    {
        /// <summary>
        /// Payload sizes for each layout, each made of eight equal records: 112 = 8 × 14, 120 = 8 ×
        /// 15, 160 = 8 × 20 and 600 = 8 × 75.
        /// </summary>
        private const int PreGv3Step2Length = 112;
        private const int Gv3Step2Length = 120;
        private const int Gv4Step3Length = 160;
        private const int BytesPerPoint = 20;
        private const int Step4Length = 600;
        private const int Step4BytesPerPoint = 75;

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IList<PointMetadataReply> _pointMetadataReplyList = new List<PointMetadataReply>();

        public PointMetadataForBlockReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver, byte blockNumber) : base(encryptedDataMessage, firmwareDriver)
        {
            if (Logger.IsInfoEnabled)
                Logger.InfoFormat("PointMetadataForBlockReply.Length = {0}", ReplyDetails.ReplyData.Length);

            // The 600-byte layout is checked first and returns early, so it skips both the
            // conversion path and the 20-byte slicing below.
            if (ReplyDetails.ReplyData.Length == Step4Length)
            {
                HandleStep4Data(blockNumber, ReplyDetails.ReplyData);
                return;
            }

            byte[] dataBlock;
            switch (ReplyDetails.ReplyData.Length)
            {
                case PreGv3Step2Length:
                    dataBlock = ConvertToGv4Step3Format(ConvertToGv3Step2Format(ReplyDetails.ReplyData));
                    break;

                case Gv3Step2Length:
                    dataBlock = ConvertToGv4Step3Format(ReplyDetails.ReplyData);
                    break;

                case Gv4Step3Length:
                    dataBlock = ReplyDetails.ReplyData;
                    break;

                default:
                    // Any other size throws, after the base constructor has already set
                    // MessageIsValid.
                    throw new ArgumentException("Error in reply to RequestPointMetaData: should contain 112, 120 or 160 bytes.");
            }

            if (Logger.IsDebugEnabled)
                Logger.DebugFormat("Parsing out point metadata for each block");

            for (var i = 0; i < 8; i++)
            {
                // Metadata reply
                var metadataBytes = new byte[BytesPerPoint];
                for (var j = 0; j < metadataBytes.Length; j++)
                    metadataBytes[j] = dataBlock[i * 20 + j];
                var pointMetadataReply = new PointMetadataReply(blockNumber * 8 + i, metadataBytes);

                _pointMetadataReplyList.Add(pointMetadataReply);
            }
        }

        /// <summary>
        /// Copies out each point's 75 bytes, then reads the fields. The area comes from byte 1, the
        /// point index from the low 5 bits of byte 2, the debounce count from byte 8 and the relay
        /// code from byte 9. The RF id comes from bytes 15 to 18 as hex characters, and the text
        /// from bytes 10 to 41.
        /// </summary>
        private void HandleStep4Data(byte blockNumber, byte[] replyData)
        {
            // Metadata reply
            for (var i = 0; i < 8; i++)
            {
                var metadataBytes = new byte[Step4BytesPerPoint];
                for (var j = 0; j < metadataBytes.Length; j++)
                    metadataBytes[j] = replyData[i * Step4BytesPerPoint + j];

                var pointMetadataReply = new PointMetadataReply(blockNumber * 8 + i)
                {
                    AreaNumber = metadataBytes[1],
                    DebounceCount = metadataBytes[8],
                    PointIndexCode = metadataBytes[2] & 0x1F,
                    RelayCode = metadataBytes[9],
                    RfId = metadataBytes.ExtractBytes(15, 4).NibblesToHexChars()
                };
                var rawBytes = metadataBytes.ExtractBytes(10, 32);
                // Latin-1 is converted to UTF-8 and then decoded, so each raw byte becomes one
                // character with the same code point; for example, 0xE9 becomes 'é'.
                var latin1Bytes = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, rawBytes); // Allows us to access the foreign characters the panel sends up
                pointMetadataReply.PointText = Encoding.UTF8.GetString(latin1Bytes);

                _pointMetadataReplyList.Add(pointMetadataReply);
            }
        }

        public ReadOnlyCollection<PointMetadataReply> PointMetadataReplyList
        {
            get { return new ReadOnlyCollection<PointMetadataReply>(_pointMetadataReplyList); }
        }

        protected override void ValidateReply()
        {
            // No length byte is checked here; the constructor checks the payload size instead.
            MessageIsValid = (ChecksumIsValid && ResponseType == PanelResponseTypes.OutputStatusReply);
        }

        public override ReplyTypes ReplyType
        {
            get { return (MessageIsValid) ? ReplyTypes.PointMetadataForBlockReply : ReplyTypes.Unknown; }
        }

        public override string DebugDescription()
        {
            return "Point Meta Data for Block Reply";
        }

        #region Data Conversion

        /* Please note that if there exists both pre GV3 conversion and GV4 conversion, this functions MUST be run before GV4 conversion.
           Because this function would convert daata into GV3 format */
        private static byte[] ConvertToGv3Step2Format(byte[] preGv3Step2Data)
        {
            if (preGv3Step2Data.Length != PreGv3Step2Length)
                throw new ArgumentException(string.Format("Should be {0} bytes, was {1} bytes", PreGv3Step2Length, preGv3Step2Data.Length), "preGv3Step2Data");

            var temp = new List<byte>();
            for (var i = 0; i < 8; i++)
            {
                // Each 14-byte source chunk becomes 15 bytes: the type byte, the area byte split
                // into its upper 3 bits and lower 5 bits, and the 12 label bytes. For example,
                // area byte 0x2B gives 1 and 11. Point 3's chunk starts at 3 * 112 / 8 = 42.
                var preGv2Offset = i * PreGv3Step2Length / 8;                                               // Where does the next chunk start?
                temp.Add(preGv3Step2Data[preGv2Offset]);                                                    // Point Type
                temp.Add((byte) ((preGv3Step2Data[preGv2Offset + 1] & 0xE0) >> 5));                         // Area Number (Upper 3 bits)
                temp.Add((byte) (preGv3Step2Data[preGv2Offset + 1] & 0x1F));                                // Area Number (Lower 5 bits)
                temp.AddRange(preGv3Step2Data.ExtractBytes(preGv2Offset + 2, 12));                          // Point Label

                if (Logger.IsDebugEnabled)
                    Logger.DebugFormat("Converted preGv2Step2 {0} to {1}", preGv3Step2Data.ExtractBytes(preGv2Offset, 14), temp.ExtractBytes(i * 15, 15));
            }

            return temp.ToArray();
        }

        private static byte[] ConvertToGv4Step3Format(byte[] gv3Step2Data)
        {
            if (gv3Step2Data.Length != Gv3Step2Length)
                throw new ArgumentException(string.Format("Should be {0} bytes, was {1} bytes", Gv3Step2Length, gv3Step2Data.Length), "gv3Step2Data");

            var outputArray = new byte[Gv4Step3Length];
            for (var i = 0; i < 8; i++)
            {
                // Each 15-byte record is copied to the start of a 20-byte slot. The last 5 bytes
                // of each slot stay zero, so the output is 160 bytes.
                Array.Copy(gv3Step2Data, i * Gv3Step2Length / 8, outputArray, i * Gv4Step3Length / 8, 15);
                if (Logger.IsDebugEnabled)
                    Logger.DebugFormat("Converted gv3Step2Data {0} to {1}", gv3Step2Data.ExtractBytes(i * Gv3Step2Length / 8, 15), outputArray.ExtractBytes(i * Gv4Step3Length / 8, BytesPerPoint));
            }

            return outputArray;
        }

        #endregion


        public override string ToString()
        {
            return "Point Meta Data for Block Reply";
        }
    }
}
