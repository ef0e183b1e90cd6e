/*
 * Asks the panel what it is. GetCommand takes the request bytes from the firmware driver, and
 * DecodeReply returns whatever reply object the driver decodes, without wrapping it.
 */
namespace Mode2Protocol.PanelService.Operations
{
    using Mode2Protocol.PanelService.Interfaces;
    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;

    public class WhatAreYouOperation : OperationBase
    {
        public WhatAreYouOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
            : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.WhatAreYouCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return FirmwareDriver.DecodeWhatAreYouReply(reply);
        }

        public override string SessionLogDescription
        {
            get { return "What Are You"; }
        }

        public override OperationTypes OperationType
        {
            // Reports DIRECT, while the arm, login, terminate and unbypass operations report
            // INDIVIDUAL or PRE_CONNECTED.
            get { return OperationTypes.DIRECT; }
        }

        public override string OperationTypeName
        {
            get { return "WhatAreYou"; }
        }
    }
}
