/*
 * Wraps a panel reply whose validity depends only on its checksum and whose type is reported as
 * Unknown.
 */
using ServiceModel.Enumerations;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class ItemSubitemReply : PanelReplyBase
    {
        public ItemSubitemReply(byte[] encodedDataMessage, IFirmwareDriver firmwareDriver) : base(encodedDataMessage,firmwareDriver)
        {

        }

        protected override void ValidateReply()
        {
            MessageIsValid = ChecksumIsValid;
        }

        public override string DebugDescription()
        {
            return "ItemSubitemReply";
        }

        public override ReplyTypes ReplyType
        {
            // Invalid is never returned here, even when the checksum fails.
            get { return ReplyTypes.Unknown; }
        }
    }
}
