/*
 * Pairs a point number with its name as a PointText reply. Unlike the area, door and output text
 * replies, both properties keep public setters.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PointTextReply : IPanelReply
    {
        public PointTextReply(int pointNumber, string pointName) { PointNumber = pointNumber; PointName = pointName; }
        public int PointNumber {get; set;}
        public string PointName {get; set;}
        
        public PanelReplyTypes ReplyType 
        {
            get
            {return PanelReplyTypes.PointText;}
        }
    }
}
