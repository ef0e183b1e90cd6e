/*
 * Represents an ACK or NAK as a panel reply built only from a success flag and a sequence number,
 * with no message bytes behind it. ResponseType is the only member that varies with the flag; the
 * rest return fixed values: zero length and checksum, four zero encoded bytes, and validity true.
 */
using ServiceModel.Enumerations;
using Ssi.Utility;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class AckOrNakReply : IPanelReply
    {
        private readonly bool _success;
        public AckOrNakReply(bool success, int sequenceNumber)
        {
            _success = success;
            SequenceNumber = sequenceNumber;
        }
        public int SequenceNumber { get; private set; }
        public int ReplyMessageLength { get { return 0; } }
        public PanelResponseTypes ResponseType { get { return _success ? PanelResponseTypes.ACK : PanelResponseTypes.NAK; } }
        public byte[] EncodedPanelReplyMessage { get { return new byte[] {0, 0, 0, 0}; } }
        /// <summary>
        /// A new details object is created on every read, passing the success flag and a fresh
        /// four-byte zero array.
        /// </summary>
        public IPanelReplyDetails ReplyDetails { get { return new PanelReplyDetails(0, _success, new byte[4]); } }
        public byte Checksum { get { return 0; } }
        public bool ChecksumIsValid { get { return true; } }
        public bool MessageIsValid { get { return true; } }
        public ReplyTypes ReplyType { get { return ReplyTypes.AckNak; } }
        public byte CalculateChecksum()
        {
            return 0x00;
        }

        public string DebugDescription()
        {
            return "CONNECT";
        }
    }
}
