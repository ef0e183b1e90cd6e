using System.Collections.Generic;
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
    /// Covers several point actions in one exchange.
    /// </summary>
    public class RequestAllowedPointsForMultiplePointActionsOperation : OperationBase
    {
        private readonly List<PointActions> _pointActions;

        public RequestAllowedPointsForMultiplePointActionsOperation(IConnection connection,
            IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<PointActions> pointActions)
            : base(connection, firmwareDriver, sessionLog)
        {
            // The list is stored as given; changes made to it later by the caller show in the
            // command and in the log text.
            _pointActions = pointActions;
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            // All actions are sent together in list order.
            return FirmwareDriver.RequestAllowedPointsForMultiplePointActionsCommand(_pointActions);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new AllowedPointsForMultipleActionsReply(FirmwareDriver.DecodeAllowedPointsForMultiplePointActionsReply(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Allowed Points for Action {0}".Fmt(string.Join(", ", _pointActions));

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        public override string OperationTypeName => "AllowedPointsForMultiplePointActions";

        public override int GetHashCode()
        {
            // The list's own GetHashCode is mixed in, not a hash of its elements.
            return base.GetHashCode()*397 ^ _pointActions.GetHashCode();
        }

        public override string ToString()
        {
            // Formats the list object itself rather than its elements.
            return "{0} {1}".Fmt(OperationTypeName, _pointActions);
        }
    }
}
