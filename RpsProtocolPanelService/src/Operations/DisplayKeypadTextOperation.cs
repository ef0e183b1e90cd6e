using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using System.Linq;
using System.Text;

namespace RpsProtocol.PanelService.Operations
{
    public class DisplayKeypadTextOperation : OperationBase
    {
        private readonly byte[] _keypadMask;
        private readonly string _text;

        public DisplayKeypadTextOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, byte[] keypadMask, string text)
            : base(connection, firmwareDriver, sessionLog, keypadMask, text)
        {
            _keypadMask = keypadMask;
            _text = text;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Command; } }

        protected override IPanelReply Run()
        {
            var data = new[] { (byte)_keypadMask.Length }.Concat(_keypadMask).Concat(Encoding.ASCII.GetBytes(_text)).ToArray();
            return AckOrNack(Send(RpsCommandCodes.DisplayKeypadText, data));
        }
    }
}
