/*
 * Represents a panel's negative acknowledgement. The base class decodes the message, and this
 * reply counts as valid only when it passes the checksum, has a length byte of 2 and carries the
 * NAK response code; otherwise its type reads as Unknown.
 */
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class NackReply : PanelReplyBase
    {
        public NackReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver){}

        protected override void ValidateReply()
        {
            MessageIsValid = (ChecksumIsValid && ReplyMessageLength == 2 && ResponseType == PanelResponseTypes.NAK);
        }

        public override ReplyTypes ReplyType
        {
            get { return (MessageIsValid) ? ReplyTypes.NackReply : ReplyTypes.Unknown; }
        }

        public override string DebugDescription()
        {
            return "NAK";
        }

        public override string ToString()
        {
            return "Nak";
        }
    }
}
