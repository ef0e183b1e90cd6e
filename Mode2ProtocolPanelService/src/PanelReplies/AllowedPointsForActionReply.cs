/*
 * Carries the point numbers that the panel permits for a single point action.
 */
using System;
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AllowedPointsForActionReply : IPanelReply
    {
        public PointActions PointAction { get; private set; }
        public List<int> PointList { get; private set; }

        public AllowedPointsForActionReply(PointActions pointAction, List<int> pointList)
        {
            // A null list is rejected, so consumers can iterate PointList without a check; an
            // empty list is accepted.
            if (pointList == null)
                throw new ArgumentNullException("pointList", "Point list must be not null");

            PointAction = pointAction;
            // The list is stored as given, not copied.
            PointList = pointList;
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.AllowedPoints; }
        }
    }
}
