/*
 * Supplies the command bytes and the reply decoding for asking the panel which cameras are
 * configured, as overrides of OperationBase members.
 */
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;

namespace Mode2Protocol.PanelService.Operations
{
    public class RequestConfiguredCamerasOperation : OperationBase
    {
        public RequestConfiguredCamerasOperation(IConnection connection, IFirmwareDriver firmwareDriver,ISessionLog sessionLog)
            : base(connection, firmwareDriver,sessionLog)
        {
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestConfiguredCamerasCommand();
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The driver's decoded ids are wrapped in an IdListReply tagged ConfiguredCameras;
            // this class does not catch any exception the decode throws.
            return new IdListReply(FirmwareDriver.DecodeRequestConfiguredCamerassReply(reply), PanelReplyTypes.ConfiguredCameras);
        }

        /// <summary>
        /// Fixed label that names this request.
        /// </summary>
        public override string SessionLogDescription
        {
            get { return "Request Configured Cameras"; }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.RequestCamera; }
        }

        public override string OperationTypeName
        {
            get { return "RequestConfiguredCamerass"; }
        }
    }
}
