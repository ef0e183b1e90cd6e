using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using System;

namespace RpsProtocol.PanelService.Operations
{
    public class SetPanelTimeOperation : OperationBase
    {
        private readonly DateTime _dateTime;

        public SetPanelTimeOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, DateTime dateTime)
            : base(connection, firmwareDriver, sessionLog, dateTime)
        {
            _dateTime = dateTime;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Command; } }

        protected override IPanelReply Run()
        {
            // [MM DD YY hh mm PM], the hour in 12-hour form as PanelTimeReply reads it.
            var hour = _dateTime.Hour % 12 == 0 ? 12 : _dateTime.Hour % 12;
            return AckOrNack(Send(RpsCommandCodes.SetPanelTime, (byte)_dateTime.Month, (byte)_dateTime.Day, (byte)(_dateTime.Year % 100), (byte)hour, (byte)_dateTime.Minute, (byte)(_dateTime.Hour >= 12 ? 1 : 0)));
        }
    }
}
