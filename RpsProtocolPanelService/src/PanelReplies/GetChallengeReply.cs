/*
 * Exposes the four challenge bytes from a panel's get-challenge reply, both one at a time and as
 * an array. Validation requires a valid checksum, a simple response and a reply length of 6.
 */
using ServiceModel.Enumerations;
using Ssi.Utility;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class GetChallengeReply : PanelReplyBase
    {
        /// <summary>
        /// C1 to C4 index data bytes 0 to 3 directly and don't consult MessageIsValid, so callers
        /// should check validity before reading them.
        /// </summary>
        public byte C1 { get { return ReplyDetails.ReplyData[0]; }}
        public byte C2 { get { return ReplyDetails.ReplyData[1]; }}
        public byte C3 { get { return ReplyDetails.ReplyData[2]; }}
        public byte C4 { get { return ReplyDetails.ReplyData[3]; }}

        public byte[] ChallengeBytes
        {
            // Holds the same four bytes as C1 to C4, in that order, copied into an array by
            // ExtractBytes.
            get { return ReplyDetails.ReplyData.ExtractBytes(0, 4);}
        }

        #region Overrides

        public GetChallengeReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver): base(encryptedDataMessage, firmwareDriver)
        {

        }

        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid && ResponseType == PanelResponseTypes.SimpleResponse && ReplyMessageLength == 6;
        }

        public override string DebugDescription()
        {
            return string.Format("GetChallenge Reply: {0} {1} {2} {3}", C1, C2, C3, C4);
        }
        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.GetChallenge : ReplyTypes.Invalid; }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("GetChallenge Reply: {0} {1} {2} {3}", C1, C2, C3, C4);
        }
        
    }
}
