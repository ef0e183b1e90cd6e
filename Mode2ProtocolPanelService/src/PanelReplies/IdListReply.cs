/*
 * Carries a list of numbers whose meaning is fixed by the reply type the caller passes in, which
 * lets one class serve several kinds of list reply.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class IdListReply : IPanelReply
    {
        /// <summary>
        /// ReplyType is taken from the caller rather than being a constant.
        /// </summary>
        public IdListReply(List<int> idList, PanelReplyTypes replyType)
        {
            IdList = idList;
            ReplyType = replyType;
        }
        public List<int> IdList { get; private set; }

        public PanelReplyTypes ReplyType { get; private set; }
    }
}
