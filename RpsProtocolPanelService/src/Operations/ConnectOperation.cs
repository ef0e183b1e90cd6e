using System.Linq;
using RpsProtocol.PanelService.FirmwareDrivers;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility;

namespace RpsProtocol.PanelService.Operations
{
    /// <summary>
    /// Asks for a challenge and answers it with the challenge XORed with the passcode bytes. The
    /// result is an AckOrNakReply: accepted or not.
    /// </summary>
    public class ConnectOperation : OperationBase
    {
        private readonly string _rpsPasscode;
        private readonly byte _userType;

        public ConnectOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, string rpsPasscode, byte userType)
            : base(connection, firmwareDriver, sessionLog, userType)
        {
            _rpsPasscode = rpsPasscode;
            _userType = userType;
        }

        public override OperationTypes OperationType { get { return OperationTypes.Connection; } }

        protected override IPanelReply Run()
        {
            var challengeReply = new GetChallengeReply(Send(RpsCommandCodes.GetChallenge, _userType), FirmwareDriver);
            if (!challengeReply.MessageIsValid)
                return new AckOrNakReply(false, challengeReply.SequenceNumber);

            var passcodeBytes = Utilities.HexCharsToNibbles(_rpsPasscode);
            var response = challengeReply.ChallengeBytes.Select((b, i) => (byte)(b ^ passcodeBytes[i % passcodeBytes.Length])).ToArray();
            var acceptReply = new AckReply(Send(RpsCommandCodes.ChallengeResponse, response), FirmwareDriver);
            return new AckOrNakReply(acceptReply.MessageIsValid, acceptReply.SequenceNumber);
        }
    }
}
