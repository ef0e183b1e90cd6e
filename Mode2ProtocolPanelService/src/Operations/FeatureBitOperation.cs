using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Operations
{
  /// <summary>
  /// Sends the WhatAreYou request that includes feature bits and returns the decoded reply from the
  /// firmware driver unchanged.
  /// </summary>
  public class FeatureBitOperation : OperationBase
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public FeatureBitOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
      : base(connection, firmwareDriver, sessionLog)
    {
    }

    /// <summary>
    /// Get the WhatAreYouWithFeatureBitsCommand from the firmware driver
    /// </summary>
    /// <returns>The command</returns>
    public override byte[] GetCommand()
    {
      return FirmwareDriver.WhatAreYouWithFeatureBitsCommand();
    }

    /// <summary>
    /// Decode the reply.
    /// </summary>
    /// <param name="reply">The byte array to be decoded.</param>
    /// <returns>The decoded reply.</returns>
    public override IPanelReply DecodeReply(byte[] reply)
    {
      return FirmwareDriver.DecodeWhatAreYouWithFeatureBitsCommand(reply);
    }

    /// <summary>
    /// Used for logging
    /// </summary>
    public override string SessionLogDescription
    {
      get { return "What Are You (3)"; }
    }

    /// <summary>
    /// Get's what kind of operation this is for monitoring.
    /// </summary>
    public override OperationTypes OperationType
    {
      get { return OperationTypes.Request; }
    }

    /// <summary>
    /// Used for the monitoring system.
    /// </summary>
    public override string OperationTypeName
    {
      get { return "WhatAreYou3"; }
    }
  }
}
