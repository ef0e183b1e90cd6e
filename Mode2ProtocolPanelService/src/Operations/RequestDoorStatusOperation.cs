/*
 * Asks the panel for the status of a given set of doors and wraps the decoded result in a
 * door-status reply. The int-keyed dictionary of configured doors is kept for the life of the
 * operation and handed to the firmware driver twice, once to build the command and again to decode
 * the reply, so both steps see the same door set.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using System.Collections.Generic;

    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using Ssi.Utility.ExtensionMethods;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestDoorStatusOperation : OperationBase
    {
        private readonly Dictionary<int, string> _configuredDoors;

        public RequestDoorStatusOperation(
            IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, Dictionary<int, string> configuredDoors)
            : base(connection, firmwareDriver, sessionLog)
        {
            // Stored as given; later changes to the dictionary affect both the command and the
            // decoding.
            _configuredDoors = configuredDoors;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestDoorStatusCommand(_configuredDoors);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new DoorStatusReply(FirmwareDriver.DecodeDoorStatusReply(reply, _configuredDoors));
        }

        public override string SessionLogDescription
        {
            get { return "Request Door Status"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelStatus; }
        }

        public override string OperationTypeName
        {
            get { return "RequestStatus"; }
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is (base hash × 397) XOR the
            // dictionary's hash; Dictionary doesn't override GetHashCode, so that part follows the
            // instance, not its contents.
            return base.GetHashCode() * 397 ^ _configuredDoors.GetHashCode();
        }
    }
}
