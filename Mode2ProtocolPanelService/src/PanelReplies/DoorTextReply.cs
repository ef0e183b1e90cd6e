/*
 * Pairs a door number with its name as a DoorText reply. Both values are set once through the
 * constructor and cannot change afterwards.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class DoorTextReply : IPanelReply
    {
        /// <summary>
        /// The name is stored exactly as given, including null or empty text.
        /// </summary>
        public DoorTextReply(int doorNumber, string doorName)
        {
            DoorNumber = doorNumber;
            DoorName = doorName;
        }

        public int DoorNumber { get; private set; }
        public string DoorName { get; private set; }

        public PanelReplyTypes ReplyType
        {
            get{
                return PanelReplyTypes.DoorText;
            }
        }
    }
}
