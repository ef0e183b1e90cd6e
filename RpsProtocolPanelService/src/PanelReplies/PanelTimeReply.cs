/*
 * Turns the six payload bytes of the panel time reply into a DateTime. PanelTime rebuilds the
 * value, and logs the raw bytes at info level, on every access. As a result, DebugDescription and
 * ToString each decode it twice.
 */
using System;
using System.Reflection;
using log4net;
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class PanelTimeReply : PanelReplyBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public PanelTimeReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver)
        {
        }

        public DateTime PanelTime
        {
            get
            {
                if (Logger.IsInfoEnabled)
                    Logger.InfoFormat("PanelTime bytes: {0}", Utilities.PrintableByteArray(ReplyDetails.ReplyData));

                int year = ReplyDetails.ReplyData[2];
                // Two-digit years pivot at 89: 95 becomes 1995, and 24 becomes 2024.
                if (year > 89) year += 1900;
                else year += 2000;

                int hour;
                var hr = ReplyDetails.ReplyData[3];
                // Payload byte 5 marks the half of the day on a 12-hour clock. When it is 0, hour
                // 12 maps to 0. Otherwise 12 stays 12 and other hours add 12, so hour 3 gives 15.
                if (ReplyDetails.ReplyData[5] == 0)
                    hour = (hr == 12) ? 0 : hr;
                else
                    hour = (hr == 12) ? 12 : hr + 12;

                var month = ReplyDetails.ReplyData[0];
                var day = ReplyDetails.ReplyData[1];
                var min = ReplyDetails.ReplyData[4];

                // Seconds are always 0. An out-of-range month, day, hour or minute makes the
                // DateTime constructor throw ArgumentOutOfRangeException.
                var time = new DateTime(year, month, day, hour, min, 0);

                return time;
            }
        }

        protected override void ValidateReply()
        {
            // Requires a length byte of 8, besides the checksum and the response code.
            MessageIsValid = (ChecksumIsValid && ResponseType == PanelResponseTypes.OutputStatusReply && ReplyMessageLength == 8);
        }

        public override string DebugDescription()
        {
            return string.Format("Panel Time Reply: {0} {1}", PanelTime.ToShortDateString(), PanelTime.ToShortTimeString());
        }

        public override ReplyTypes ReplyType
        {
            get { return (MessageIsValid) ? ReplyTypes.PanelTimeReply : ReplyTypes.Unknown; }
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", PanelTime.ToShortDateString(), PanelTime.ToShortTimeString());
        }

    }
}
