/*
 * Asks the panel for the CRCs of point text in English and wraps the decoded values in a
 * TextCrcReply tagged as point CRCs. The language is fixed here, so no other language's text CRCs
 * are requested by this operation.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Operations
{
    public class RequestPointTextCrcsOperation : OperationBase
    {
        public RequestPointTextCrcsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog) : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPointTextCrcCommand(LanguageTypes.English);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The Points tag is what separates this reply from CRC replies built for other text
            // kinds.
            return new TextCrcReply(TextCrcTypes.Points, FirmwareDriver.DecodeRequestTextCrc(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Request Point Text CRCs"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.QuickConfiguration; }
        }

        public override string OperationTypeName
        {
            get { return "RequestOPointTextCrcs"; }
        }
    }
}
