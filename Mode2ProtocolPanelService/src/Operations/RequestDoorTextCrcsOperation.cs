/*
 * Requests the CRCs of the door texts, always in English, and wraps the decoded values in a
 * text-CRC reply marked as belonging to doors. The decoder is the same generic text-CRC one the
 * output-text CRC request uses, so the Doors tag set here is what identifies the result.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestDoorTextCrcsOperation : OperationBase
    {
        public RequestDoorTextCrcsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestDoorTextCrcCommand(LanguageTypes.English);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new TextCrcReply(TextCrcTypes.Doors, FirmwareDriver.DecodeRequestTextCrc(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Request Door Text CRCs"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "RequestDoorTextCrcs"; }
        }
    }
}
