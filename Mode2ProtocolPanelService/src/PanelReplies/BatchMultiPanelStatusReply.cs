/*
 * Exposes a batch status through the public field batchStatus, which callers assign directly since
 * there is no constructor, under the BatchMultiPanelStatus reply type.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class BatchMultiPanelStatusReply : IPanelReply
    {
        public BatchMultiPanelStatus batchStatus;
        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.BatchMultiPanelStatus ;}
        }
    }
}
