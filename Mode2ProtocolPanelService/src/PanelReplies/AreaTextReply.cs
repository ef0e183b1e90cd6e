/*
 * Pairs an area number with its name as an AreaText reply. Both values are set only by the
 * constructor and cannot be changed afterwards, because the setters are private.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AreaTextReply : IPanelReply
    {
        public AreaTextReply(int areaNumber, string areaName) { AreaNumber = areaNumber; AreaName = areaName; }
        public int AreaNumber { get; private set; }
        public string AreaName { get; private set; }
        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.AreaText;}
        }
    }
}
