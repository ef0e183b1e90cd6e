using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    /// <summary>
    /// Sends one door action: 1 cycle, 2 unlock, 3 lock, 4 secure, 5 unsecure.
    /// </summary>
    public abstract class DoorActionOperation : OperationBase
    {
        private readonly int _door;
        private readonly byte _action;

        protected DoorActionOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int door, byte action)
            : base(connection, firmwareDriver, sessionLog, door)
        {
            _door = door;
            _action = action;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Command; } }

        protected override IPanelReply Run()
        {
            return AckOrNack(Send(RpsCommandCodes.DoorAction, (byte)_door, _action));
        }
    }
}
