using log4net;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    /// <summary>
    /// Asks which areas the user holds one type of authority in.
    /// </summary>
    public class RequestAreaAuthoritiesOperation : OperationBase
    {
        private readonly AuthorityTypes _authorityType;

        public RequestAreaAuthoritiesOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog, AuthorityTypes authorityType)
            : base(connection, firmwareDriver, sessionLog)
        {
            _authorityType = authorityType;
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestAreaAuthoritiesCommand(_authorityType);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The authority type is kept with the decoded result so the reply shows what it
            // answers.
            return new AreaAuthorityReply(_authorityType, FirmwareDriver.DecodeAreaAuthorititesReply(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "RequestAreaAuthorities for {0}".Fmt(_authorityType);

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        public override string OperationTypeName => "RequestAreaAuthorities";

        public override int GetHashCode()
        {
            // Plain XOR with no 397 multiplier, unlike the sibling operations.
            return base.GetHashCode() ^ _authorityType.GetHashCode();
        }
    }
}
