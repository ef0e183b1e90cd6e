/*
 * Gathers the configured area, door, output and point numbers into one reply of type
 * BatchConfiguredItems.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class BatchConfiguredItemsReply : IPanelReply
    {
        /// <summary>
        /// None of the lists has an initializer, so each stays null until a caller assigns it.
        /// </summary>
        public List<int> ConfiguredAreas { get; set; }
        public List<int> ConfiguredDoors { get; set; }
        public List<int> ConfiguredOutputs { get; set; }
        public List<int> ConfiguredPoints { get; set; }
        
        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.BatchConfiguredItems; }
        }
    }
}
