/*
 * Reports a language value under the UserLanguage reply type, which is named differently from the
 * class, so consumers must match on UserLanguage.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PanelLanguageReply: IPanelReply
    {
        public Languages Language { get; }

        /// <summary>
        /// The get-only property fixes the language at construction.
        /// </summary>
        public PanelLanguageReply(Languages language)
        {
            Language = language;
        }

        public PanelReplyTypes ReplyType
        {
            get{ return PanelReplyTypes.UserLanguage; }
        }
    }
}
