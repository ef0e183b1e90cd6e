/*
 * Switches one output to a given state in a single command and returns the outcome as a
 * SetOutputState SuccessOrFailureReply. The output number and the state go into the command, the
 * log description, the hash and ToString.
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
    public class SetOutputStateOperation : OperationBase
    {
        private readonly int _outputNumber;
        private readonly OutputStates _outputState;

        public SetOutputStateOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int outputNumber, OutputStates outputState) : base(connection, firmwareDriver, sessionLog)
        {
            _outputNumber = outputNumber;
            _outputState = outputState;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.SetOutputStateCommand(_outputNumber, _outputState);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new SuccessOrFailureReply(FirmwareDriver.DecodeSetOutputStateReply(reply), PanelReplyTypes.SetOutputState, this);
        }

        public override string SessionLogDescription
        {
            get { return "Set Output {0} to {1}".Fmt(_outputNumber, _outputState); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.Active; }
        }

        public override string OperationTypeName
        {
            get { return "SetOutputState"; }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                // The number is folded in first, then the state, each step scaling the running
                // value by 397, so the two fields do not simply cancel under XOR.
                hashCode = (hashCode * 397) ^ _outputNumber.GetHashCode();
                hashCode = (hashCode * 397) ^ _outputState.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            // For output 5 set to state S this reads "SetOutputState 5 - S".
            return "{0} {1} - {2}".Fmt(OperationTypeName, _outputNumber, _outputState);
        }
    }
}
