using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class UnlockDoorsOperation : DoorActionOperation
    {
        public UnlockDoorsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int door)
            : base(connection, firmwareDriver, sessionLog, door, 2)
        {
        }
    }
}
