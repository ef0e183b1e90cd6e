/*
 * Requests network interface identifier information for two modules in one batch and returns it as
 * a list in reply order. The firmware driver builds the command from index 0 and splits the reply
 * into sub-replies. The first two sub-replies are each decoded by the same driver call.
 */
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.Operations
{
  public class BatchNetInfoOperation : OperationBase
  {
    private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public BatchNetInfoOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog) :
    base(connection, firmwareDriver, sessionLog) {
    }

    public override byte[] GetCommand() {

      var command = FirmwareDriver.BatchNetInfoCommand(0);
      return command;
    }

    public override IPanelReply DecodeReply(byte[] reply) {
      var _replies = FirmwareDriver.DecodeBatchNetInfoCommand(reply);
      List<ModuleIPAddressInfoC> moduleIPAddressInfo = new List<ModuleIPAddressInfoC>();
      // Sub-reply 0 becomes the first list entry and sub-reply 1 the second; any further
      // sub-replies are not read.
      moduleIPAddressInfo.Add(FirmwareDriver.RequestNetworkInterfaceIdentifierInfoReply(_replies[0]));
      moduleIPAddressInfo.Add(FirmwareDriver.RequestNetworkInterfaceIdentifierInfoReply(_replies[1]));

      return new BatchNetInfoReply(moduleIPAddressInfo);
    }

    public override string SessionLogDescription => "Request Batch Network Interface Identifier Info";
    public override OperationTypes OperationType => OperationTypes.BatchRetrieveConfiguredItems;
    public override string OperationTypeName => "RequestBatchNetInfo";
  }
}
