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
    /// Asks the panel which points the current user may apply one point action to.
    /// </summary>
    public class RequestAllowedPointsForPointActionOperation : OperationBase
    {
        private readonly PointActions _pointAction;

        public RequestAllowedPointsForPointActionOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog, PointActions pointAction)
            : base(connection, firmwareDriver, sessionLog)
        {
            _pointAction = pointAction;
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestAllowedPointsForPointActionCommand(_pointAction);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The requested action is kept with the decoded points so the reply shows what it
            // answers.
            return new AllowedPointsForActionReply(_pointAction, FirmwareDriver.DecodeAllowedPointsForPointActionReply(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Allowed Points for Action {0}".Fmt(_pointAction);

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        public override string OperationTypeName => "AllowedPointsForPointAction";

        public override int GetHashCode()
        {
            // The action is mixed in, so different point actions give different hashes.
            return base.GetHashCode()*397 ^ _pointAction.GetHashCode();
        }

        public override string ToString()
        {
            // Appends the action so log lines tell requests apart.
            return "{0} {1}".Fmt(OperationTypeName, _pointAction);
        }
    }
}
