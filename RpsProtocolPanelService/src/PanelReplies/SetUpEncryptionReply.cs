/*
 * Exposes the two fields of the encryption set-up reply: a 128-byte public key at the start of the
 * payload and a 4-byte salt right after it. Both are sliced from ReplyData on each access.
 */
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class SetUpEncryptionReply : PanelReplyBase
    {
        public SetUpEncryptionReply(byte[] encodedDataMessage, IFirmwareDriver firmwareDriver) : base(encodedDataMessage, firmwareDriver)
        {
        }

        public byte[] PublicKey
        {
            get { return ReplyDetails.ReplyData.ExtractBytes(0, 128); }
        }

        public byte[] Salt
        {
            get { return ReplyDetails.ReplyData.ExtractBytes(128, 4); }
        }

        protected override void ValidateReply()
        {
            // A length byte of 134 goes with a 132-byte payload, which is 128 bytes of key plus 4
            // bytes of salt.
            MessageIsValid = (ChecksumIsValid && ResponseType == PanelResponseTypes.OutputStatusReply && ReplyMessageLength == 134);
        }

        public override string DebugDescription()
        {
            return string.Format("SetupEncryption Reply");
        }

        public override ReplyTypes ReplyType
        {
             // Returned whether or not MessageIsValid is set, so the type alone says nothing about
             // validity; MessageIsValid carries that.
             get { return ReplyTypes.SetUpEncryptionReply;}
        }
    }
}
