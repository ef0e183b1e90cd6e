/*
 * Queries the panel's language setting. Unlike most operations here, the driver's decoder builds
 * the IPanelReply itself, so this class creates no reply wrapper. The log text speaks of the panel
 * language, while the type name says user language.
 */
using log4net;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Operations
{
    public class RequestUserLanguageOperation : OperationBase
    {
        public RequestUserLanguageOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog) : base(connection, firmwareDriver, sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestPanelLanguageCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            return FirmwareDriver.DecodePanelLanguageReply(reply);
        }

        public override string SessionLogDescription
        {
            get { return "Request Panel Language"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.QuickConfiguration; }
        }

        public override string OperationTypeName
        {
            get { return "Request User Language"; }
        }
    }
}
