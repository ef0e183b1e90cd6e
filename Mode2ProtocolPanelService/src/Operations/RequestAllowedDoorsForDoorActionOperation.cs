using log4net;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    /// <summary>
    /// Asks the panel which doors the current user may apply one door action to.
    /// </summary>
    public class RequestAllowedDoorsForDoorActionOperation : OperationBase
    {
        private readonly DoorActions _doorAction;

        public RequestAllowedDoorsForDoorActionOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog, DoorActions doorAction)
            : base(connection, firmwareDriver, sessionLog)
        {
            _doorAction = doorAction;
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestAllowedDoorsForDoorActionCommand(_doorAction);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The requested action is kept with the decoded doors so the reply shows what it
            // answers.
            return new AllowedDoorsForActionReply(_doorAction, FirmwareDriver.DecodeAllowedDoorsForDoorActionReply(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Allowed Doors for Action {0}".Fmt(_doorAction);

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        /// <summary>
        /// The name reads "AreaAction" although this request is about doors.
        /// </summary>
        public override string OperationTypeName => "AllowedDoorsForAreaAction";

        public override int GetHashCode()
        {
            // The action is mixed in, so different door actions do not compare equal.
            return base.GetHashCode()*397 ^ _doorAction.GetHashCode();
        }
    }
}
