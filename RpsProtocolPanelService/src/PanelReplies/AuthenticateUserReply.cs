/*
 * Reads a panel's answer to a user authentication request: a validity flag in the first data byte
 * and a two-byte user index after it. Validation requires a valid checksum, a simple response and
 * a reply length of 5.
 */
using ServiceModel.Enumerations;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class AuthenticateUserReply : PanelReplyBase
    {
        public bool UserIsValid { get{ return ReplyDetails.ReplyData[0] == 0x01; }}
        /// <summary>
        /// The index is big-endian in data bytes 1 and 2, so 0x01 0x2C gives 1*256 + 44 = 300; when
        /// the flag isn't 0x01 those bytes are never read and -1 is returned.
        /// </summary>
        public int UserIndex 
        { 
            get
            {
                // Don't send back any garbage if the user is invalid
                return UserIsValid ? (ReplyDetails.ReplyData[1] * 256) + ReplyDetails.ReplyData[2] : -1; 
            } 
        }

        #region Overrides

        public AuthenticateUserReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver)
        {

        }

        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid && ResponseType == PanelResponseTypes.SimpleResponse && ReplyMessageLength == 5;
        }

        public override string DebugDescription()
        {
            return string.Format("Authenticate User Reply - Valid: {0}; Index: {1}", UserIsValid, UserIndex);
        }
        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.AuthenticateUser : ReplyTypes.Invalid; }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("Valid: {0}; Index: {1}", UserIsValid, UserIndex);
        }
    }
}
