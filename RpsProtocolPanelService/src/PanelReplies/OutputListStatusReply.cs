/*
 * Decodes a bitmap reply into on/off states for 256 outputs. The base constructor extracts the
 * payload and sets MessageIsValid from the checksum, the response code and a length byte of 34.
 * This constructor then expands each of the 32 payload bytes into eight OutputStatusReply entries,
 * which callers read through a read-only view. A payload of any other size throws instead.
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
    public class OutputListStatusReply : PanelReplyBase
    {
        private readonly IList<OutputStatusReply> _outputStatusReplyList = new List<OutputStatusReply>();

        public OutputListStatusReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver)
        {
            if (ReplyDetails.ReplyData.Length != 32) throw new ArgumentException("Error in reply to RequestOutputStatus: should contain 32 bytes.");

            var outputIndex = 0;
            foreach (var b in ReplyDetails.ReplyData)
            {
                for (var i = 0; i < 8; i++)
                    _outputStatusReplyList.Add(new OutputStatusReply(outputIndex * 8 + i + 1, BitOperations.IsBitSet(b, i)));
                outputIndex++;
            }
        }

        public ReadOnlyCollection<OutputStatusReply> OutputStatusReplyList
        {
            // Each call wraps the live list in a new read-only view, so callers can read the
            // entries but cannot add or remove them.
            get { return new ReadOnlyCollection<OutputStatusReply>(_outputStatusReplyList); }
        }

        protected override void ValidateReply()
        {
            // The 34 pairs with the 32-byte payload that the constructor requires.
            MessageIsValid = (ChecksumIsValid && ResponseType == PanelResponseTypes.OutputStatusReply && ReplyMessageLength == 34);
        }

        public override string DebugDescription()
        {
            return "Output Status Reply";
        }

        public override ReplyTypes ReplyType
        {
            get { return (MessageIsValid) ? ReplyTypes.OutputStatusReply : ReplyTypes.Unknown; }
        }

        public override string ToString()
        {
            return "Area Status Reply";
        }
    }
}
