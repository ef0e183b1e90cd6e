/*
 * Fetches the English text for one door and returns it paired with that door's number. The number
 * given to the constructor is the only per-instance value: it goes into the command, into the
 * reply, into the session-log text, into ToString and into the hash, so two instances differ only
 * by door.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using Ssi.Utility.ExtensionMethods;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestDoorTextOperation : OperationBase
    {
        private readonly int _doorNumber;

        public RequestDoorTextOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int doorNumber)
            : base(connection, firmwareDriver, sessionLog)
        {
            _doorNumber = doorNumber;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestDoorTextCommand(_doorNumber, LanguageTypes.English);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The reply gets the door number from this operation, not from the decoded text.
            return new DoorTextReply(_doorNumber, FirmwareDriver.DecodeRequestDoorTextReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Request Door Text for door {0}".Fmt(_doorNumber); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "RequestDoorText"; }
        }

        public override int GetHashCode()
        {
            // Computed as (base hash × 397) XOR the door number's hash; an int's hash is the
            // number itself, so door 3 gives (base × 397) ^ 3.
            return base.GetHashCode() * 397 ^ _doorNumber.GetHashCode();
        }

        public override string ToString()
        {
            // Joins the type name and door number, e.g. "RequestDoorText 3" for door 3.
            return "{0} {1}".Fmt(OperationTypeName, _doorNumber);
        }
    }
}
