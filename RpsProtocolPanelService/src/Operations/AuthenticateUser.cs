using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using System.Text;

namespace RpsProtocol.PanelService.Operations
{
    public class AuthenticateUser : OperationBase
    {
        private readonly string _userPasscode;

        public AuthenticateUser(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, string userPasscode)
            : base(connection, firmwareDriver, sessionLog, userPasscode)
        {
            _userPasscode = userPasscode;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Login; } }

        protected override IPanelReply Run()
        {
            return new AuthenticateUserReply(Send(RpsCommandCodes.AuthenticateUser, Encoding.ASCII.GetBytes(_userPasscode)), FirmwareDriver);
        }
    }
}
