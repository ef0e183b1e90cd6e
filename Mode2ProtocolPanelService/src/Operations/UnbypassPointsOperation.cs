/*
 * Unbypasses a list of points. The constructor rejects a null or empty list, GetCommand has the
 * driver encode the whole list into one command, and DecodeReply pairs that list with the driver's
 * decoded result. The list is kept by reference, so caller changes after construction appear in
 * the command, log text and hash.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using System.Collections.Generic;
    using Mode2Protocol.PanelService.Interfaces;
    using Mode2Protocol.PanelService.PanelReplies;
    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;
    using Ssi.Utility.ExtensionMethods;

    /// <summary>
    /// Operation for unbypassing zones.
    /// </summary>
    public class UnbypassPointsOperation : OperationBase
    {
        private readonly List<int> _pointNumbers;

        public UnbypassPointsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<int> pointNumbers)
            : base(connection, firmwareDriver, sessionLog)
        {
            // Null and empty lists both throw ArgumentException, so every later member can assume
            // at least one point.
            if (pointNumbers == null || pointNumbers.Count == 0)
            {
                throw new System.ArgumentException("UnbypassPointsOperation must receive at least one point.");
            }

            _pointNumbers = pointNumbers;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.UnbypassPointsCommand(_pointNumbers);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return new UnbypassPointsReply(_pointNumbers, FirmwareDriver.DecodeUnbypassPopintsReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Unbypass points {0}".Fmt(_pointNumbers.ToCommaString()); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.INDIVIDUAL; }
        }

        public override string OperationTypeName
        {
            get { return "UnypassPoints"; }
        }

        /// <summary>
        /// The base hash is extended by each point in list order, so the same points in another
        /// order usually hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = base.GetHashCode();
            foreach (var pointNumber in _pointNumbers)
            {
                // With points [3, 7] and base h, the hash becomes (h*397)^3, then
                // ((h*397)^3)*397^7. int.GetHashCode returns the value itself.
                hashCode = (hashCode * 397) ^ pointNumber.GetHashCode();
            }


            return hashCode;
        }

        public override string ToString()
        {
            return "{0} {1}".Fmt(OperationTypeName, _pointNumbers.ToCommaString());
        }
    }
}
