/*
 * Fetches the panel's configured areas, outputs and points, plus doors on panels that support
 * them, through one or more batch requests. The first request asks from list index 0. DecodeReply
 * then keeps requesting the remaining lists on the connection until it holds three lists, or four
 * with doors, logging each extra reply. The gathered lists are assigned to the reply by position:
 * areas, outputs, points, then doors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations {
  public class BatchConfiguredItemsOperation : OperationBase {

    public BatchConfiguredItemsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog) :
    base(connection, firmwareDriver, sessionLog) {
    }

    public override byte[] GetCommand() {

      // Index 0 asks for the lists from the start; DecodeReply asks from later indexes when a
      // reply comes up short.
      return FirmwareDriver.BatchConfiguredItemsCommand(0);
    }

    public override IPanelReply DecodeReply(byte[] reply) {
      var configuredItems = FirmwareDriver.DecodeBatchConfiguredItemsCommand(reply);
      // Four lists are expected when the panel supports doors, otherwise three. For example, a
      // door-capable panel whose first reply holds 3 lists makes one more request starting at
      // index 3.
      var expectedCount = FirmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors ? 4 : 3;

      // A reply may hold fewer lists than expected, so the next request starts at the count
      // already received, e.g. after 2 lists the next command asks from index 2. If a reply
      // decodes to no lists, the operation fails rather than repeating the request.
      while (configuredItems.Count < expectedCount) {
        var nextCommand = FirmwareDriver.BatchConfiguredItemsCommand(configuredItems.Count);
        reply = Connection.SendAndReceive(nextCommand, SessionLogDescription);

        // Replies shorter than three bytes have no response type byte at index 2, so they are
        // logged as Invalid.
        if (reply.Length - 1 < 2) {
          SessionLog.LogReply(reply, "{0} Reply ({1})".Fmt(
            SessionLogDescription,
            PanelResponseTypes.Invalid)
          );
        } else {
          SessionLog.LogReply(reply, "{0} Reply ({1})".Fmt(
            SessionLogDescription,
            (PanelResponseTypes) reply[2])
          );
        }

        var moreItems = FirmwareDriver.DecodeBatchConfiguredItemsCommand(reply);
        if (moreItems.Count == 0) {
          throw new Exceptions.InvalidDataException("{0} reply held no configured item lists".Fmt(SessionLogDescription));
        }
        configuredItems.AddRange(moreItems);
      }
      // By here configuredItems holds at least three lists, so indexes 0 to 2 exist; any lists
      // beyond the expected count are ignored.
      var batchConfiguredItems = new BatchConfiguredItemsReply {
        ConfiguredAreas = configuredItems[0],
        ConfiguredOutputs = configuredItems[1],
        ConfiguredPoints = configuredItems[2]
      };
      if(FirmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
      {
        batchConfiguredItems.ConfiguredDoors = configuredItems[3];  
      }
      return batchConfiguredItems;
    }

    public override string SessionLogDescription => "Batch Request Configured Items";
    public override OperationTypes OperationType => OperationTypes.BatchRetrieveConfiguredItems;
    public override string OperationTypeName => "BatchRequestConfiguredItems";
  }
}
