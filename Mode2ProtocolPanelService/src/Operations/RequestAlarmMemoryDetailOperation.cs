using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Exceptions;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    /// <summary>
    ///     This multiple command operation requests the details of a single type of alarm memory
    /// </summary>
    public class RequestAlarmMemoryDetailOperation : MultiCommandOperationBase
    {
        /// <summary>
        /// Hides the base class logger with one named for this type.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Dictionary<int, string> _areaNames;

        private readonly AlarmMemoryPriorities _alarmPriority;

        private readonly Dictionary<int, PointDetail> _pointDetails;

        public RequestAlarmMemoryDetailOperation(IConnection connection, IFirmwareDriver firmwareDriver,
            ISessionLog sessionLog, AlarmMemoryPriorities alarmPriority, Dictionary<int, PointDetail> pointDetails,
            Dictionary<int, string> areaNames)
            : base(connection, firmwareDriver, sessionLog)
        {
            _alarmPriority = alarmPriority;
            _pointDetails = pointDetails;
            _areaNames = areaNames;
        }

        /// <summary>
        /// Compares only the alarm priority. The point details and area names are ignored.
        /// </summary>
        public bool Equals(RequestAlarmMemoryDetailOperation other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(other._alarmPriority, _alarmPriority);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type match, so subclasses are never equal to this class.
            if (obj.GetType() != typeof (RequestAlarmMemoryDetailOperation))
            {
                return false;
            }
            return Equals((RequestAlarmMemoryDetailOperation) obj);
        }

        /// <summary>
        ///     This method is called by the base class to run each command and decode its reply.  It loops until it has received
        ///     all of the subcommands
        /// </summary>
        public override IPanelReply RunCommands()
        {
            // The first request carries only the priority. Follow-up requests add a position taken
            // from the last item received.
            var bSubCmd = FirmwareDriver.RequestAlarmMemoryDetailCommand(_alarmPriority);
            SessionLog.LogSend(bSubCmd, SessionLogDescription);
            var reply = Connection.SendAndReceive(bSubCmd, SessionLogDescription);
            // A reply needs at least 3 bytes, because byte 2 is the response type. Here a short
            // reply throws, and the base class turns that into a PanelOperationFailedReply.
            if (2 > reply.Length - 1)
            {
                SessionLog.LogReply(reply,
                    "{0} Reply ({1})".Fmt(SessionLogDescription, PanelResponseTypes.Invalid));
                throw new InvalidDataException("Reply too short: {0}".Fmt(Utilities.PrintableByteArray(reply)));
            }
            SessionLog.LogReply(reply,
                "{0} Reply ({1})".Fmt(SessionLogDescription, (PanelResponseTypes) reply[2]));
            var alarmItemCollection = FirmwareDriver.DecodeAlarmMemoryDetailReply(reply);
            // Pages until the panel clears MoreItems. Every page must return at least one item, or
            // the Last() calls throw.
            while (alarmItemCollection.MoreItems)
            {
                // Resumes after the last item already held, named by its area, item number and
                // detail types.
                bSubCmd = FirmwareDriver.RequestAlarmMemoryDetailCommand(_alarmPriority,
                        alarmItemCollection.AlarmItems.Last().AreaNumber,
                        alarmItemCollection.AlarmItems.Last().ItemNumber,
                        alarmItemCollection.AlarmItems.Last().DetailTypes);
                SessionLog.LogSend(bSubCmd, "Additional {0}".Fmt(SessionLogDescription));
                // The session log text lacks the "Additional" prefix that the surrounding log
                // entries use.
                reply = Connection.SendAndReceive(bSubCmd, SessionLogDescription);
                if (2 > reply.Length - 1)
                {
                    SessionLog.LogReply(reply,
                        "Additional {0} Reply ({1})".Fmt(SessionLogDescription, PanelResponseTypes.Invalid));
                    throw new InvalidDataException("Reply too short: {0}".Fmt(Utilities.PrintableByteArray(reply)));
                }
                SessionLog.LogReply(reply,
                    "Additional {0} Reply ({1})".Fmt(SessionLogDescription, (PanelResponseTypes) reply[2]));
                var alarmItemCollection2 = FirmwareDriver.DecodeAlarmMemoryDetailReply(reply);
                // Pages are appended in arrival order, and the most recent page decides whether
                // the loop continues.
                alarmItemCollection.AlarmItems.AddRange(alarmItemCollection2.AlarmItems);
                alarmItemCollection.MoreItems = alarmItemCollection2.MoreItems;
            }
            // The caller's point and area dictionaries are passed through to label the items.
            return new AlarmMemoryDetailReply(_alarmPriority, alarmItemCollection.AlarmItems, _pointDetails, _areaNames);
        }

        /// <summary>
        ///     The description used to log the operation.  For most situations this can be the same as the toString, but
        ///     may also include information dependant on the data like bitmaps or lists of items
        /// </summary>
        public override string SessionLogDescription => "Alarm Event Detail for {0}".Fmt(_alarmPriority);

        /// <summary>
        ///     OperationType is used to determine what code is required to determine if the operation should be allowed if the
        ///     user does not have PASSCODE access
        /// </summary>
        public override OperationTypes OperationType => OperationTypes.Read;

        public override string OperationTypeName => "RequestAlarmMemoryDetail";

        public override int GetHashCode()
        {
            // Multiplying by 397 before the XOR spreads the name hash, so different priorities
            // give different results.
            return OperationTypeName.GetHashCode()*397 ^ _alarmPriority.GetHashCode();
        }

        public override string ToString()
        {
            return "{0} {1}".Fmt(OperationTypeName, _alarmPriority);
        }
    }
}
