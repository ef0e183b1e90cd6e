/*
 * Sets one door to a requested state with a single command and reports success or failure as a
 * SetDoorState reply. The door number and the state are the operation's only data; both feed the
 * command, the log text and the hash. Requests for the same door with different states therefore
 * hash apart.
 */
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class SetDoorStateOperation : OperationBase
    {
        private readonly int _doorNumber;
        private readonly DoorStates _doorState;

        public SetDoorStateOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int doorNumber, DoorStates doorState) : base(connection, firmwareDriver, sessionLog)
        {
            _doorNumber = doorNumber;
            _doorState = doorState;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.SetDoorStateCommand(_doorNumber, _doorState);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new SuccessOrFailureReply(FirmwareDriver.DecodeSetDoorStateReply(reply), PanelReplyTypes.SetDoorState, this);
        }

        public override string SessionLogDescription
        {
            get { return "Set Door {0} State to {1}".Fmt(_doorNumber, _doorState); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Active; }
        }

        public override string OperationTypeName
        {
            get { return "SetDoorState"; }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ _doorNumber.GetHashCode();
                // For example, door 2 with base hash h gives ((h*397)^2)*397, then XORs in the
                // state's hash; unchecked lets the products wrap.
                hashCode = (hashCode * 397) ^ _doorState.GetHashCode();
                return hashCode;
            }
        }
    }
}
