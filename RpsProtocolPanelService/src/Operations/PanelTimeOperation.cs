using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class PanelTimeOperation : OperationBase
    {
        public PanelTimeOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override OperationTypes OperationType { get { return OperationTypes.RegularHeartBeat; } }

        protected override IPanelReply Run()
        {
            return new PanelTimeReply(Send(RpsCommandCodes.PanelTime), FirmwareDriver);
        }
    }
}
