/*
 * Requests the CRCs of the output texts, always in English, and wraps the decoded values in a
 * text-CRC reply marked as belonging to outputs. The decoding is the same generic text-CRC call
 * the door request uses, so the Outputs tag set here is what identifies the result.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestOutputTextCrcsOperation : OperationBase
    {
        public RequestOutputTextCrcsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestOutputTextCrcCommand(LanguageTypes.English);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new TextCrcReply(TextCrcTypes.Outputs, FirmwareDriver.DecodeRequestTextCrc(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Request Output Text CRCs"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "RequestOutputTextCrcs"; }
        }
    }
}
