/*
 * Carries point lists for several point actions at once, one list per action key.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AllowedPointsForMultipleActionsReply : IPanelReply
    {
        public Dictionary<PointActions, List<int>> PointRightsDictionary { get; private set; }

        public AllowedPointsForMultipleActionsReply(Dictionary<PointActions, List<int>> pointRightsDictionary)
        {
            // Unlike the single-action reply, this constructor makes no null check, so
            // PointRightsDictionary can be null.
            PointRightsDictionary = pointRightsDictionary;
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.AllowedPointsMultipleActions; }
        }
    }
}
