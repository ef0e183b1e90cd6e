/*
 * Collects faulted point numbers from a panel's simple response, one byte per point, into a
 * private list filled once in the constructor. FaultededPoints exposes it as a new read-only view
 * on each read. Validation checks only checksum and response type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ServiceModel.Enumerations;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class FaultedPointsReply : PanelReplyBase
    {
        private readonly List<int> _faultedPoints = new List<int>(); 
        public ReadOnlyCollection<int> FaultededPoints { get { return new ReadOnlyCollection<int>(_faultedPoints); } }

        #region Overrides

        public FaultedPointsReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver)
        {
            // The last data byte is skipped, so data 2, 4, 6 yields points 2 and 4, and fewer than
            // two bytes yield none.
            for (int i = 0; i < ReplyDetails.ReplyData.Length - 1; i ++ )
                _faultedPoints.Add(ReplyDetails.ReplyData[i]);
        }

        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid && ResponseType == PanelResponseTypes.SimpleResponse;
        }

        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.FaultedPoints : ReplyTypes.Invalid; }
        }

        public override string DebugDescription()
        {
            return "Faulted Points Reply";
        }
        #endregion

        public override string ToString()
        {
            return "Faulted Points Reply";
        }
    }
}
