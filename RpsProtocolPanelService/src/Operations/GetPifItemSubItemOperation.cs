using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.Operations
{
    public class GetPifItemSubItemOperation : OperationBase
    {
        private readonly byte _itemNumber;
        private readonly byte _subitemNumber;

        public GetPifItemSubItemOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte itemNumber, byte subitemNumber)
            : base(connection, firmwareDriver, sessionLog, itemNumber, subitemNumber)
        {
            _itemNumber = itemNumber;
            _subitemNumber = subitemNumber;
        }

        protected override IPanelReply Run()
        {
            return new ItemSubitemReply(Send(RpsCommandCodes.PifItemSubitem, _itemNumber, _subitemNumber), FirmwareDriver);
        }
    }
}
