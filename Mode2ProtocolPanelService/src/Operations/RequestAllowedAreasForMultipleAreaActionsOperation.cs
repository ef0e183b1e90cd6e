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
    /// Covers several area actions in one exchange, instead of one request per action.
    /// </summary>
    public class RequestAllowedAreasForMultipleAreaActionsOperation : OperationBase
    {
        private readonly List<AreaActions> _areaActions;

        public RequestAllowedAreasForMultipleAreaActionsOperation(IConnection connection,
            IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<AreaActions> areaActions)
            : base(connection, firmwareDriver, sessionLog)
        {
            // The list is stored as given; changes made to it later by the caller show in the
            // command and in the log text.
            _areaActions = areaActions;
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            // All actions are sent in a single command, in list order.
            return FirmwareDriver.RequestAllowedAreasForMultipleAreaActionsCommand(_areaActions);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new AllowedAreasForMultipleActionsReply(FirmwareDriver.DecodeAllowedAreasForMultipleAreaActionsReply(reply));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Allowed Areas for Action {0}".Fmt(string.Join(", ", _areaActions));

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Teen;

        /// <summary>
        /// Shares its OperationTypeName with the single-action area request, so the base hash part
        /// is the same for both.
        /// </summary>
        public override string OperationTypeName => "AllowedAreasForAreaAction";

        public override int GetHashCode()
        {
            // The list's own GetHashCode is mixed in, not a hash of its elements.
            return base.GetHashCode()*397 ^ _areaActions.GetHashCode();
        }

        public override string ToString()
        {
            // Formats the list object itself rather than its elements.
            return "{0} {1}".Fmt(OperationTypeName, _areaActions);
        }
    }
}
