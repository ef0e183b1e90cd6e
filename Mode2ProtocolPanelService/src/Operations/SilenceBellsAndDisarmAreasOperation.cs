/*
 * Tries to silence bells and then disarms the same areas, as two commands in that order. Any
 * failure of the silence step, whether a non-Success result or an exception, is only logged as a
 * warning, and the disarm is still sent. The disarm step has no such handling, so its exceptions
 * leave the method. The returned reply reflects only the disarm result, typed as ArmAreas, and the
 * constructor rejects null or empty area lists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class SilenceBellsAndDisarmAreasOperation : MultiCommandOperationBase
    {
        private readonly List<int> _areaNumbers;
        /// <summary>
        /// Class-wide logger for this type, used only for the silence-step warnings.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public SilenceBellsAndDisarmAreasOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<int> areaNumbers) : base(connection, firmwareDriver, sessionLog)
        {
            if (areaNumbers == null || areaNumbers.Count == 0)
            {
                throw new ArgumentException("SilenceBellsAndDisarmAreasOperation must receive at least one area.");
            }
            _areaNumbers = areaNumbers;
        }

        public override IPanelReply RunCommands()
        {
            // The silence step is wrapped so that nothing thrown while building, sending or
            // decoding it can stop the disarm.
            try
            {
                byte[] silenceBellsCommand = FirmwareDriver.SilenceBellsCommand(_areaNumbers);
                SessionLog.LogSend(silenceBellsCommand, "Silence Bells");
                byte[] silenceBellsReply = Connection.SendAndReceive(silenceBellsCommand, "Silence Bells");
                SessionLog.LogReply(silenceBellsReply, FormatReplyText("Silence Bells reply", silenceBellsReply));
                var result = FirmwareDriver.DecodeSilenceBellsReply(silenceBellsReply);
                // A non-Success result is not rethrown; it only produces a warning when warnings
                // are enabled.
                if (result != ActionResults.Success && Logger.IsWarnEnabled)
                {
                    Logger.Warn("Error Silencing bells: {0}. Will still try to disarm".Fmt(result));
                }
            }
            catch (Exception ex)
            {
                if (Logger.IsWarnEnabled)
                {
                    Logger.Warn("Error Silencing bells - will still try to disarm", ex);
                }
            }
            
            // The disarm goes through the arm-areas command with AreaArmTypes.Disarm for the same
            // area list.
            byte[] disarmCommand = FirmwareDriver.ArmAreasCommand(AreaArmTypes.Disarm, _areaNumbers);
            SessionLog.LogSend(disarmCommand, "Disarm Areas");
            byte[] disarmReply = Connection.SendAndReceive(disarmCommand, "Disarm Areas");
            SessionLog.LogReply(disarmReply, FormatReplyText("DisarmAreas reply", disarmReply));
            // Decoded with the arm-areas decoder; the silence outcome is not carried in this
            // reply.
            return  new SuccessOrFailureReply(FirmwareDriver.DecodeArmAreasReply(disarmReply), PanelReplyTypes.ArmAreas, this);
                                           
        }

        public override string SessionLogDescription
        {
            get { return "Silence bells and disarm areas {0}".Fmt(_areaNumbers.ToCommaString()); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Active; }
        }

        public override string OperationTypeName
        {
            get { return "SilenceBellsAndDisarmAreas"; }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                foreach (var point in _areaNumbers)
                {
                    // Order-sensitive fold: for base h and areas [1,2] it gives ((h*397)^1)*397^2.
                    hashCode = (hashCode * 397) ^ point.GetHashCode();
                }
                return hashCode;
            }
        }

        public override string ToString()
        {
            return "{0} {1}".Fmt(OperationTypeName, _areaNumbers.ToCommaString());
        }
    }
}
