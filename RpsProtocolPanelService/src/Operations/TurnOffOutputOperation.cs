using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class TurnOffOutputOperation : OperationBase
    {
        private readonly byte _outputNumber;

        public TurnOffOutputOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte outputNumber)
            : base(connection, firmwareDriver, sessionLog, outputNumber)
        {
            _outputNumber = outputNumber;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Command; } }

        protected override IPanelReply Run()
        {
            return AckOrNack(Send(RpsCommandCodes.SetOutput, _outputNumber, 0));
        }
    }
}
