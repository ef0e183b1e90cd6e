/*
 * Requests the panel's action rights, its clock and the points in each given area in one batch.
 * When the panel has remote users enabled, it also reads module product, version and identifier
 * data. The firmware driver builds the command from the area list and splits the reply into
 * sub-replies. DecodeReply reads these by position: rights at 0, time at 1, one points mask per
 * area from 2, then the optional module entries. The same area list drives both the request and
 * the decoding, so the sub-reply order must match the list order.
 */
using Ixdalin.FeatureBits;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace Mode2Protocol.PanelService.Operations
{
  public class BatchMultiPanelInfoOperation : OperationBase
  {
    private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private byte _commandCount;
    /// <summary>
    /// Order matters: the area at position n pairs with sub-reply 2 + n when decoding.
    /// </summary>
    private List<int> _ConfiguredArea;

    #region constructor

    public BatchMultiPanelInfoOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<int> areaList)
        : base(connection, firmwareDriver, sessionLog)
    {
      _ConfiguredArea = areaList;
    }
    #endregion constructor

    public override byte[] GetCommand()
    {
      var command = FirmwareDriver.BatchMultiPanelInfoCommand(_ConfiguredArea, 0);
      _commandCount = command[3];
      return command;
    }

    public override IPanelReply DecodeReply(byte[] reply)
    {
      var _replies = FirmwareDriver.DecodeBatchMultiPanelInfoCommand(reply);
      var _panelActionRightsDic = new Dictionary<PanelActions, PanelActionRights>();
      var _actionRightsDic = new Dictionary<PanelActions, bool>();

      var _reply = _replies[0];

      // The rights sub-reply is a run of byte pairs: an action code, then a flag where only 1
      // means authorized. For example, bytes 5,1,7,0 give action 5 allowed and action 7 not. A
      // repeated action code throws from Dictionary.Add.
      for (int i = 0; i < _reply.Length; i += 2)
      {
        _actionRightsDic.Add((PanelActions)_reply[i], _reply[i + 1] == 1);
      }

      //Create a PanelActionRights object for each PanelActions
      foreach (KeyValuePair<PanelActions, bool> actionRight in _actionRightsDic)
      {
        _panelActionRightsDic.Add(actionRight.Key, new PanelActionRights(actionRight.Key, actionRight.Value));
      }
      var _batchRequestMultiPanelInfoReply = new BatchMultiPanelInfoReply
      {
        ActionRights = _panelActionRightsDic,
        PanelTime = FirmwareDriver.BuildDateTime(_replies[1]),
        PointsInAreaList = new List<PointsInAreaReply>()
      };

      // Sub-replies 0 and 1 are used above, so the area masks start at 2. For example, with areas
      // 1 and 3 their masks are sub-replies 2 and 3.
      int replyIndex = 2;

      foreach (var configuredArea in _ConfiguredArea)
      {
        _batchRequestMultiPanelInfoReply.PointsInAreaList.Add(
          new PointsInAreaReply(configuredArea, FirmwareDriver.DecodePointsInAreaMask(_replies[replyIndex++]))
        );
      }
      // Module entries are read only when the feature is on and at least one sub-reply remains
      // after the area masks. Two entries are then consumed: product and version first, then
      // module identifiers.
      if (FirmwareDriver.ProtocolFeatures.PanelFeatures.RemoteUserEnabledByPanel && _replies.Count > replyIndex)
      {
        
        _batchRequestMultiPanelInfoReply.panelProductIDandVerInfo = FirmwareDriver.DecodeRequestProductIDandVersionInfoReply(_replies[replyIndex++]);
        _batchRequestMultiPanelInfoReply.moduleUidInfo = FirmwareDriver.RequestReadBigDataReply(_replies[replyIndex++]);
        // The product ID bytes are logged as hyphen-separated hex through BitConverter.ToString.
        Logger.Info($"DecodeRequestProductIDandVersionInfoReply, PanelTime:{_batchRequestMultiPanelInfoReply.PanelTime}, HistoryActionRights:{_batchRequestMultiPanelInfoReply.ActionRights.GetValueOrDefault(PanelActions.ReadEvents)?.IsAuthorized}, pid:{BitConverter.ToString(_batchRequestMultiPanelInfoReply.panelProductIDandVerInfo.product_id)}, ver:{_batchRequestMultiPanelInfoReply.panelProductIDandVerInfo.version_str}, uid1:{_batchRequestMultiPanelInfoReply.moduleUidInfo.sModule1UID}, uid2:{_batchRequestMultiPanelInfoReply.moduleUidInfo.sModule2UID}");
    }
    else 
    {
        // Module details are not decoded on this path. Both log lines look ReadEvents up, which the
        // driver requests with the other rights; a reply without it logs an empty value.
        Logger.Info($"DecodeRequestProductIDandVersionInfoReply, PanelTime:{_batchRequestMultiPanelInfoReply.PanelTime}, HistoryActionRights:{_batchRequestMultiPanelInfoReply.ActionRights.GetValueOrDefault(PanelActions.ReadEvents)?.IsAuthorized}, uid1:{_batchRequestMultiPanelInfoReply.moduleUidInfo?.sModule1UID}, uid2:{_batchRequestMultiPanelInfoReply.moduleUidInfo?.sModule2UID}");
    }

      return _batchRequestMultiPanelInfoReply;
    }

    public override string SessionLogDescription => "Request Batch Multi Panel Info";
    public override OperationTypes OperationType => OperationTypes.BatchRetrieveConfiguredItems;
    public override string OperationTypeName => "RequestBatchMultiPanelInfo";
  }
}
