using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class OutputStatusOperation : OperationBase
    {
        public OutputStatusOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        protected override IPanelReply Run()
        {
            return new OutputListStatusReply(Send(RpsCommandCodes.OutputStatus), FirmwareDriver);
        }
    }
}
