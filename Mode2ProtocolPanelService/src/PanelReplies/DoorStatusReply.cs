/*
 * Wraps a door status collection as a panel reply, so consumers can recognise it by its DoorStatus
 * reply type and then read the collection.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class DoorStatusReply : IPanelReply
    {
        /// <summary>
        /// The collection is stored unchanged, and nothing here rejects a null argument.
        /// </summary>
        public DoorStatusReply(DoorStatusCollection doorStatusCollection)
        {
            DoorStatusCollection = doorStatusCollection;
        }

        public DoorStatusCollection DoorStatusCollection { get; private set; }

        public PanelReplyTypes ReplyType 
        {
            get
            {
                return PanelReplyTypes.DoorStatus;
            }
        }
    }
}
