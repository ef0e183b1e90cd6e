/*
 * Fetches a user's batch rights from the panel, possibly over several exchanges, and maps the
 * decoded lists into a BatchUserRightsReply. GetCommand must run first: it builds the request that
 * starts at list 0 and records how many lists are expected. DecodeReply then decodes the first
 * reply and sends follow-up requests on the same connection until enough lists have arrived, then
 * reads them by position.
 */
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

    /// <summary>
    /// Stays 0 until GetCommand runs, and while it is 0 DecodeReply sends no follow-up requests.
    /// </summary>
    private byte _commandCount;

    public override byte[] GetCommand()
    {
      byte[] command = FirmwareDriver.BatchUserRightsCommand(0);
      // Byte 3 of the first command is kept as the total number of lists the panel must return.
      _commandCount = command[3];
      return command;
    }

    public override IPanelReply DecodeReply(byte[] reply)
    {
      List<List<int>> replies = FirmwareDriver.DecodeBatchUserRightsCommand(reply);
      // As many lists as sub-commands were sent; a reply that decodes to no lists fails the
      // operation.
      while (replies.Count < _commandCount)
      {
        // Resumes at replies.Count, so lists already decoded are not fetched again; with 6
        // expected and 4 decoded, this request starts at list 4.
        byte[] getCommand = FirmwareDriver.BatchUserRightsCommand(replies.Count);
        reply = Connection.SendAndReceive(getCommand, SessionLogDescription);
        /* if invalid reply - log a message */
        if (2 > reply.Length - 1)
        {
          // A reply shorter than three bytes has no response-type byte at index 2, so it is logged
          // as Invalid rather than read out of range.
          SessionLog.LogReply(reply, SessionLogDescription +
                                            SsiExtensionMethods.Fmt(" Reply ({0})",
                                              PanelResponseTypes.Invalid));
        }
        else
        {
          SessionLog.LogReply(reply, SessionLogDescription + SsiExtensionMethods.Fmt(" Reply ({0})", (PanelResponseTypes) reply[2]));
        }
        List<List<int>> moreReplies = FirmwareDriver.DecodeBatchUserRightsCommand(reply);
        if (moreReplies.Count == 0)
        {
          // An empty result would never raise replies.Count, so without this throw the loop would
          // send the same request forever.
          throw new Exceptions.InvalidDataException(SessionLogDescription + " reply held no lists");
        }
        replies.AddRange(moreReplies);
      }
      // Lists 0 to 5 are the area rights and output control, in the driver's order; door rights
      // follow the point rights at 12 to 14.
      var commandReply = new BatchUserRightsReply
      {
        ViewAreasRights = replies[0], DisarmRights = replies[1],
        GetAlarmEventRights = replies[2], ArmRights = replies[3], PerimeterArmRights = replies[4],
        OutputRights = replies[5][0] == 1
      };
      if (FirmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors == true)
      {
        commandReply.CyclDoorRights = replies[12];
        commandReply.SecureDoorRights = replies[13];
        commandReply.UnlockDoorRights = replies[14];
      }
      return commandReply;
    }
  }
}
