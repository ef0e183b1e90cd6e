/*
 * Holds the decode-and-validate step shared by every panel reply type. The constructor keeps the
 * firmware driver. For a non-empty message, it asks the driver to decode the bytes into
 * ReplyDetails and copies the checksum flag. It then calls the subclass's ValidateReply, which
 * runs before the subclass constructor body, so overrides may rely only on state set here.
 */
using System.Reflection;
using log4net;
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public abstract class PanelReplyBase : IPanelReply
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        protected IFirmwareDriver FirmwareDriver;

        protected PanelReplyBase(byte[] encodedDataMessage, IFirmwareDriver firmwareDriver)
        {
            FirmwareDriver = firmwareDriver;

            // On null or empty input, ReplyDetails stays null and ChecksumIsValid stays false.
            // ResponseType then reports Invalid, but ReplyMessageLength would throw, so overrides
            // test ChecksumIsValid first to short-circuit before reading it.
            if (encodedDataMessage != null && encodedDataMessage.Length != 0)
            {
                EncodedPanelReplyMessage = encodedDataMessage;
                ReplyDetails = firmwareDriver.ExtractPanelReply(EncodedPanelReplyMessage);

                if (Logger.IsDebugEnabled)
                    Logger.DebugFormat("PanelReplyDetails Code: {0}; Len: {1}; Data: {2}", ReplyDetails.ReplyCode, ReplyDetails.ReplyLength, Utilities.PrintableByteArray(ReplyDetails.ReplyData));

                ChecksumIsValid = ReplyDetails.ChecksumIsValid;
            }

            ValidateReply();
        }

        protected abstract void ValidateReply();

        public int SequenceNumber
        {
            // Read from the first raw byte of the encoded message, not from
            // ReplyDetails.SequenceNumber.
            get { return EncodedPanelReplyMessage[0]; }
        }

        public int ReplyMessageLength
        {
            get { return ReplyDetails.ReplyLength; }
        }

        public PanelResponseTypes ResponseType
        {
            get { return ReplyDetails == null ? PanelResponseTypes.Invalid : (PanelResponseTypes) ReplyDetails.ReplyCode; }
        }

        public byte[] EncodedPanelReplyMessage { get; private set; }

        public IPanelReplyDetails ReplyDetails { get; private set; }

        public bool ChecksumIsValid { get; private set; }
        public bool MessageIsValid { get; protected set; }



        public abstract string DebugDescription();
        public abstract ReplyTypes ReplyType { get; }
    }
}
