/*
 * Wraps an output status collection as a panel reply, so consumers can recognise it by its
 * OutputStatus reply type and then read the collection.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class OutputStatusReply : IPanelReply
    {
        /// <summary>
        /// The collection is stored unchanged, and nothing here rejects a null argument.
        /// </summary>
        public OutputStatusReply(OutputStatusCollection outputStatusCollection)
        {
            OutputStatusCollection = outputStatusCollection;
        }

        public OutputStatusCollection OutputStatusCollection { get; private set; }
        
        public PanelReplyTypes ReplyType 
        {
            get
            {
                return PanelReplyTypes.OutputStatus;
            }
        }
    }
}
