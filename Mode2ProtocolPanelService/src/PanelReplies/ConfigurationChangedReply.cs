/*
 * Signals that the configuration changed, carrying no data beyond its ConfigurationChanged reply
 * type.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class ConfigurationChangedReply : IPanelReply
    {
        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.ConfigurationChanged;}
        }
    }
}
