/*
 * Asks the panel whether one output action is permitted and returns the decoded answer paired with
 * that action. The action given to the constructor feeds the command, the reply, the session-log
 * text, ToString and the hash, so it is the only value beyond the base that tells instances apart.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Ssi.Utility.ExtensionMethods;
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestPermissionForOutputActionOperation : OperationBase
    {
        private readonly OutputActions _outputAction;

        public RequestPermissionForOutputActionOperation(
            IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, OutputActions outputAction)
            : base(connection, firmwareDriver, sessionLog)
        {
            _outputAction = outputAction;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPermissionForOutputActionCommand(_outputAction);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The reply keeps the requested action beside the decoded answer, so a consumer knows
            // which action the answer is about.
            return
                new PermissionForOutputActionReply(_outputAction, FirmwareDriver.DecodePermissionForOutputActionReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Permission for Action {0}".Fmt(_outputAction); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "PermissionForOutputAction"; }
        }

        public override int GetHashCode()
        {
            // An enum's hash comes from its underlying value, so this is (base hash × 397) XOR
            // that value's hash, differing per action.
            return base.GetHashCode() * 397 ^ _outputAction.GetHashCode();
        }

        public override string ToString()
        {
            // Joins the type name with the action's enum name.
            return "{0} {1}".Fmt(OperationTypeName, _outputAction);
        }
    }
}
