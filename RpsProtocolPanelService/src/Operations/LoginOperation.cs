using System.Linq;
using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility;

namespace RpsProtocol.PanelService.Operations
{
    /// <summary>
    /// Sends the passcode bytes, followed by the data lock code when one is given.
    /// </summary>
    public class LoginOperation : OperationBase
    {
        private readonly string _rpsPasscode;
        private readonly int? _dataLockCode;

        public LoginOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, string rpsPasscode, int? dataLockCode)
            : base(connection, firmwareDriver, sessionLog, dataLockCode)
        {
            _rpsPasscode = rpsPasscode;
            _dataLockCode = dataLockCode;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Login; } }

        protected override IPanelReply Run()
        {
            var data = Utilities.HexCharsToNibbles(_rpsPasscode);
            if (_dataLockCode.HasValue)
                data = data.Concat(Utilities.IntToByteArray(_dataLockCode.Value, 2)).ToArray();
            return AckOrNack(Send(RpsCommandCodes.Login, data));
        }
    }
}
