/*
 * Silences bells in one or more areas with one command and returns the outcome as a SilenceBells
 * SuccessOrFailureReply. It uses the same driver command and decoder as the silence step of the
 * combined silence-and-disarm operation. Here, though, the result is returned to the caller
 * instead of only being logged, and at least one area is required.
 */
using System;
using System.Collections.Generic;
using log4net;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class SilenceBellsOperation : OperationBase
    {
        /// <summary>
        /// Holds a reference to the caller's list, so later changes to it alter the command, the
        /// log text and the hash.
        /// </summary>
        private readonly List<int> _areaNumbers;

        public SilenceBellsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<int> areaNumbers) : base(connection, firmwareDriver, sessionLog)
        {
            if (areaNumbers == null || areaNumbers.Count == 0)
            {
                // Thrown for both null and empty lists, before any command can be built.
                throw new ArgumentException("SilenceBellsOperation must receive at least one area.");
            }
            _areaNumbers = areaNumbers;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.SilenceBellsCommand(_areaNumbers);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new SuccessOrFailureReply(FirmwareDriver.DecodeSilenceBellsReply(reply), Enumerations.PanelReplyTypes.SilenceBells,this);
        }

        public override string SessionLogDescription
        {
            get { return "Silence bells in areas {0}".Fmt(_areaNumbers.ToCommaString()); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Active; }
        }

        public override string OperationTypeName
        {
            get { return "SilenceBells"; }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                foreach (var point in _areaNumbers)
                {
                    // For base h and areas [1,2] this gives ((h*397)^1)*397^2, so the order of the
                    // areas changes the hash.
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
