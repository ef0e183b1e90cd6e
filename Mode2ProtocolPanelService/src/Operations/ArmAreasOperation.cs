/*
 * Builds one arm or disarm request for a fixed, non-empty list of areas and turns the panel's
 * reply into an area arm result. The firmware driver does the byte work: it encodes the command
 * from the stored arm type and area numbers, and it decodes the action result from the reply. This
 * class supplies those inputs and, when decoding, collapses the detailed arm type into a coarser
 * one for the reply. The area list and arm type are captured once in the constructor and also feed
 * the log description, the string form and the hash code.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations {
  public class ArmAreasOperation : OperationBase {
    /// <summary>
    /// Holds the caller's list object itself rather than a copy, so later changes by the caller
    /// show through here; its order affects the hash code and the logged area text.
    /// </summary>
    private readonly List<int> _areaNumbers;
    private readonly AreaArmTypes _areaArmType;

    public ArmAreasOperation(
      IConnection connection,
      IFirmwareDriver firmwareDriver,
      ISessionLog sessionLog,
      List<int> areaNumbers,
      AreaArmTypes areaArmType) : base(connection, firmwareDriver, sessionLog) {
      // A null or empty list is rejected here so the command, log text and hash code are never
      // built from zero areas.
      if (areaNumbers == null || areaNumbers.Count == 0) {
        throw new ArgumentException("ArmAreasOperation must receive at least one area.");
      }

      _areaNumbers = areaNumbers;
      _areaArmType = areaArmType;
    }

    public override byte[] GetCommand() {
      return FirmwareDriver.ArmAreasCommand(_areaArmType, _areaNumbers);
    }

    public override IPanelReply DecodeReply(byte[] reply) {
      // Maps the panel-specific arm type onto the coarser Away, Stay, ForceAway, ForceStay or
      // Disarm result; any arm type without a mapping throws rather than reporting a guessed state.
      var armType = ArmTypes.Away;
      switch (_areaArmType) {
        case AreaArmTypes.MasterDelayArm:
        case AreaArmTypes.MasterInstantArm:
        case AreaArmTypes.AwayArm:
          armType = ArmTypes.Away;
          break;
        case AreaArmTypes.StayOneArm:
        case AreaArmTypes.StayTwoArm:
        case AreaArmTypes.PerimeterDelayArm:
        case AreaArmTypes.PerimeterInstantArm:
          armType = ArmTypes.Stay;
          break;
        case AreaArmTypes.ForceMasterDelayArm:
        case AreaArmTypes.ForceMasterInstantArm:
        case AreaArmTypes.ForceAwayArm:
          armType = ArmTypes.ForceAway;
          break;
        case AreaArmTypes.ForcePerimeterDelayArm:
        case AreaArmTypes.ForcePerimeterInstantArm:
        case AreaArmTypes.ForceStayOneArm:
        case AreaArmTypes.ForceStayTwoArm:
          armType = ArmTypes.ForceStay;
          break;
        case AreaArmTypes.Disarm:
          armType = ArmTypes.Disarm;
          break;
        default:
          // No listed arm type reaches this point with the Away initial value still in place: each
          // listed case sets armType, and anything unlisted throws here.
          throw new Exception($"Missing conversion from AreaAremTypes [{_areaArmType}] to ArnTypes");
      }

      // The area list and mapped arm type come from this operation, not from the reply; only the
      // action result is decoded from the reply bytes.
      return new AreaArmReply(_areaNumbers, armType, FirmwareDriver.DecodeArmAreasReply(reply));
    }

    /// <summary>
    /// Logs the detailed arm type name, such as StayOneArm, not the coarser value built in
    /// DecodeReply.
    /// </summary>
    public override string SessionLogDescription => "Set areas {0} to {1}".Fmt(_areaNumbers.ToCommaString(), _areaArmType);

    public override OperationTypes OperationType => OperationTypes.SetAreaArmType;
    public override string OperationTypeName => "ArmAreas";

    public override int GetHashCode() {
      var hashCode = base.GetHashCode();
      foreach (var areaNumber in _areaNumbers) {
        // Each step multiplies the running value by 397 before the XOR, so area order matters:
        // lists holding 1 then 2 and 2 then 1 usually hash differently.
        hashCode = (hashCode * 397) ^ areaNumber.GetHashCode();
      }

      hashCode = (hashCode * 397) ^ _areaArmType.GetHashCode();

      return hashCode;
    }

    /// <summary>
    /// The arm type is left out here, so two operations that differ only in arm type print the same
    /// text.
    /// </summary>
    public override string ToString() {
      return "{0} {1}".Fmt(OperationTypeName, _areaNumbers.ToCommaString());
    }
  }
}
