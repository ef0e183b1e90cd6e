/*
 * Asks the panel which points belong to one area and returns the decoded list paired with that
 * area's number. The area number given to the constructor feeds the command, the reply, the
 * session-log text, ToString and the hash, so instances differ only by area.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Ssi.Utility.ExtensionMethods;
    using Interfaces;
    using PanelReplies;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class RequestPointsInAreaOperation : OperationBase
    {
        private readonly int _areaNumber;

        public RequestPointsInAreaOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int areaNumber)
            : base(connection, firmwareDriver, sessionLog)
        {
            _areaNumber = areaNumber;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPointsInAreaCommand(_areaNumber);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The area number in the reply comes from this operation, not from the decoded bytes.
            return new PointsInAreaReply(_areaNumber, FirmwareDriver.DecodeRequestPointsInAreaReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Points In Area {0}".Fmt(_areaNumber); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "PointsInArea"; }
        }

        public override int GetHashCode()
        {
            // An int's hash is the number itself, so area 2 gives (base hash × 397) ^ 2.
            return base.GetHashCode() * 397 ^ _areaNumber.GetHashCode();
        }

        public override string ToString()
        {
            // Joins the type name and area number, e.g. "PointsInArea 2" for area 2.
            return "{0} {1}".Fmt(OperationTypeName, _areaNumber);
        }
    }
}
