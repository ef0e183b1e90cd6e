using System;
using System.Collections.Generic;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
  /// <summary>
  /// Sends the BatchRightsAndConfigurationCommand to the firmware
  /// </summary>
  public class BatchRightsAndConfigurationOperation : OperationBase
  {
    private static readonly ILog Logger =
      LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

    private byte _commandCount;
    public BatchRightsAndConfigurationOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
      : base(connection, firmwareDriver, sessionLog)
    {
    }

    public override string SessionLogDescription
    {
      get { return "Request Batch Rights and Configuration"; }
    }

    public override OperationTypes OperationType
    {
      get { return OperationTypes.Request; }
    }

    public override string OperationTypeName
    {
      get { return "RequestBatchRightsAndConfig"; }
    }

    public override byte[] GetCommand()
    {
      byte[] getCommand = FirmwareDriver.BatchRightsAndConfigurationCommand(0);
      // Byte 3 of the first command is taken as the number of lists the panel must return in
      // total; DecodeReply keeps requesting until it has at least this many.
      _commandCount = getCommand[3];
      return getCommand;
    }

    public override IPanelReply DecodeReply(byte[] reply)
    {
      List<List<int>> replies = FirmwareDriver.DecodeBatchRightsAndConfigurationCommand(reply);
      // Each follow-up request asks to start at replies.Count, so lists already decoded are not
      // fetched again. The loop stops once the count is reached or passed; a reply that decodes
      // to no lists fails the operation.
      while (replies.Count < _commandCount)
      {
        Logger.Info(
          SsiExtensionMethods.Fmt("DecodeReply, replies.Count: {0}; _commandCount: {1}", replies.Count, _commandCount));
        byte[] getCommand = FirmwareDriver.BatchRightsAndConfigurationCommand(replies.Count);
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
        List<List<int>> moreReplies = FirmwareDriver.DecodeBatchRightsAndConfigurationCommand(reply);
        if (moreReplies.Count == 0)
        {
          throw new Exceptions.InvalidDataException(SessionLogDescription + " reply held no lists");
        }
        replies.AddRange(moreReplies);
      }

      // These positions assume the layout without doors; indexes 12 and 13 are taken out of order
      // on purpose for ResetSensors and Isolate. OutputRights is true only when list 8 holds 1
      // (with doors, list 8 is a rights list and OutputRights is read again below).
      var commandReply = new BatchRightsAndConfigurationReply
      {
        ConfiguredAreas = replies[0], ConfiguredOutputs = replies[1],
        ConfiguredPoints = replies[2], ViewAreasRights = replies[3], DisarmRights = replies[4],
        GetAlarmEventRights = replies[5], ArmRights = replies[6], PerimeterArmRights = replies[7],
        ResetSensorsRights = replies[12], OutputRights = replies[8].Contains(1), ViewPointsRights = replies[9],
        BypassPointRights = replies[10], UnbypassPointRights = replies[11], IsolatePointRights = replies[13],
        UnIsolatePointRights = replies[14],
      };
      // With door support, a configured-doors list sits at index 3 and pushes every rights list
      // back by one, so all of them are reassigned and lists 16 to 18 carry door rights. This
      // needs at least 19 lists, e.g. a command count of 19.
      if (FirmwareDriver.ProtocolFeatures.PanelTypeFeatures.SupportsDoors == true)
      {
        /* The Enterprise returns 19 bytes */
        commandReply.ConfiguredDoors = replies[3];
        commandReply.ViewAreasRights = replies[4];
        commandReply.DisarmRights = replies[5];
        commandReply.GetAlarmEventRights = replies[6];
        commandReply.ArmRights = replies[7];
        commandReply.PerimeterArmRights = replies[8];
        commandReply.OutputRights = (replies[9][0] == 1);
        commandReply.ViewPointsRights = replies[10];
        commandReply.BypassPointRights = replies[11];
        commandReply.UnbypassPointRights = replies[12];
        commandReply.ResetSensorsRights = replies[13];
        commandReply.IsolatePointRights = replies[14];
        commandReply.UnIsolatePointRights = replies[15];
        commandReply.CyclDoorRights = replies[16];
        commandReply.SecureDoorRights = replies[17];
        commandReply.UnlockDoorRights = replies[18];
      }
      Logger.Info(
        SsiExtensionMethods.Fmt("BatchRightsAndConfiguration Reply decode, ReplyType:{0}, OutputRights:{1}",
          commandReply.ReplyType, commandReply.OutputRights));
      return commandReply;
    }
  }
}
