/*
 * Builds a status snapshot for a given set of points by asking the panel up to three times: first
 * for the faulted point list, then for the bypassed and isolated lists. The bypassed and isolated
 * requests are sent only when the feature-bit service reports format 1 for the matching command
 * code. Each supplied point starts as Normal, and each list overwrites the state of the points it
 * names, so later queries win: a point reported both faulted and isolated ends as Isolated.
 * Reported point numbers missing from the supplied dictionary are skipped. Every send and reply
 * goes to the session log, and the statuses come back wrapped in a PointStatusReply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixdalin.FeatureBits;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.Model;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class RequestPointStatusOperation : MultiCommandOperationBase
    {
        /// <summary>
        /// Maps point number to configuration details; its keys decide which points appear in the
        /// reply, and they also feed the hash.
        /// </summary>
        private readonly Dictionary<int, PointDetail> _points;

        public RequestPointStatusOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, Dictionary<int, PointDetail> points) : base(connection, firmwareDriver, sessionLog)
        {
            _points = points;
        }

        public override IPanelReply RunCommands()
        {
            List<PointStatus> statuses = new List<PointStatus>();
            // Every supplied point starts as Normal; the faulted, bypassed and isolated lists
            // below change it.
            statuses.AddRange(_points.Select(x => new PointStatus(x.Key, _points[x.Key].PrimaryAreaNumber, PointLogicalStates.Normal, _points[x.Key].SecondaryAreaNumber) { Description = _points[x.Key].Text }));


            // Send request for faulted points and save the logical status as faulted.
            byte[] faultedPointsCommand = FirmwareDriver.RequestFaultedPointsCommand();
            SessionLog.LogSend(faultedPointsCommand, "Faulted Points");
            byte[] faultedPointsReply = Connection.SendAndReceive(faultedPointsCommand, "Faulted Points");
            SessionLog.LogReply(faultedPointsReply, "Faulted Points reply");
            List<int> faultedPointsOnPanel = FirmwareDriver.DecodeRequestFaultedPointsReply(faultedPointsReply);

            foreach (int pointNumber in faultedPointsOnPanel)
            {
                // Linear search per reported point; a number not among the supplied points gives
                // null and is ignored.
                PointStatus point = statuses.FirstOrDefault(x => x.PointNumber == pointNumber);
                if (point != null)
                {
                    point.PointLogicalState = PointLogicalStates.Faulted;
                }
            }

            //Send request for bypassed points and save the logical status as bypassed.
            if (FirmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.ReadBypassed).Any(x => x.FormatNumber == 1))
            {
                // Reached only when ReadBypassed supports format 1; otherwise no bypass request is
                // sent and no point can end as Bypassed.
                byte[] bypassedPointsCommand = FirmwareDriver.RequestBypassedPointsCommand();
                SessionLog.LogSend(bypassedPointsCommand, "Bypassed Points");
                byte[] bypassedPointsReply =  Connection.SendAndReceive(bypassedPointsCommand, "Bypassed Points");
                SessionLog.LogReply(bypassedPointsReply, "Bypassed Points reply");
                BypassedPointsCollection bypassedPointsOnPanel = FirmwareDriver.DecodeRequestBypassedPointsReply(bypassedPointsReply);

                foreach (int pointNumber in bypassedPointsOnPanel.PointNumbers)
                {
                    PointStatus point = statuses.FirstOrDefault(x => x.PointNumber == pointNumber);
                    if (point != null)
                    {
                        // Overwrites a Faulted state set by the previous loop.
                        point.PointLogicalState = PointLogicalStates.Bypassed;
                    }
                }
            }

            //Send request for isolated points and save the logical status as isolated.
            if (FirmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.ReadIsolatedPoints).Any(x => x.FormatNumber == 1))
            {
                // The isolated reply decodes into the same collection type as the bypassed one;
                // this block runs last, so Isolated overrides both earlier states.
                byte[] isolatedPointsCommand = FirmwareDriver.RequestIsolatededPointsCommand();
                SessionLog.LogSend(isolatedPointsCommand, "Isolated Points");
                byte[] isolatedPointsReply = Connection.SendAndReceive(isolatedPointsCommand, "Isolated Points");
                SessionLog.LogReply(isolatedPointsReply, "Isolated Points reply");
                BypassedPointsCollection isolatedPointsOnPanel = FirmwareDriver.DecodeRequestIsolatedPointsReply(isolatedPointsReply);

                foreach (int pointNumber in isolatedPointsOnPanel.PointNumbers)
                {
                    PointStatus point = statuses.FirstOrDefault(x => x.PointNumber == pointNumber);
                    if (point != null)
                    {
                        point.PointLogicalState = PointLogicalStates.Isolated;
                    }
                }
            }


            PointStatusCollection pointStates = new PointStatusCollection(statuses);
            PointStatusReply panelReply = new PointStatusReply(pointStates);
            return panelReply;
        }

        public override string SessionLogDescription
        {
            // For example, a dictionary of 12 points gives "Request Point Status (12 points)".
            get { return "Request Point Status ({0} points)".Fmt(_points.Count); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Silent; }
        }

        public override string OperationTypeName
        {
            get { return "RequestPointStatus"; }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                // Folds each key into the base hash: starting from h, keys 3 then 7 give
                // ((h*397)^3)*397^7, in dictionary enumeration order; unchecked lets the multiply
                // wrap instead of throwing.
                hashCode = _points.Aggregate(hashCode, (current, point) => (current*397) ^ point.Key);
                return hashCode;
            }
        }
    }
}
