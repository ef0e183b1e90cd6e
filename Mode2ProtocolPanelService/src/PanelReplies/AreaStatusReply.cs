/*
 * Wraps an area status collection as a panel reply, so consumers can recognise it by its
 * AreaStatus reply type and then read the collection.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AreaStatusReply :  IPanelReply
    {
        /// <summary>
        /// The collection is stored unchanged, and nothing here rejects a null argument.
        /// </summary>
        public AreaStatusReply(AreaStatusCollection areaStatusCollection)
        {
            AreaStatusCollection = areaStatusCollection;
        }

        public AreaStatusCollection AreaStatusCollection { get; private set; }

        public PanelReplyTypes ReplyType 
        {
            get
            {
                return PanelReplyTypes.AreaStatus;
            }
        }
    }
}
