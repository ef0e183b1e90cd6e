/*
 * Sends a service-bypass action for a list of points, split into batches of at most 98 points per
 * command, and logs each batch with its index. Batches go out in order, and the loop stops at the
 * first result that isn't Success, so earlier batches have already been sent while later ones
 * never are. The reply carries the full point list and the action, together with the last decoded
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class ServiceBypassPointsOperation : MultiCommandOperationBase
    {
        private readonly List<int> _pointNumbers;
        private readonly ServiceBypassActions _action;

        public ServiceBypassPointsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<int> pointNumbers, ServiceBypassActions action) : base(connection, firmwareDriver, sessionLog)
        {
            _pointNumbers = pointNumbers;
            _action = action;
        }

        public override IPanelReply RunCommands()
        {
            // Batch size; for example, 200 points give Ceiling(200/98.0) = 3 batches of 98, 98 and
            // 4 points.
            var maxPointsPerCommand = 98;
            var batchesRequired = (int) Math.Ceiling(_pointNumbers.Count/(double) maxPointsPerCommand);
            // Starts at Success, so an empty point list, which gives zero batches, returns Success
            // without sending anything.
            var actionResult = ActionResults.Success;

            for (var batch = 0; batch < batchesRequired; batch++)
            {
                // get a subset of the points to bypass in the batch
                byte[] commandBytes = FirmwareDriver.ServiceBypassPointsCommand(_pointNumbers.Skip(batch*maxPointsPerCommand).Take(maxPointsPerCommand).ToList(), _action);
                // The send log, the transport call and the reply log share the same "batch
                // n/total" label, with n counted from 1.
                SessionLog.LogSend(commandBytes, "Service Bypass Action: {0} (batch {1}/{2})".Fmt(_action, batch + 1, batchesRequired));
                byte[] reply = Connection.SendAndReceive(commandBytes, "Service Bypass Action: {0} (batch {1}/{2})".Fmt(_action, batch + 1, batchesRequired));
                SessionLog.LogReply(reply, "Service Bypass Action: {0} (batch {1}/{2}) reply".Fmt(_action,batch+1, batchesRequired));

                actionResult = FirmwareDriver.DecodeServiceBypassPointsReply(reply);
                if (actionResult != ActionResults.Success)
                {
                    // Stops at the first failing batch; that failing result is the one the reply
                    // reports.
                    break;
                }
            }
            return new ServiceBypassPointsReply(_pointNumbers, _action, actionResult);    
        }

        public override string SessionLogDescription
        {
            get { return "Service Bypass Action: {0}".Fmt(_action); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Active; }
        }

        public override string OperationTypeName
        {
            get { return "ServiceBypass {0}".Fmt(_action); }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                hashCode = (hashCode*397) ^ (int)_action;
                // The action is mixed in before the points, so the same points with a different
                // action hash differently.
                hashCode = _pointNumbers.Aggregate(hashCode, (current, point) => (current*397) ^ point);
                return hashCode;
            }
        }
    }
}
