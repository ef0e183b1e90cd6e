using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class RequestFaultedPointsOperation : OperationBase
    {
        private readonly byte[] _areaMask;

        public RequestFaultedPointsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte[] areaMask)
            : base(connection, firmwareDriver, sessionLog, areaMask)
        {
            _areaMask = areaMask;
        }

        protected override IPanelReply Run()
        {
            return new FaultedPointsReply(Send(RpsCommandCodes.FaultedPoints, _areaMask), FirmwareDriver);
        }
    }
}
