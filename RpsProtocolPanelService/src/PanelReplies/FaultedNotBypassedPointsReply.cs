/*
 * Collects faulted, non-bypassed point numbers from a panel's simple response, one byte per point,
 * into a list the constructor fills once. Validation checks only checksum and response type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ServiceModel.Enumerations;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class FaultedNotBypassedPointsReply : PanelReplyBase
    {
        /// <summary>
        /// Being internal, this list can be changed by code in the same assembly; Points wraps it
        /// in a new read-only view on each read.
        /// </summary>
        internal readonly List<int> FaultedPoints = new List<int>();
        public ReadOnlyCollection<int> Points { get { return new ReadOnlyCollection<int>(FaultedPoints); } }

        #region Overrides

        public FaultedNotBypassedPointsReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver)
        {
            // The final data byte is left out, so data 5, 9, 20 gives points 5 and 9.
            for (var i = 0; i < ReplyDetails.ReplyData.Length - 1; i++)
                FaultedPoints.Add(ReplyDetails.ReplyData[i]);
        }

        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid && ResponseType == PanelResponseTypes.SimpleResponse;
        }

        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.FaultedNotBypassedPoints : ReplyTypes.Invalid; }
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
