using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class PointStatusForSinglePointOperation : OperationBase
    {
        private readonly byte _pointNumber;

        public PointStatusForSinglePointOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte pointNumber)
            : base(connection, firmwareDriver, sessionLog, pointNumber)
        {
            _pointNumber = pointNumber;
        }

        protected override IPanelReply Run()
        {
            // The panel answers with the whole block of eight points.
            var blockNumber = (byte)(_pointNumber / 8);
            return new PointStatusForSinglePointReply(Send(RpsCommandCodes.PointStatus, blockNumber), FirmwareDriver, blockNumber, _pointNumber);
        }
    }
}
