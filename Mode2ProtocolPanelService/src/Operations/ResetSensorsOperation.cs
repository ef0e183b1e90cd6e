/*
 * Resets sensors in one or more areas with a single command built from the area list, and reports
 * success or failure as a ResetSensors reply. The constructor refuses a null or empty list, so the
 * command, log text, hash and ToString only ever see at least one area.
 */
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using System;
using System.Collections.Generic;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class ResetSensorsOperation : OperationBase
    {
        /// <summary>
        /// Holds a reference to the caller's list; changes made to it afterwards show up in the
        /// command, the log text and the hash.
        /// </summary>
        private readonly List<int> _areaNumbers;

        public ResetSensorsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<int> areaNumbers) : base(connection, firmwareDriver, sessionLog)
        {
            if (areaNumbers == null || areaNumbers.Count == 0)
            {
                // Thrown for null as well as empty input, so callers get ArgumentException in both
                // cases rather than ArgumentNullException.
                throw new ArgumentException("ResetSensorsOperation must receive at least one area.");
            }
            _areaNumbers = areaNumbers;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.ResetSensorsCommand(_areaNumbers);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new SuccessOrFailureReply(FirmwareDriver.DecodeResetSensorsReply(reply), PanelReplyTypes.ResetSensors, this);
        }

        public override string SessionLogDescription
        {
            get { return "Reset sensors in areas {0}".Fmt(_areaNumbers.ToCommaString()); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Active; }
        }

        public override string OperationTypeName
        {
            get { return "ResetSensors"; }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                foreach (var point in _areaNumbers)
                {
                    // Order matters: areas [1,2] and [2,1] hash differently because each step
                    // multiplies by 397 before the XOR.
                    hashCode = (hashCode*397) ^ point.GetHashCode();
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
