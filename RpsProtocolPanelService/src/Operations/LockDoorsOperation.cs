using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class LockDoorsOperation : DoorActionOperation
    {
        public LockDoorsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int door)
            : base(connection, firmwareDriver, sessionLog, door, 3)
        {
        }
    }
}
