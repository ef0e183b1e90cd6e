using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class ArmAreasExitDelayOperation : OperationBase
    {
        private readonly byte[] _areaMask;

        public ArmAreasExitDelayOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte[] areaMask)
            : base(connection, firmwareDriver, sessionLog, areaMask)
        {
            _areaMask = areaMask;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Command; } }

        protected override IPanelReply Run()
        {
            return AckOrNack(Send(RpsCommandCodes.ArmAreasExitDelay, _areaMask));
        }
    }
}
