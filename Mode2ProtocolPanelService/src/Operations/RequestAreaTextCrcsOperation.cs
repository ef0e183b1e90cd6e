using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Operations
{
    /// <summary>
    /// Fetches text CRCs for the areas, always in English.
    /// </summary>
    public class RequestAreaTextCrcsOperation : OperationBase
    {
        public RequestAreaTextCrcsOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            // The language is fixed to English.
            return FirmwareDriver.RequestAreaTextCrcCommand(LanguageTypes.English);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // Tagged as area CRCs so the reply can be told apart from other text CRC replies.
            return new TextCrcReply(TextCrcTypes.Areas, FirmwareDriver.DecodeRequestTextCrc(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Request Area Text CRCs";

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        public override string OperationTypeName => "RequestAreaTextCrcs";
    }
}
