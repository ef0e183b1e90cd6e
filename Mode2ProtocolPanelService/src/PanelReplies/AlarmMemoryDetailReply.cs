/*
 * Turns raw alarm memory items from a panel into named detail records for one alarm priority.
 * AlarmItem holds one decoded entry, and AlarmItemCollection groups a batch of them with a
 * MoreItems flag. The reply constructor filters the items by area, resolves a display name for
 * each one, and stores the results in the list exposed through AlarmMemoryDetails.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Ssi.Utility.ExtensionMethods;
using ServiceModel.Enumerations;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AlarmItem
    {
        public int AreaNumber { get; set; }
        public AlarmMemoryDetailTypes DetailTypes { get; set; }
        public int ItemNumber { get; set; }
    }

    public class AlarmItemCollection
    {
        /// <summary>
        /// The list starts empty, so items can be added without a null check.
        /// </summary>
        public AlarmItemCollection()
        {
            AlarmItems = new List<AlarmItem>();
        }

        public bool MoreItems { get; set; }
        public List<AlarmItem> AlarmItems { get; set; }
    }

    public class AlarmMemoryDetailReply : IPanelReply
    {
        private readonly List<AlarmEventDetail> _alarmMemoryDetails = new List<AlarmEventDetail>();

        public AlarmMemoryDetailReply(AlarmMemoryPriorities alarmPriority, IEnumerable<AlarmItem> alarmItems, Dictionary<int, PointDetail> pointDetails, Dictionary<int, string> areaNames)
        {
            AlarmPriority = alarmPriority;

            foreach (var alarmItem in alarmItems)
            {
                // An item is kept only when its area is in areaNames or is area 0. Any other area
                // is dropped silently, so the output can be shorter than the input.
                if (areaNames.ContainsKey(alarmItem.AreaNumber) || alarmItem.AreaNumber == 0)
                {
                    string itemName;

                    switch (alarmItem.DetailTypes)
                    {
                        case AlarmMemoryDetailTypes.PointItemType:
                            // Point names come from pointDetails, keyed by item number. A point
                            // number missing from that dictionary throws KeyNotFoundException and
                            // aborts the whole reply.
                            itemName = pointDetails[alarmItem.ItemNumber].Text;
                            break;

                        case AlarmMemoryDetailTypes.KeypadType12Digit:
                            itemName = "Keypad {0}".Fmt(alarmItem.ItemNumber);
                            break;

                        case AlarmMemoryDetailTypes.UserType:
                            itemName = "User {0}".Fmt(alarmItem.ItemNumber);
                            break;
                        // Any other detail type still produces a record, named only by its item
                        // number.
                        default:
                            itemName = "Unknown item {0}".Fmt(alarmItem.ItemNumber);
                            break;
                    }

                    // Area 0 is named System without a lookup, so it works even when areaNames has
                    // no key 0.
                    AlarmMemoryDetails.Add(new AlarmEventDetail
                        {
                            AreaNumber = alarmItem.AreaNumber,
                            AreaName = alarmItem.AreaNumber == 0 ? "System" : areaNames[alarmItem.AreaNumber],
                            ItemType = alarmItem.DetailTypes,
                            ItemNumber = alarmItem.ItemNumber,
                            ItemName = itemName
                        });
                }
            }
        }



        public AlarmMemoryPriorities AlarmPriority { get; private set; }

        /// <summary>
        /// Returns the live list, so callers see and can change the same records.
        /// </summary>
        public List<AlarmEventDetail> AlarmMemoryDetails
        {
            get { return _alarmMemoryDetails; }
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.AlarmEventMemoryDetail; }
        }
    }
}
