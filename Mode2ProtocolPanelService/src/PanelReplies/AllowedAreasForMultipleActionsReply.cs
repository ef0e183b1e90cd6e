/*
 * Carries area lists for several area actions at once, one list per action key.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AllowedAreasForMultipleActionsReply : IPanelReply
    {
        public Dictionary<AreaActions, List<int>> AreaRightsDictionary { get; private set; }

        public AllowedAreasForMultipleActionsReply(Dictionary<AreaActions, List<int>> areaRightsDictionary )
        {
            // Unlike the single-action reply, this constructor makes no null check, so
            // AreaRightsDictionary can be null.
            AreaRightsDictionary = areaRightsDictionary;
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.AllowedAreasMultipleActions; }
        }
    }
}
