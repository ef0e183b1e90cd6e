using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class CycleDoorsOperation : DoorActionOperation
    {
        public CycleDoorsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int door)
            : base(connection, firmwareDriver, sessionLog, door, 1)
        {
        }
    }
}
