using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class PanelStatusOperation : OperationBase
    {
        public PanelStatusOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        protected override IPanelReply Run()
        {
            return new PanelStatusReply(Send(RpsCommandCodes.PanelStatus), FirmwareDriver);
        }
    }
}
