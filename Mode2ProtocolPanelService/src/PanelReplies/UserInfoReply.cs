/*
 * Reply that carries a user number and a language, with a fixed UserInfo reply type.
 */
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class UserInfoReply : IPanelReply
    {
        public UserInfoReply(int userNumber, LanguageTypes language)
        {
            UserNumber = userNumber;
            Language = language;
        }

        /// <summary>
        /// Unlike CameraInfoReply, both values have public setters and can be changed after
        /// construction.
        /// </summary>
        public int UserNumber { get; set; }
        public LanguageTypes Language { get; set; }
        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.UserInfo; }
        }
    }
}
