using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class UserMetadataForBlockOperation : OperationBase
    {
        private readonly byte _blockNumber;

        public UserMetadataForBlockOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte blockNumber)
            : base(connection, firmwareDriver, sessionLog, blockNumber)
        {
            _blockNumber = blockNumber;
        }

        protected override IPanelReply Run()
        {
            return new UserMetadataForBlockReply(Send(RpsCommandCodes.UserMetadata, _blockNumber), FirmwareDriver, _blockNumber);
        }
    }
}
