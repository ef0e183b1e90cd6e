namespace Mode2Protocol.PanelService.Operations
{
    using Enumerations;
    using Interfaces;
    using PanelReplies;

    using Ssi.Utility.ExtensionMethods;

    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    /// <summary>
    /// Fetches the English text for one output and returns it paired with that output's number. The
    /// number given to the constructor is the only per-instance value: it feeds the command, the
    /// reply, the session-log text, ToString and the hash, so two instances differ only by output.
    /// </summary>
    public class RequestOutputTextOperation : OperationBase
    {
        private readonly int _outputNumber;

        public RequestOutputTextOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int outputNumber)
            : base(connection, firmwareDriver, sessionLog)
        {
            _outputNumber = outputNumber;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestOutputTextCommand(_outputNumber, LanguageTypes.English);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The output number in the reply comes from this operation, not from the decoded text.
            return new OutputTextReply(_outputNumber, FirmwareDriver.DecodeRequestOutputTextReply(reply));
        }

        public override string SessionLogDescription
        {
            get { return "Request Output Text for output {0}".Fmt(_outputNumber); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.PanelDescription; }
        }

        public override string OperationTypeName
        {
            get { return "RequestOutputText"; }
        }

        public override int GetHashCode()
        {
            // Computed as (base hash × 397) XOR the output number's hash; an int's hash is the
            // number itself, so output 5 gives (base × 397) ^ 5.
            return base.GetHashCode() * 397 ^ _outputNumber.GetHashCode();
        }

        public override string ToString()
        {
            // Joins the type name and output number, e.g. "RequestOutputText 5" for output 5.
            return "{0} {1}".Fmt(OperationTypeName, _outputNumber);
        }
    }
}
