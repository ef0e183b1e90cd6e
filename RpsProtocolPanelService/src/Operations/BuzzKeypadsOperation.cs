using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class BuzzKeypadsOperation : OperationBase
    {
        private readonly byte[] _keypadMask;

        public BuzzKeypadsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte[] keypadMask)
            : base(connection, firmwareDriver, sessionLog, keypadMask)
        {
            _keypadMask = keypadMask;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Command; } }

        protected override IPanelReply Run()
        {
            return AckOrNack(Send(RpsCommandCodes.BuzzKeypads, _keypadMask));
        }
    }
}
