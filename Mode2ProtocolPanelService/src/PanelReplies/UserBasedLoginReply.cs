/*
 * Reports a login result and a user index as a UserBasedLogin reply. It has the same shape as
 * LoginUserReply, so consumers tell the two apart only by ReplyType.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class UserBasedLoginReply : IPanelReply
    {
        public int UserIndex { get; set; }
        public ActionResults ActionResult { get; set; }
        
        /// <summary>
        /// Both properties keep public setters, so the values given to the constructor can be
        /// replaced later.
        /// </summary>
        public UserBasedLoginReply(ActionResults actionResult, int userIndex)
        {
            ActionResult = actionResult;
            UserIndex = userIndex;
        }

        public PanelReplyTypes ReplyType
        {
            get{ return PanelReplyTypes.UserBasedLogin;}
        }
    }
}
