/*
 * Picks one point's 4-byte status record out of a 32-byte block status payload. The caller passes
 * the block number and the absolute point number. The constructor scans the block's eight points
 * for a match and keeps only that one.
 */
using System;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies.ReplyModel;
using ServiceModel.Enumerations;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class PointStatusForSinglePointReply : PanelReplyBase
    {
        private readonly PointStatusReply _pointStatusReply;

        public PointStatusForSinglePointReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver, byte blockNumber, byte pointNumber) : base(encryptedDataMessage, firmwareDriver)
        {
            if (ReplyDetails.ReplyData.Length != 32) throw new ArgumentException("Error in reply to GetPointStatusForBlock: should contain 32 bytes.");

            // If pointNumber falls outside blockNumber * 8 to blockNumber * 8 + 7, no match is
            // found and PointStatusReply stays null. For example, block 1 with point 10 matches i
            // = 2 and reads bytes 8 to 11.
            for (var i = 0; i < 8; i++)
                if (pointNumber == blockNumber * 8 + i)
                {
                    _pointStatusReply = new PointStatusReply(
                        blockNumber * 8 + i,
                        ReplyDetails.ReplyData.ExtractBytes(i * 4, 4));
                    break;
                }
        }

        public PointStatusReply PointStatusReply
        {
            get { return _pointStatusReply; }
        }

        protected override void ValidateReply()
        {
            // No length byte is checked here; the constructor checks the payload size instead.
            MessageIsValid = (ChecksumIsValid && ResponseType == PanelResponseTypes.OutputStatusReply);
        }

        public override ReplyTypes ReplyType
        {
            get { return (MessageIsValid) ? ReplyTypes.PointStatusForSinglePointReply : ReplyTypes.Unknown; }
        }

        public override string DebugDescription()
        {
            return "Point Status for Block Reply";
        }

        public override string ToString()
        {
            return "Point Status for Block Reply";
        }
    }
}
