/*
 * Lists the point numbers that belong to one area, as a PointsInArea reply.
 * BatchMultiPanelInfoReply gathers several of these in its PointsInAreaList.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PointsInAreaReply : IPanelReply
    {
        /// <summary>
        /// Stores the area number and the caller's list reference, and neither can be replaced
        /// afterwards.
        /// </summary>
        public PointsInAreaReply(int areaNumber, List<int> pointList)
        {
            AreaNumber = areaNumber;
            PointList = pointList;
        }

        public int AreaNumber { get; private set; }

        public List<int> PointList { get; private set; }

        public PanelReplyTypes ReplyType 
        {
            get
            {
                return PanelReplyTypes.PointsInArea;
            }
        }
    }
}
