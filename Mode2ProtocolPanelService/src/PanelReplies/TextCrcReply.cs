/*
 * Carries a text CRC value tagged with a TextCrcTypes value, as a TextCrcs reply.
 */
using Mode2Protocol.PanelService.Enumerations;
using ServiceModel.Model;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class TextCrcReply : IPanelReply
    {   
        /// <summary>
        /// TextCrcTypes can be reassigned later through its public setter, while TextCrc is fixed
        /// once the reply is constructed.
        /// </summary>
        public TextCrcReply(TextCrcTypes textCrcTypes, TextCrc textCrc)
        {
            TextCrcTypes = textCrcTypes;
            TextCrc = textCrc;
        }

        public TextCrcTypes TextCrcTypes { get; set; }

        public TextCrc TextCrc { get; private set; }

        public PanelReplyTypes ReplyType 
        {
            get
            {
                return PanelReplyTypes.TextCrcs;
            }
        }
    }
}
