/*
 * Splits a 32-byte point status payload into eight 4-byte records, one PointStatusReply per point
 * of the given block, and exposes them read-only. Any other payload size throws, after the base
 * class has already validated the reply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies.ReplyModel;
using ServiceModel.Enumerations;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class PointStatusForBlockReply : PanelReplyBase
    {
        private readonly IList<PointStatusReply> _pointStatusReplyList = new List<PointStatusReply>();

        public PointStatusForBlockReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver, byte blockNumber) : base(encryptedDataMessage, firmwareDriver)
        {
            if (ReplyDetails.ReplyData.Length != 32) throw new ArgumentException("Error in reply to GetPointStatusForBlock: should contain 32 bytes.");

            // Point i of block 3 is numbered 24 + i and takes payload bytes i * 4 to i * 4 + 3, so
            // point 26 reads bytes 8 to 11.
            for (var i = 0; i < 8; i++)
                _pointStatusReplyList.Add(new PointStatusReply(
                        blockNumber * 8 + i,
                        ReplyDetails.ReplyData.ExtractBytes(i * 4, 4)));
        }

        public ReadOnlyCollection<PointStatusReply> PointStatusReplyList
        {
            // Each call returns a new read-only view over the live list.
            get { return new ReadOnlyCollection<PointStatusReply>(_pointStatusReplyList); }
        }

        protected override void ValidateReply()
        {
            // The 34 pairs with the 32-byte payload that the constructor requires.
            MessageIsValid = (ChecksumIsValid && ReplyMessageLength == 34 && ResponseType == PanelResponseTypes.OutputStatusReply);
        }

        public override ReplyTypes ReplyType
        {
            get { return (MessageIsValid) ? ReplyTypes.PointStatusForBlockReply : ReplyTypes.Unknown; }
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
