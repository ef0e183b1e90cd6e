using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class PointMetadataForBlockOperation : OperationBase
    {
        private readonly byte _blockNumber;

        public PointMetadataForBlockOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte blockNumber)
            : base(connection, firmwareDriver, sessionLog, blockNumber)
        {
            _blockNumber = blockNumber;
        }

        protected override IPanelReply Run()
        {
            return new PointMetadataForBlockReply(Send(RpsCommandCodes.PointMetadata, _blockNumber), FirmwareDriver, _blockNumber);
        }
    }
}
