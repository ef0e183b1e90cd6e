using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class HangupOperation : OperationBase
    {
        public HangupOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override OperationTypes OperationType { get { return OperationTypes.Logout; } }

        protected override IPanelReply Run()
        {
            return AckOrNack(Send(RpsCommandCodes.Hangup));
        }
    }
}
