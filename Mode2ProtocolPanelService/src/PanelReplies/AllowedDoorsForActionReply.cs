/*
 * Carries the door numbers that the panel permits for a single door action.
 */
using System;
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AllowedDoorsForActionReply : IPanelReply
    {
        public DoorActions DoorAction { get; private set; }
        public List<int> DoorList { get; private set; }

        public AllowedDoorsForActionReply(DoorActions doorAction, List<int> doorList)
        {
            // A null list is rejected, so consumers can iterate DoorList without a check; an empty
            // list is accepted.
            if (doorList == null)
                throw new ArgumentNullException("doorList", "Door list must be not null");

            DoorAction = doorAction;
            // The list is stored as given, not copied.
            DoorList = doorList;
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.AllowedDoors; }
        }
    }
}
