using System.Collections.Generic;
using System.Linq;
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
    /// Requests status for the given areas. The dictionary is used both to build the command and to
    /// decode the reply.
    /// </summary>
    public class RequestAreaStatusOperation : OperationBase
    {
        private readonly Dictionary<int, string> _areas;

        public RequestAreaStatusOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog, Dictionary<int, string> areas)
            : base(connection, firmwareDriver, sessionLog)
        {
            _areas = areas;
        }

        /// <summary>
        ///     Returns the next subcommand required to execute this operation
        /// </summary>
        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestAreaStatusCommand(_areas);
        }

        /// <summary>
        ///     Decode a subcommand reply and return the result.
        /// </summary>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The same areas dictionary is passed to the decoder so results can be matched to
            // those areas.
            return new AreaStatusReply(FirmwareDriver.DecodeAreaStatusReply(reply, _areas));
        }

        /// <summary>
        ///     Return a description of this command suitable for logging
        /// </summary>
        public override string SessionLogDescription => "Request Area Status ({0} areas)".Fmt(_areas.Count);

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Read;

        public override string OperationTypeName => "RequestAreaStatus";

        public override int GetHashCode()
        {
            var hashCode = base.GetHashCode();
            // Folds only the area keys, in dictionary order. For example, a base hash b and keys 1
            // and 2 give ((b * 397) ^ 1) * 397 ^ 2.
            hashCode = _areas.Aggregate(hashCode, (current, area) => (current*397) ^ area.Key);
            return hashCode;
        }
    }
}
