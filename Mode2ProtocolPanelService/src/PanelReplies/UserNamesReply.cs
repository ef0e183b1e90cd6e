/*
 * Carries a list of user summaries as a UserNames reply.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class UserNamesReply : IPanelReply
    {
        /// <summary>
        /// Despite its name, the UserNames property holds UserSummary objects. It stores the
        /// caller's list reference as given.
        /// </summary>
        public UserNamesReply(List<UserSummary> userSummaries)
        {
            UserNames = userSummaries;
        }

        public List<UserSummary> UserNames { get; private set; }
        
        public PanelReplyTypes ReplyType
        {
            get
            {
                return PanelReplyTypes.UserNames;
            }
        }
    }
}
