/*
 * Splits a decoded reply frame into a header and a payload. The header fields (address, length and
 * code) are read on demand from the first three bytes. The payload array holds every byte after
 * them. A sequence number and checksum flag are passed in by the caller and kept alongside.
 */
using RpsProtocol.PanelService.Interfaces;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class PanelReplyDetails : IPanelReplyDetails
    {
        public byte SequenceNumber { get; private set; }
        public bool ChecksumIsValid { get; private set; }
        public byte[] PanelReply { get; private set; }
        public byte Address { get { return PanelReply[0]; } }
        public byte ReplyLength { get { return PanelReply[1]; } }
        public byte ReplyCode { get { return PanelReply[2]; } }
        public byte[] ReplyData { get; private set; }

        public PanelReplyDetails(byte sequenceNumber, bool isValid, byte[] panelReply)
        {
            SequenceNumber = sequenceNumber;
            ChecksumIsValid = isValid;
            PanelReply = panelReply;
            // A frame shorter than 3 bytes gives a negative size here, and the allocation throws
            // OverflowException.
            ReplyData = new byte[panelReply.Length - 3];
            for (int i = 3; i < panelReply.Length; i++)
                ReplyData[i - 3] = panelReply[i];
        }

        public override string ToString()
        {
            // A sequence number of 10 prints as "[0A]", followed by the payload bytes.
            return string.Format("[{0:X2}]{1}", SequenceNumber, Utilities.PrintableByteArray(ReplyData));
        }
    }
}
