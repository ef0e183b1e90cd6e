/*
 * Gathers a panel's status in one batch request. Overall panel status comes first, then optional
 * area, door, output, alarm memory and point sections, and network module state last. The item set
 * passed in drives both the command the firmware driver builds and which sub-replies DecodeReply
 * expects. Panel feature checks decide whether the alarm memory, bypassed and isolated point
 * sections are present. DecodeReply walks the sub-replies with one running index, so a section
 * counted here but absent from the reply, or the reverse, shifts every later section.
 */
using Ixdalin.FeatureBits;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using System.Linq;
using System.Reflection;

namespace Mode2Protocol.PanelService.Operations
{
  public class BatchMultiPanelStatusOperation : OperationBase
  {
    private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private byte _commandCount;
    /// <summary>
    /// Supplies the requested areas, doors, outputs and points along with their names and details;
    /// decoding passes these to the driver so each status carries its name or description.
    /// </summary>
    private BatchMultiItemsStatus _multiItemsNames;


    #region constructor
    public BatchMultiPanelStatusOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, BatchMultiItemsStatus multiItemsNames)
        : base(connection, firmwareDriver, sessionLog)
    {
      _multiItemsNames = multiItemsNames;
    }
    #endregion constructor

    public override byte[] GetCommand()
    {
      var command = FirmwareDriver.BatchMultiPaneStatusCommand(_multiItemsNames, 0);
      _commandCount = command[3];
      return command;
    }

    public override IPanelReply DecodeReply(byte[] reply)
    {
      var _replies = FirmwareDriver.DecodeBatchMultiPanelStatusCommand(reply);

      // Advanced after each section is read, so the next section takes the following slot; panel
      // status always takes slot 0.
      int replyIndex = 0;

      var _statusInfo = new BatchMultiPanelStatusReply {
        batchStatus = new BatchMultiPanelStatus()
      };

      _statusInfo.batchStatus.panelStatus = FirmwareDriver.DecodeRequestPanelStatusReply(_replies[replyIndex++]);

      // Each optional section takes a slot only when its items were requested: areas, then doors,
      // outputs, alarm memory, faulted, bypassed and isolated points, in that order.
      if (_multiItemsNames.ViewAreaRights.AreaList.Count > 0)
        _statusInfo.batchStatus.AreaStatusCollection = FirmwareDriver.DecodeAreaStatusReply(_replies[replyIndex++], _multiItemsNames.configuredAreaNames);

      if (_multiItemsNames.configuredDoorNames.Count > 0)
        _statusInfo.batchStatus.DoorStatusCollection = FirmwareDriver.DecodeDoorStatusReply(_replies[replyIndex++], _multiItemsNames.configuredDoorNames);

      if (_multiItemsNames.configuredOutputNames.Count > 0)
        _statusInfo.batchStatus.OutputStatusCollection = FirmwareDriver.DecodeOutputStatusReply(_replies[replyIndex++], _multiItemsNames.configuredOutputNames);

      // Whether the alarm memory slot is present depends on a panel feature flag, not on the
      // requested items.
      if (FirmwareDriver.ProtocolFeatures.PanelFeatures.AlarmEvents)
        _statusInfo.batchStatus.alarmPrioritySummary = new AlarmMemorySummaryReply(FirmwareDriver.DecodeAlarmMemorySummaryReply(_replies[replyIndex++])).AlarmMemoryPriorityDictionary;

      if (_multiItemsNames.configuredPointDetails.Count > 0)
      {
        var _points = _multiItemsNames.configuredPointDetails;
        var pointStatusCollection = new System.Collections.Generic.List<PointStatus>();
        // Every configured point starts as Normal. Faults applied next mark points Faulted, and
        // bypass applied afterwards overrides that with Bypass.
        pointStatusCollection.AddRange(_points.Select(x => new PointStatus(x.Key, _points[x.Key].PrimaryAreaNumber, PointLogicalStates.Normal, _points[x.Key].SecondaryAreaNumber) { Description = _points[x.Key].Text }));

        // Faulted points are read whenever point details were requested; numbers with no matching
        // configured point are skipped.
        var _faultedPoints = FirmwareDriver.DecodeRequestFaultedPointsReply(_replies[replyIndex++]);
        foreach (var pointNumber in _faultedPoints)
        {
          // A linear search runs for each reported point, so the work grows with the reported
          // count times the configured point count.
          var pointStatus = pointStatusCollection.FirstOrDefault(x => x.PointNumber == pointNumber);
          if (pointStatus != null)
          {
            pointStatus.PointLogicalState = PointLogicalStates.Faulted;
          }
        }

        // The bypassed-points slot is read only when format 1 of the bypass command is supported;
        // otherwise the index stays put for the next section.
        bool BypassCmd = FirmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.BypassPoint).Any(x => x.FormatNumber == 1);
        if (BypassCmd)
        {
          var _bypassedPoints = FirmwareDriver.DecodeRequestBypassedPointsReply(_replies[replyIndex++]);
          // A null decode leaves the statuses unchanged, but its slot has already been consumed.
          if (_bypassedPoints != null)
          {
            foreach (var pointNumber in _bypassedPoints.PointNumbers)
            {
              var pointStatus = pointStatusCollection.FirstOrDefault(x => x.PointNumber == pointNumber);
              if (pointStatus != null)
              {
                pointStatus.PointLogicalState = PointLogicalStates.Bypass;
              }
            }
          }
        }
        // Isolated (service-bypassed) points follow under the same check as the batch command.
        if (FirmwareDriver.FeatureBitService.GetSupportedFormats(CommandCodes.ReadIsolatedPoints).Any(x => x.FormatNumber == 1))
          foreach (var pointNumber in FirmwareDriver.DecodeRequestIsolatedPointsReply(_replies[replyIndex++]).PointNumbers)
          {
            // Isolated is applied last, so a point that is also faulted or bypassed ends up
            // Isolated.
            var pointStatus = pointStatusCollection.FirstOrDefault(x => x.PointNumber == pointNumber);
            if (pointStatus != null) pointStatus.PointLogicalState = PointLogicalStates.Isolated;
          }
        
        // This is set only when point details were requested; otherwise the point status
        // collection is left unset.
        _statusInfo.batchStatus.PointStatusCollection = new PointStatusCollection(pointStatusCollection);
      }

      // Network module state is always the last slot read, after whichever optional sections were
      // present.
      _statusInfo.batchStatus.moduleNetworkStateInfo = FirmwareDriver.RequestNetworkModuleStateReply(_replies[replyIndex++]);

      return _statusInfo;
    }

    public override string SessionLogDescription => "Request Batch Multi Panel Status";
    public override OperationTypes OperationType => OperationTypes.BatchRetrieveConfiguredItems;
    public override string OperationTypeName => "RequestBatchMultiPanelStatus";
  }
}
