using System;
using System.Collections.Generic;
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
  /// This is an operation that sends a command to the panel to bypass the points in the list
  /// of point numbers.
  /// </summary>
  public class BypassPointsOperation : OperationBase
  {
    /// <summary>
    /// The list of points to be bypassed in this action
    /// </summary>
    private readonly List<int> _pointNumbers;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="connection">The connection that was opened by the ConnectToPanelOperation
    /// that made the UserBasedLogin reply</param>
    /// <param name="firmwareDriver">The firmware driver on which to decode the sequences.</param>
    /// <param name="sessionLog">Keeps a copy of the sends and receives to the panel in a text file</param>
    /// <param name="pointNumbers">The list of points to be bypassed.</param>
    public BypassPointsOperation(IConnection connection,
      IFirmwareDriver firmwareDriver, ISessionLog sessionLog,
      List<int> pointNumbers)
      : base(connection, firmwareDriver, sessionLog)
    {
      // An empty or null list is rejected at construction, so GetCommand, the log text and the
      // hash always have at least one point.
      if (pointNumbers == null || pointNumbers.Count == 0)
      {
        throw new ArgumentException("BypassPointsOperation must receive at least one point.");
      }
      // The caller's list is kept by reference, not copied; changing it afterwards changes the
      // command, the log text and the hash.
      _pointNumbers = pointNumbers;
    }

    /// <summary>
    /// Get the command to send to the panel from the firmware driver.
    /// </summary>
    /// <returns>The BypassPointsCommand.</returns>
    public override byte[] GetCommand()
    {
      return FirmwareDriver.BypassPointsCommand(_pointNumbers);
    }

    /// <summary>
    /// Calls the firmware driver to decode the bypass points response. Then, creates a BypassPointsReply.
    /// </summary>
    public override IPanelReply DecodeReply(byte[] reply)
    {
      return new BypassPointsReply(_pointNumbers, FirmwareDriver.DecodeBypassPopintsReply(reply));
    }

    /// <summary>
    /// Description to be used in logging.
    /// </summary>
    public override string SessionLogDescription
    {
      get { return SsiExtensionMethods.Fmt("Bypass points {0}", _pointNumbers.ToCommaString()); }
    }

    /// <summary>
    /// Get the operation type for the monitoring system.
    /// </summary>
    public override OperationTypes OperationType
    {
      get { return OperationTypes.Command; }
    }

    /// <summary>
    /// This is also used for logging.
    /// </summary>
    public override string OperationTypeName
    {
      get { return "BypassPoints"; }
    }

    /// <summary>
    /// Include the point numbers in the hashcode calculation.
    /// </summary>
    public override int GetHashCode()
    {
      // Starts from the hash of the operation type name. Each point is folded in with
      // multiply-by-397 and XOR, so order matters: points 1,2 and 2,1 normally give different
      // hashes. Overflow wraps, since C# arithmetic is unchecked by default.
      int hashCode = base.GetHashCode();
      foreach (int point in _pointNumbers)
      {
        hashCode = (hashCode * 397) ^ point.GetHashCode();
      }
      return hashCode;
    }

    /// <summary>
    /// Include the point numbers in the ToString() representation.
    /// </summary>
    public override string ToString()
    {
      return SsiExtensionMethods.Fmt("{0} {1}", OperationTypeName, _pointNumbers.ToCommaString());
    }
  }
}
