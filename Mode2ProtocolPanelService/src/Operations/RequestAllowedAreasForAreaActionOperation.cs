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
    /// Asks the panel which areas the current user may apply one area action to.
    /// </summary>
    public class RequestAllowedAreasForAreaActionOperation : OperationBase
    {
        private readonly AreaActions _areaAction;

        public RequestAllowedAreasForAreaActionOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog, AreaActions areaAction)
            : base(connection, firmwareDriver, sessionLog)
        {
            _areaAction = areaAction;
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestAllowedAreasForAreaActionCommand(_areaAction);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The requested action is kept alongside the decoded areas so the reply shows what it
            // answers.
            return new AllowedAreasForActionReply(_areaAction, FirmwareDriver.DecodeAllowedAreasForAreaActionReply(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Allowed Areas for Action {0}".Fmt(_areaAction);

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        public override string OperationTypeName => "AllowedAreasForAreaAction";

        /// <summary>
        /// The action is mixed in, so requests for different actions are not equal.
        /// </summary>
        public override int GetHashCode()
        {
            // For example, a name hash h and an action hash a give (h * 397) ^ a.
            return base.GetHashCode()*397 ^ _areaAction.GetHashCode();
        }

        public override string ToString()
        {
            return "{0} {1}".Fmt(OperationTypeName, _areaAction);
        }
    }
}
