/*
 * Sends a set-time command carrying the given DateTime and reports the outcome as a SetPanelTime
 * success-or-failure reply. The value is passed to the driver as given, with no conversion in this
 * class, and the hash is the base one because this class does not override it.
 */
using System;
using log4net;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class SetPanelTimeOperation : OperationBase
    {
        private readonly DateTime _dateTime;

        public SetPanelTimeOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, DateTime dateTime) : base(connection, firmwareDriver, sessionLog)
        {
            _dateTime = dateTime;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.SetPanelTimeCommand(_dateTime);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new SuccessOrFailureReply(FirmwareDriver.DecodeSetPanelTimeReply(reply), Enumerations.PanelReplyTypes.SetPanelTime, this);
        }

        public override string SessionLogDescription
        {
            get { return "Set Panel Time to {0}".Fmt(_dateTime); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Active; }
        }

        public override string OperationTypeName
        {
            get { return "SetPanelTime"; }
        }
    }
}
