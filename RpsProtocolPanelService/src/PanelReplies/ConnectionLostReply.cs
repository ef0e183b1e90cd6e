/*
 * Represents a lost connection as a panel reply built from an empty message, so it carries no
 * panel data. Once ValidateReply marks it valid, ReplyType reports ConnectionLost and both text
 * methods return that enum name.
 */
using ServiceModel.Enumerations;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class ConnectionLostReply : PanelReplyBase
    {
        #region Implementation of PanelReplyBase

        public ConnectionLostReply(IFirmwareDriver firmwareDriver): base(new byte[0], firmwareDriver)
        {
        }

        protected override void ValidateReply()
        {
            MessageIsValid = true;
        }
        public override ReplyTypes ReplyType
        {
            get { return MessageIsValid ? ReplyTypes.ConnectionLost : ReplyTypes.Invalid; }
        }

        public override string DebugDescription()
        {
            return ReplyType.ToString();
        }

        #endregion

        public override string ToString()
        {
            return ReplyType.ToString();
        }
    }
}
