/*
 * Carries the area numbers that the panel permits for a single area action.
 */
using System;
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AllowedAreasForActionReply : IPanelReply
    {
        public AreaActions AreaAction { get; private set; }
        public List<int> AreaList { get; private set; }

        public AllowedAreasForActionReply(AreaActions areaAction, List<int> areaList)
        {
            // A null list is rejected, so consumers can iterate AreaList without a check; an empty
            // list is accepted.
            if (areaList == null)
                throw new ArgumentNullException("areaList", "Area list must be not null");

            AreaAction = areaAction;
            // The list is stored as given, not copied.
            AreaList = areaList;
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.AllowedAreas; }
        }
    }
}
