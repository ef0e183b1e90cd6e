/*
 * Answers whether a single output action is allowed, reported under the AllowedOutputs reply type,
 * which is named differently from the class.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class PermissionForOutputActionReply : IPanelReply
    {
        public OutputActions OutputAction { get; private set; }
        public bool IsAllowed { get; private set; }
        public List<int> OutputList { get; private set; }

        /// <summary>
        /// The action and the allowed flag are fixed here through private setters, so the reply
        /// cannot change after construction.
        /// </summary>
        public PermissionForOutputActionReply(OutputActions outputAction, bool isAllowed)
        {
            OutputAction = outputAction;
            IsAllowed = isAllowed;
        }

        public PanelReplyTypes ReplyType 
        {
            get
            {
                return PanelReplyTypes.AllowedOutputs;
            }
        }
    }
}
