/*
 * Splits an area status reply's data into one AreaStatusReply per six-byte block, numbering areas
 * from 1 in data order. Parsing happens in the constructor after the base constructor has filled
 * ReplyDetails, and data whose length isn't a multiple of six throws instead of producing a reply.
 * ValidateReply also requires a valid checksum and a simple-response type.
 */
using System;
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
    public class AreaListStatusReply : PanelReplyBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IList<AreaStatusReply> _areaStatusReplyList = new List<AreaStatusReply>();
        /// <summary>
        /// Each read wraps the live list in a new read-only view, so callers can't add or remove
        /// areas.
        /// </summary>
        public ReadOnlyCollection<AreaStatusReply> AreaStatusReplyList { get { return new ReadOnlyCollection<AreaStatusReply>(_areaStatusReplyList); } }

        public AreaListStatusReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver)
            : base(encryptedDataMessage, firmwareDriver)
        {
            // Empty data passes this check and yields an empty list.
            if (ReplyDetails.ReplyData.Length % 6 != 0) 
                throw new ArgumentException("Error in reply to RequestAreaStatus: should contain 6 bytes per area.");

            int numAreas = ReplyDetails.ReplyData.Length / 6;
            if (Logger.IsDebugEnabled)
                Logger.DebugFormat("Parsing out {0} areas", numAreas);

            for (int i = 0; i < numAreas; i ++ )
            {
                // Area i+1 takes bytes i*6 through i*6+5; for example, 18 data bytes give areas 1,
                // 2 and 3 from offsets 0, 6 and 12.
                _areaStatusReplyList.Add(new AreaStatusReply(i + 1, ReplyDetails.ReplyData.ExtractBytes(i * 6, 6)));
            }
        }

        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid &&
                ReplyDetails.ReplyData.Length % 6 == 0 &&
                ResponseType == PanelResponseTypes.SimpleResponse;
        }

        public override string DebugDescription()
        {
            return "Area Status Reply";
        }

        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.AreaStatus : ReplyTypes.Invalid; }
        }

        public override string ToString()
        {
            return "Area Status Reply";
        }
    }
}
