using System;
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
  /// <summary>
  /// Sends the BatchUserRightsCommand to the firmware
  /// </summary>
  public class BatchUserRightsOperation : OperationBase
  {
    public BatchUserRightsOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
      : base(connection, firmwareDriver, sessionLog)
    {
    }

    public override string SessionLogDescription
    {
      get { return "Request Batch User Rights"; }
    }

    public override OperationTypes OperationType
    {
      get { return OperationTypes.Request; }
    }

    public override string OperationTypeName
    {
      get { return "RequestBatchUserRights"; }
    }

    public override byte[] GetCommand()
    {
      return FirmwareDriver.BatchUserRightsCommand(0);
    }

    public override IPanelReply DecodeReply(byte[] reply)
    {
      List<List<int>> replies = FirmwareDriver.DecodeBatchUserRightsCommand(reply);
      // Exactly 9 lists are expected whatever the panel type, so a panel returning a different
      // total keeps this loop going.
      while (replies.Count != 9)
      {
        // The start index is the number of lists already held, so each request continues where the
        // last reply stopped.
        byte[] getCommand = FirmwareDriver.BatchUserRightsCommand(replies.Count);
        reply = Connection.SendAndReceive(getCommand, SessionLogDescription);
        /* if invalid reply - log a message */
        if (2 > reply.Length - 1)
        {
          SessionLog.LogReply(reply, SessionLogDescription +
                                            SsiExtensionMethods.Fmt(" Reply ({0})",
                                              PanelResponseTypes.Invalid));
        }
        else
        {
          SessionLog.LogReply(reply, SessionLogDescription + SsiExtensionMethods.Fmt(" Reply ({0})", (PanelResponseTypes) reply[2]));
        }
        replies.AddRange(FirmwareDriver.DecodeBatchUserRightsCommand(reply));
      }
      // Without door support only lists 0 to 5 are used and OutputRights comes from the first
      // value of list 5.
      var commandReply = new BatchUserRightsReply
      {
        ViewAreasRights = replies[0], DisarmRights = replies[1],
        GetAlarmEventRights = replies[2], ArmRights = replies[3], PerimeterArmRights = replies[4],
        OutputRights = replies[5][0] == 1
      };
      // With door support, lists 5 to 7 are door rights and output rights move to list 8, so
      // OutputRights is overwritten here.
      if (FirmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors == true)
      {
        /* The Enterprise returns 9 bytes */
        commandReply.CyclDoorRights = replies[5];
        commandReply.SecureDoorRights = replies[6];
        commandReply.UnlockDoorRights = replies[7];
        commandReply.OutputRights = (replies[8][0] == 1);
      }
      return commandReply;
    }
  }
}
