/*
 * Sends a batch request built from the panel service provider and decodes the reply into the same
 * shape as the multi panel info reply: action rights, panel time and a points mask per area. The
 * provider feeds only the command. The area list passed in drives decoding, so its length and
 * order must match the area sub-replies that follow the rights and time entries. Unlike the multi
 * panel info decoding, no module entries are read from the reply.
 */
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using System.Collections.Generic;
using System.Reflection;

namespace Mode2Protocol.PanelService.Operations
{
  public class BatchRetrieveTextOperation : OperationBase
  {
    private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private byte _commandCount;
    private List<int> _ConfiguredArea;
    /// <summary>
    /// Used only to build the command; decoding does not touch it.
    /// </summary>
    private IPanelServiceProvider Provider;


    #region constructor
    public BatchRetrieveTextOperation(IPanelServiceProvider provider, IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<int> areaList)
        : base(connection, firmwareDriver, sessionLog)
    {
      // Stored as given; a null list fails with an exception when DecodeReply first uses it.
      _ConfiguredArea = areaList;
      Provider = provider;
    }
    #endregion constructor

    public override byte[] GetCommand()
    {
      var command = FirmwareDriver.BatchRetrieveTextCommand(Provider, 0);
      _commandCount = command[3];
      return command;
    }

    public override IPanelReply DecodeReply(byte[] reply)
    {
      var _replies = FirmwareDriver.DecodeBatchRetrieveTextCommand(reply);
      var _panelActionRightsDic = new Dictionary<PanelActions, PanelActionRights>();
      var _actionRightsDic = new Dictionary<PanelActions, bool>();

      var _reply = _replies[0];

      // The rights sub-reply is a run of byte pairs: an action code, then a flag where only 1
      // means authorized. A repeated action code throws from Dictionary.Add.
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

      Logger.Info($"reply count:_ConfiguredArea:panel time {_replies.Count}:{_ConfiguredArea.ToArray()}:{_batchRequestMultiPanelInfoReply.PanelTime}");
      
      // Area masks start after the rights and time sub-replies. For example, three areas read
      // sub-replies 2, 3 and 4, in the list's order.
      int replyIndex = 2;
      foreach (var configuredArea in _ConfiguredArea)
      {
        _batchRequestMultiPanelInfoReply.PointsInAreaList.Add(
          new PointsInAreaReply(configuredArea, FirmwareDriver.DecodePointsInAreaMask(_replies[replyIndex++]))
        );
      }

      // ReadEvents is logged as not reported if the panel did not report that right.
      Logger.Info($"BatchMultiPanelInfo Reply decode, PanelTime:{_batchRequestMultiPanelInfoReply.PanelTime}, HistoryActionRights:{(_panelActionRightsDic.ContainsKey(PanelActions.ReadEvents) ? _panelActionRightsDic[PanelActions.ReadEvents].IsAuthorized.ToString() : "not reported")}");

      return _batchRequestMultiPanelInfoReply;
    }

    public override string SessionLogDescription => "Request Batch Retrieve Text";
    public override OperationTypes OperationType => OperationTypes.BatchRetrieveText;
    public override string OperationTypeName => "RequestBatchRetrieveText";
  }
}
