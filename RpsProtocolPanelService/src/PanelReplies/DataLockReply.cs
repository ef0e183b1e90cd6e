/*
 * Reads a data lock value and an optional version number from a panel's simple response.
 * Validation checks only checksum and response type, so both properties read the data bytes on
 * every access.
 */
using ServiceModel.Enumerations;
using Ssi.Utility;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class DataLockReply : PanelReplyBase
    {
        public int DataLock
        { 
            get 
            {
                // Decoding the first two data bytes is left to the firmware driver, so their byte
                // order and meaning depend on that driver.
                return FirmwareDriver.DecodeDatalock(ReplyDetails.ReplyData.ExtractBytes(0, 2));
            }
        }

        public int PifVersionNumber
        {
            get
            {
                // The third byte is optional; with only two data bytes the version reads as 0.
                return ReplyDetails.ReplyData.Length >= 3 ? ReplyDetails.ReplyData[2] : 0;
            }
        }

        #region Overrides

        public DataLockReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver)
        {

        }

        protected override void ValidateReply()
        {    
            MessageIsValid = ChecksumIsValid && ResponseType == PanelResponseTypes.SimpleResponse;
        }

        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.DataLock : ReplyTypes.Invalid; }
        }

        public override string DebugDescription()
        {
            return "DataLock Reply";
        }
        
        #endregion

        public override string ToString()
        {
            return string.Format("DataLock: {0}; PifVersion: {1}", DataLock, PifVersionNumber);
        }
    }
}
