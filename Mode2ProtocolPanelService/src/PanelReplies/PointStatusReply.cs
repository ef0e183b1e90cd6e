/*
 * Wraps a point status collection as a panel reply, so consumers can recognise it by its
 * PointStatus reply type and then read the collection.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PointStatusReply: IPanelReply
    {
        /// <summary>
        /// The collection is stored unchanged, and nothing here rejects a null argument.
        /// </summary>
        public PointStatusReply(PointStatusCollection pointStatusCollection)
        {
            PointStatusCollection = pointStatusCollection;
        }

        public PointStatusCollection PointStatusCollection { get; private set; }
        
        public PanelReplyTypes ReplyType 
        {
            get{return PanelReplyTypes.PointStatus;}
        }
    }
}
