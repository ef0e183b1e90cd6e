/*
 * Splits a block of user metadata into one UserMetadataReply per user. The payload must be 40, 100
 * or 200 bytes. The firmware driver supplies how many users a block holds. The constructor gives
 * each user an equal byte slice and numbers the users blockNumber * UsersPerBlock + i.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using log4net;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies.ReplyModel;
using ServiceModel.Enumerations;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class UserMetadataForBlockReply : PanelReplyBase
    {
        private const int PreStep2Length = 40;
        private const int Step2Length = 100;
        private const int Step3Length = 200;

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IList<UserMetadataReply> _userMetadataReplyList = new List<UserMetadataReply>();

        public UserMetadataForBlockReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver, byte blockNumber) : base(encryptedDataMessage, firmwareDriver)
        {
            if (ReplyDetails.ReplyData.Length != PreStep2Length && ReplyDetails.ReplyData.Length != Step2Length && ReplyDetails.ReplyData.Length != Step3Length)
                throw new ArgumentException(string.Format("Error in reply to RequestUserMetaData: should contain 40 or 100 or 200 bytes; contained {0}", ReplyDetails.ReplyData.Length));

            // Divides the reply's length byte, not the payload size, by the number of users per
            // block. Integer division drops any remainder; for example, a length byte of 100 with
            // 10 users gives 10 bytes each.
            var bytesPerUser = ReplyDetails.ReplyLength / firmwareDriver.UsersPerBlock;

            if (Logger.IsDebugEnabled)
                Logger.DebugFormat("Parsing out user metadata for each block; Bytes per block = {0}", bytesPerUser);

            // Reads UsersPerBlock * bytesPerUser payload bytes, so that product must not exceed
            // ReplyData.Length, or indexing throws IndexOutOfRangeException. A UsersPerBlock of
            // zero would make the division above throw DivideByZeroException.
            for (var i = 0; i < firmwareDriver.UsersPerBlock; i++)
            {
                var nameBytes = new byte[bytesPerUser];

                for (var j = 0; j < nameBytes.Length; j++)
                    nameBytes[j] = ReplyDetails.ReplyData[i * bytesPerUser + j];

                // With 10 users per block, block 2 yields users 20 to 29.
                var userMetadataReply = new UserMetadataReply(blockNumber * firmwareDriver.UsersPerBlock + i, nameBytes);
                _userMetadataReplyList.Add(userMetadataReply);
            }
        }

        public ReadOnlyCollection<UserMetadataReply> UserMetadataReplyList
        {
            get { return new ReadOnlyCollection<UserMetadataReply>(_userMetadataReplyList); }
        }

        protected override void ValidateReply()
        {
            // No length byte is checked here; the constructor checks the payload size instead.
            MessageIsValid = (ChecksumIsValid && ResponseType == PanelResponseTypes.OutputStatusReply);
        }

        public override ReplyTypes ReplyType
        {
            get { return (MessageIsValid) ? ReplyTypes.UserMetadataForBlockReply : ReplyTypes.Unknown; }
        }

        public override string DebugDescription()
        {
            return "Point Meta Data for Block Reply";
        }

        public override string ToString()
        {
            return "User Meta Data for Block Reply";
        }
    }
}
