/*
 * Reads the English text of one point. The command carries the point number, and the decoded text
 * is returned in a PointTextReply with that same number attached. The hash and ToString both
 * include the number, so requests for different points differ.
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
    public class RequestPointTextOperation : OperationBase
    {
        private readonly int _pointNumber;

        public RequestPointTextOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int pointNumber) : base(connection, firmwareDriver, sessionLog)
        {
            _pointNumber = pointNumber;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPointTextCommand(_pointNumber,LanguageTypes.English);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The point number comes from this operation's field, not from the reply bytes.
            return new PointTextReply(_pointNumber, FirmwareDriver.DecodePointTextReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Request Point Text for point {0}".Fmt(_pointNumber); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.QuickConfiguration; }
        }

        public override string OperationTypeName
        {
            get { return "RequestPointText"; }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, base hash h and point 4 give (h*397)^4; unchecked lets the product
                // wrap.
                return (base.GetHashCode()*397) ^ _pointNumber.GetHashCode();
            }
        }

        public override string ToString()
        {
            // For point 4 this reads "RequestPointText 4".
            return "{0} {1}".Fmt(OperationTypeName, _pointNumber);
        }
    }
}
