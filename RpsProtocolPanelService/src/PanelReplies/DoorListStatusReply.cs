/*
 * Splits a door status reply into eight DoorStatusReply entries of two bytes each, numbered 1 to
 * 8. The constructor parses after the base constructor fills ReplyDetails and throws unless the
 * data is exactly 16 bytes. ValidateReply separately expects a total reply length of 18, together
 * with a valid checksum and a simple-response type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using log4net;
using ServiceModel.Enumerations;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies.ReplyModel;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class DoorListStatusReply : PanelReplyBase
    {

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IList<DoorStatusReply> _doorStatusReplyList = new List<DoorStatusReply>();
        /// <summary>
        /// Each read wraps the live list in a new read-only view, so callers can't change it.
        /// </summary>
        public ReadOnlyCollection<DoorStatusReply> DoorStatusReplyList { get { return new ReadOnlyCollection<DoorStatusReply>(_doorStatusReplyList); } }

        #region Overrides

        public DoorListStatusReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver)
            : base(encryptedDataMessage, firmwareDriver)
        {
            if (ReplyDetails.ReplyData.Length != 16)
                throw new System.ArgumentException("Error in reply to RequestDoorStatus: should contain 16 bytes.");

            // Door i+1 takes bytes i*2 and i*2+1, so door 3 reads offsets 4 and 5.
            for (int i = 0; i < 8; i++ )
                _doorStatusReplyList.Add(new DoorStatusReply(i + 1, ReplyDetails.ReplyData.ExtractBytes(i * 2, 2)));
        }

        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid
                && ResponseType == PanelResponseTypes.SimpleResponse
                && ReplyMessageLength == 18;
        }

        public override string DebugDescription()
        {
            return "Door Status Reply";
        }

        public override ReplyTypes ReplyType
        {
            get
            {
                return MessageIsValid ? ReplyTypes.DoorStatus : ReplyTypes.Invalid;
            }
        }

        public override string ToString()
        {
            return "Door Status Reply";
        }
        #endregion
    }
}
