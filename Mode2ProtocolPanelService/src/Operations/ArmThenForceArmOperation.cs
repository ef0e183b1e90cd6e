/*
 * Arms a set of areas in two stages: a normal arm first and, only if that does not return Success,
 * a forced arm of the same areas. It drives the connection itself in RunCommands instead of
 * supplying a single command. AttemptArm and AttemptForceArm each build a command through the
 * firmware driver, log the send, exchange it on the connection, log the reply with its response
 * type and decode the action result. The panel family chosen at construction decides which arm
 * types are sent. The final reply carries either Success from the first attempt or whatever the
 * forced attempt returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations {
  public class ArmThenForceArmOperation : MultiCommandOperationBase {
    private readonly List<int> _areaNumbers;
    /// <summary>
    /// Picks the arm types for both attempts: the Magellan family gets MasterDelayArm and
    /// ForcePerimeterDelayArm, and every other family gets AwayArm and ForceAwayArm.
    /// </summary>
    private readonly PanelFamily _panelFamily;
    private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public ArmThenForceArmOperation(
      IConnection connection,
      IFirmwareDriver firmwareDriver,
      ISessionLog sessionLog,
      List<int> areaNumbers,
      PanelFamily panelFamily
    ) : base(connection, firmwareDriver, sessionLog) {
      // Null or empty lists are rejected so neither attempt is ever sent without an area.
      if (areaNumbers == null || areaNumbers.Count == 0) {
        throw new ArgumentException("ArmThenForceArmOperation must receive at least one area.");
      }

      _areaNumbers = areaNumbers;
      _panelFamily = panelFamily;
    }

    /// <summary>
    /// Any first result other than Success leads to the forced attempt. The first result is then
    /// dropped, and only the forced attempt's result is reported.
    /// </summary>
    public override IPanelReply RunCommands() {
      var attemptArmResults = AttemptArm();
      if (attemptArmResults == ActionResults.Success) {
        return new SuccessOrFailureReply(ActionResults.Success, PanelReplyTypes.ArmThenForceArmAreas, this);
      }

      var forceAttemptResults = AttemptForceArm();
      return new SuccessOrFailureReply(forceAttemptResults, PanelReplyTypes.ArmThenForceArmAreas, this);
    }

    public override string SessionLogDescription => "Arm then force arm areas " + string.Join(",", _areaNumbers);

    private ActionResults AttemptForceArm() {

      var description = "Force arm areas " + string.Join(",", _areaNumbers);

      // The forced arm type is chosen by the same family check as in AttemptArm, so the two
      // attempts always use arm types for the same family.
      var armType = _panelFamily == PanelFamily.Magellan ? AreaArmTypes.ForcePerimeterDelayArm : AreaArmTypes.ForceAwayArm;
      var command = FirmwareDriver.ArmAreasCommand(armType, _areaNumbers);

      SessionLog.LogSend(command, "{0} [{1}]".Fmt(description, _areaNumbers.ToCommaString()));

      var reply = Connection.SendAndReceive(command, description + " [" + string.Join(",", _areaNumbers));

      // A reply needs at least three bytes to hold the response type at index 2. For example, a
      // 2-byte reply gives Length - 1 = 1, which is below 2, so it is logged as Invalid instead of
      // being read past its end.
      if (reply.Length - 1 < 2) {
        SessionLog.LogReply(reply, "{0} Reply [{1}] ({2})".Fmt(description, _areaNumbers.ToCommaString(), PanelResponseTypes.Invalid));
      }
      else {
        SessionLog.LogReply(reply, "{0} Reply [{1}] ({2})".Fmt(description, _areaNumbers.ToCommaString(), (PanelResponseTypes) reply[2]));
      }

      // The full reply goes to the driver whatever was logged, so a short reply is still decoded
      // rather than skipped.
      return FirmwareDriver.DecodeArmAreasReply(reply);
    }

    private ActionResults AttemptArm() {

      var description = "Arm areas " + string.Join(",", _areaNumbers);

      // The first attempt uses a non-forced arm type, so forced arming is tried only after this
      // attempt fails to return Success.
      var armType = _panelFamily == PanelFamily.Magellan ? AreaArmTypes.MasterDelayArm : AreaArmTypes.AwayArm;
      var command = FirmwareDriver.ArmAreasCommand(armType, _areaNumbers);

      SessionLog.LogSend(command, "{0} [{1}]".Fmt(description, _areaNumbers.ToCommaString()));

      var reply = Connection.SendAndReceive(command, description + " [" + string.Join(",", _areaNumbers));

      // Same three-byte guard as in AttemptForceArm, which keeps index 2 inside the reply.
      if (reply.Length - 1 < 2) {
        SessionLog.LogReply(reply, "{0} Reply [{1}] ({2})".Fmt(description, _areaNumbers.ToCommaString(), PanelResponseTypes.Invalid));
      }
      else {
        SessionLog.LogReply(reply, "{0} Reply [{1}] ({2})".Fmt(description, _areaNumbers.ToCommaString(), (PanelResponseTypes) reply[2]));
      }

      return FirmwareDriver.DecodeArmAreasReply(reply);
    }

    public override OperationTypes OperationType => OperationTypes.SetAreaArmType;
    public override string OperationTypeName => "ArmThenForceArm";

    public override int GetHashCode() {
      // Starts from the type name rather than the base hash, then folds in each area in order with
      // the 397 multiplier, then a fixed string. The panel family is not included, so operations
      // with the same areas but different families hash alike.
      var hashCode = OperationTypeName.GetHashCode();
      hashCode = _areaNumbers.Aggregate(hashCode, (current, areaNumber) => current * 397 ^ areaNumber.GetHashCode());
      hashCode = (hashCode * 397) ^ "ArmThenForceArm".GetHashCode();

      return hashCode;
    }

    public override string ToString() {
      return "{0} {1}".Fmt(OperationTypeName, _areaNumbers.ToCommaString());
    }
  }
}
