/*
 * Interprets a panel's acknowledgement reply, which PanelReplyBase builds from the message bytes
 * and the firmware driver, and exposes flag bits from its first data byte. Validation requires a
 * valid checksum, a reply length of 3 and an ACK response, and ReplyType reports Invalid
 * otherwise.
 */
using ServiceModel.Enumerations;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class AckReply : PanelReplyBase
    {
        public bool CallBackPanel
        {
            get { return (ReplyDetails.ReplyData[0] & 0x01) == 0x01; }
        }

        public bool NewAlarmEventInPanel
        {
            // True only when the low three bits are all set, so 0x07 or 0x0F qualify but 0x05 does
            // not, and any true result here also makes CallBackPanel true.
            get { return (ReplyDetails.ReplyData[0] & 0x07) == 0x07; }
        }

        #region Overrides

        public AckReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver)
            : base(encryptedDataMessage, firmwareDriver)
        {

        }

        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid && ReplyMessageLength == 3 && ResponseType == PanelResponseTypes.ACK;
        }

        public override ReplyTypes ReplyType
        {
            get
            {
                if (!MessageIsValid) return ReplyTypes.Invalid;
                return ReplyTypes.Acknowledgement;
            }
        }

        public override string DebugDescription()
        {
            return "ACK";
        }

        #endregion

        public override string ToString()
        {
            return string.Format("Call back panel: {0}; New alarm event in panel {1}", CallBackPanel, NewAlarmEventInPanel);
        }
    }
}
