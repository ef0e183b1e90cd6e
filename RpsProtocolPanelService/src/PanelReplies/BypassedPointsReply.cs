/*
 * Collects the bypassed point numbers a panel reports, one byte per point, into a list filled once
 * in the constructor and exposed as a new read-only view on each read. Validation checks only
 * checksum and simple-response type, with no length rule.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ServiceModel.Enumerations;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class BypassedPointsReply : PanelReplyBase
    {
        private readonly List<int> _bypassedPoints = new List<int>(); 
        public ReadOnlyCollection<int> BypassedPoints { get { return new ReadOnlyCollection<int>(_bypassedPoints); } }

        #region Overrides

        public BypassedPointsReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver)
        {
            // The loop stops one short of the end, so the last data byte is never added; data 3,
            // 7, 12 gives points 3 and 7, and one or zero data bytes give an empty list.
            for (int i = 0; i < ReplyDetails.ReplyData.Length - 1; i ++ )
                _bypassedPoints.Add(ReplyDetails.ReplyData[i]);
        }
        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid && ResponseType == PanelResponseTypes.SimpleResponse;
        }

        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.BypassedPoints : ReplyTypes.Invalid; }
        }

        public override string DebugDescription()
        {
            return "Bypassed Points Reply";
        }
        #endregion

        public override string ToString()
        {
            return "Bypassed Points Reply";
        }

    }
}
