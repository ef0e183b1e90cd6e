/*
 * Wraps a panel status object as a PanelStatus reply.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PanelStatusReply : IPanelReply
    {
        /// <summary>
        /// The status is stored as given and cannot be replaced after construction.
        /// </summary>
        public PanelStatusReply(PanelStatus panelStatus)
        {
            PanelStatus = panelStatus;
        }

        public PanelStatus PanelStatus { get; private set; }
        
        public PanelReplyTypes ReplyType 
        {
            get{return PanelReplyTypes.PanelStatus;}
        }
    }
}
