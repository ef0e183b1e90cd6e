using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    /// <summary>
    /// Fetches the English text for one area.
    /// </summary>
    public class RequestAreaTextOperation : OperationBase
    {
        private readonly int _areaNumber;

        public RequestAreaTextOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog,
            int areaNumber)
            : base(connection, firmwareDriver, sessionLog)
        {
            _areaNumber = areaNumber;
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            // The language is fixed to English, matching the CRC request.
            return FirmwareDriver.RequestAreaTextCommand(_areaNumber, LanguageTypes.English);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The area number is kept with the decoded text so the reply shows which area it
            // belongs to.
            return new AreaTextReply(_areaNumber, FirmwareDriver.DecodeRequestAreaTextReply(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Request Area Text for area {0}".Fmt(_areaNumber);

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        public override string OperationTypeName => "RequestAreaText";

        public override int GetHashCode()
        {
            // The area number is mixed in so requests for different areas are not equal.
            return base.GetHashCode()*397 ^ _areaNumber.GetHashCode();
        }

        public override string ToString()
        {
            return "{0} {1}".Fmt(OperationTypeName, _areaNumber);
        }
    }
}
