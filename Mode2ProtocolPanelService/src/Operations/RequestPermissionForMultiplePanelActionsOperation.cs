/*
 * Asks the panel whether several panel actions are permitted in one request and wraps the decoded
 * answer in a multiple-actions permission reply. The list of actions is stored as given and passed
 * whole to the firmware driver for the command; unlike the single-action request, the decoded
 * reply isn't paired with the actions here.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using System.Collections.Generic;

    using Ssi.Utility.ExtensionMethods;
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestPermissionForMultiplePanelActionsOperation : OperationBase
    {
        private readonly List<PanelActions> _panelActions;

        public RequestPermissionForMultiplePanelActionsOperation(
            IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<PanelActions> panelActions)
            : base(connection, firmwareDriver, sessionLog)
        {
            // The list is not copied, so changes made to it before GetCommand runs change the
            // request.
            _panelActions = panelActions;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPermissionsForMultiplePanelActionsCommand(_panelActions);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return
                new PanelPermissionForMultipleActionsReply(FirmwareDriver.DecodePermissionsForMultiplePanelActionsReply(reply));
        }

        public override string SessionLogDescription
        {
            // string.Join over the list uses each action's ToString, which for an enum is its
            // name, separated by commas with no spaces.
            get { return "Permission for Panel Actions {0}".Fmt(string.Join(",", _panelActions)); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "PermissionForAreaAction"; }
        }

        public override int GetHashCode()
        {
            // (base hash × 397) XOR the list's hash; List doesn't override GetHashCode, so
            // operations built from different list instances with the same actions hash
            // differently.
            return base.GetHashCode() * 397 ^ _panelActions.GetHashCode();
        }

        public override string ToString()
        {
            return "{0} {1}".Fmt(OperationTypeName, _panelActions);
        }
    }
}
