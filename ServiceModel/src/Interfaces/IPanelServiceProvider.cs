/*
 * Declares what a panel connection provider offers: connect and disconnect, status and text for
 * areas, doors, outputs and points, rights queries, arming and bypass commands, and batch, alarm
 * and history requests, plus the events that deliver queued results. Most features come in three
 * forms: a Synchronous method returning a result, a request method whose result arrives through an
 * event, and an interval overload with a matching Terminate method. ServiceProvider implements it
 * over a priority queue and a scheduler.
 */
using System;
using System.Collections.Generic;
using ServiceModel.Enumerations;
using ServiceModel.Model;

namespace ServiceModel.Interfaces
{
    /// <summary>
    /// Results of the asynchronous request methods reach callers only through the events declared
    /// at the end, so handlers need to be attached before those requests are made.
    /// </summary>
    public interface IPanelServiceProvider
    {
        #region ConnectMethods
        /// <summary>
        /// In ServiceProvider this runs the lockout check, the feature-bit read, the encrypted
        /// session and the user login, and throws ConnectToPanelException on failure.
        /// </summary>
        ProtocolFeatures ConnectToPanelSyncronous();
        ProtocolFeatures ConnectToPanelSyncronous(int dataLockCode);
        Languages RequestUserLanguageSynchronous(int userIndex);
        /// <summary>
        /// In ServiceProvider this ends the panel session if it can, terminates the connection, and
        /// does nothing on repeated calls.
        /// </summary>
        void Disconnect();
        #endregion

        #region AreaMethods
        /// <summary>
        /// ServiceProvider returns null when no areas are configured yet or when the reply is not
        /// an area status.
        /// </summary>
        AreaStatusCollection RequestAreaStatusSynchronous();
        void RequestAreaStatus();
        /// <summary>
        /// The interval is in seconds; the repeating request stays scheduled until
        /// TerminateRequestAreaStatus.
        /// </summary>
        void RequestAreaStatus(int intervalInSeconds);
        void RequestAreaText(int areaNumber);
        void RequestDoorText(int doorNumber);
        void RequestOutputText(int outputNumber);
        void RequestPointText(int pointNumber);
        void TerminateRequestAreaStatus();
        #endregion

        #region DoorMethods
        DoorStatusCollection RequestDoorStatusSynchronous();
        void RequestDoorStatus();
        void RequestDoorStatus(int intervalInSeconds);
        void TerminateRequestDoorStatus();
        /// <summary>
        /// In ServiceProvider these door commands are queued and return true immediately; failures
        /// arrive through PanelOperationFailed.
        /// </summary>
        bool CycleDoorsSynchronous(int door);
        bool UnlockDoorsSynchronous(int door);
        bool LockDoorsSynchronous(int door);
        bool SecureDoorsSynchronous(int door);
        bool UnsecureDoorsSynchronous(int door);
        #endregion

        #region OutputMethods
        OutputStatusCollection RequestOutputStatusSynchronous();
        void RequestOutputStatus();
        void RequestOutputStatus(int intervalInSeconds);
        void TerminateRequestOutputStatus();
        /// <summary>
        /// The output commands behave the same way: they are queued and return true at once.
        /// </summary>
        bool TurnOnOutputSynchronous(int outputNumber);
        bool TurnOffOutputSynchronous(int outputNumber);
        #endregion

        #region PointMethods
        PointStatusCollection RequestPointStatusSynchronous();
        void RequestPointStatus();
        void RequestPointStatus(int intervalInSeconds);
        void TerminateRequestPointStatus();
        #endregion

        #region FaultedPointMethods
        /// <summary>
        /// The faulted point numbers are resolved against ConfiguredPointDetails, which therefore
        /// has to be loaded first.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<PointMetaData> RequestFaultedPointsSynchronous(System.Collections.Generic.List<int> areaList);
        void RequestFaultedPoints(System.Collections.Generic.List<int> areaList);
        void RequestFaultedPoints(int intervalInSeconds, System.Collections.Generic.List<int> areaList);
        void TerminateRequestFaultedPoints(System.Collections.Generic.List<int> areaList);
        #endregion

        #region BypassOperations
        /// <summary>
        /// Empty lists are ignored; results arrive through the bypass and unbypass status events.
        /// </summary>
        void BypassPoints(System.Collections.Generic.List<int> pointNumbers);
        void UnBypassPoints(System.Collections.Generic.List<int> pointNumbers);
        void ServiceBypassPoints(System.Collections.Generic.List<int> pointNumbers);
        void ServiceUnBypassPoints(System.Collections.Generic.List<int> pointNumbers);
        #endregion

        void ResetSensors(System.Collections.Generic.List<int> areaList);
        
        #region PanelMethods
        PanelStatus RequestPanelStatusSynchronous();
        void RequestPanelStatus();
        void RequestPanelStatus(int intervalInSeconds);
        void TerminateRequestPanelStatus();
        /// <summary>
        /// SetPanelTimeSynchronous waits for the panel's answer, while RequestSetPanelTime only
        /// queues the command and returns true.
        /// </summary>
        bool SetPanelTimeSynchronous(DateTime dateTime);
        bool RequestSetPanelTime(DateTime dateTime);
        DateTime? RequestPanelTimeSynchronous();
        void RequestPanelTime();
        void RequestPanelTime(int intervalInSeconds);
        void TerminateRequestPanelTime();
        bool RequestSetPanicAlarm();
        #endregion

        #region ArmingMethods
        /// <summary>
        /// An empty area list returns true without sending anything; the arming outcome arrives
        /// through ArmingEventStatusArrived.
        /// </summary>
        bool ArmAreaExitDelay(System.Collections.Generic.List<int> areaList);
        bool ForceArmAreaExitDelay(System.Collections.Generic.List<int> areaList);
        bool StayArm(System.Collections.Generic.List<int> areaList);
        bool ForceStayArm(System.Collections.Generic.List<int> areaList);
        bool StayTwoArm(System.Collections.Generic.List<int> areaList);
        bool ForceStayTwoArm(System.Collections.Generic.List<int> areaList);
        bool DisarmArea(System.Collections.Generic.List<int> areaList);
        bool SilenceBells(System.Collections.Generic.List<int> areaList);
        bool SilenceBellsDisarmAreas(System.Collections.Generic.List<int> areaList);
        #endregion

        #region ConfigurationMethods
        /// <summary>
        /// These dictionaries are live state owned by the provider and rebuilt by the batch and
        /// configured-items calls.
        /// </summary>
        System.Collections.Generic.Dictionary<int, string> ConfiguredAreaNames { get; }
        System.Collections.Generic.Dictionary<int, string> ConfiguredUserNames { get; }
        System.Collections.Generic.Dictionary<int, string> ConfiguredDoorNames { get; }
        System.Collections.Generic.Dictionary<int, string> ConfiguredOutputNames { get; }
        System.Collections.Generic.Dictionary<int, PointDetail> ConfiguredPointDetails { get; }

        /// <summary>
        /// The Set methods supply the cached names and point details that those rebuilds draw on.
        /// </summary>
        void SetAreaNames(System.Collections.Generic.IList<AreaDetail> areaNames);
        void SetUserNames(System.Collections.Generic.List<UserDetail> userNames);
        void SetUserNames(System.Collections.Generic.IList<UserDetail> userNames);
        void SetDoorNames(System.Collections.Generic.IList<DoorDetail> doorNames);
        void SetOutputNames(System.Collections.Generic.IList<OutputDetail> outputNames);
        void SetPointDetails(System.Collections.Generic.IList<PointDetail> pointDetails);
        #endregion

        #region UserBasedSecurityMethods
        /// <summary>
        /// Returns false when the panel lacks user-name support; otherwise names arrive in pages
        /// that fill ConfiguredUserNames.
        /// </summary>
        bool RequestConfiguredUserNames();
        System.Collections.Generic.List<AreaAuthorities> RequestAreaAuthoritiesSynchronous(System.Collections.Generic.List<AuthorityTypes> authorityTypes);
        void RequestAreaAuthorities(System.Collections.Generic.List<AuthorityTypes> authorityTypes);
        /// <summary>
        /// The rights queries depend on feature bits read during connect, which decide the format
        /// used.
        /// </summary>
        AreaActionRights RequestAreaActionRightsSynchronous(AreaActions areaAction);
        System.Collections.Generic.Dictionary<AreaActions, AreaActionRights> RequestAreaActionRightsSyncronous(System.Collections.Generic.List<AreaActions> areaActionList);
        DoorActionRights RequestDoorActionRightsSynchronous(DoorActions doorAction);
        void RequestDoorActionRights(DoorActions doorAction);
        OutputActionRights RequestOutputActionRightsSynchronous(OutputActions outputAction);
        void RequestOutputActionRights(OutputActions outputAction);
        PanelActionRights RequestPanelActionRightsSynchronously(PanelActions panelAction);
        System.Collections.Generic.Dictionary<PanelActions, PanelActionRights> RequestPanelActionRightsSynchronously(System.Collections.Generic.List<PanelActions> panelActions);
        #endregion

        #region BatchMethods
        /// <summary>
        /// RequestBatchConfiguredItems and RequestBatchRightsAndConfiguration rebuild the
        /// configured dictionaries; RequestBatchUserRights returns rights only.
        /// </summary>
        BatchConfiguredItems RequestBatchConfiguredItems();
        BatchUserRights RequestBatchUserRights();
        BatchRightsAndConfiguration RequestBatchRightsAndConfiguration();
        #endregion

        #region SolutionMethods
        /// <summary>
        /// Each configured-items call also rebuilds the matching names dictionary and queues text
        /// refreshes for stale entries.
        /// </summary>
        System.Collections.Generic.List<int> RequestConfiguredAreasSynchronous();
        void RequestAreaTextCrcs();
        void RequestDoorTextCrcs();
        void RequestOutputTextCrcs();
        void RequestPointTextCrcs();

        PointActionRights RequestPointActionRightsSynchronous(PointActions pointAction);
        System.Collections.Generic.Dictionary<PointActions, PointActionRights> RequestPointActionRightsSynchronous(System.Collections.Generic.List<PointActions> pointActionList);

        System.Collections.Generic.List<int> RequestConfiguredDoorsSynchronous();
        System.Collections.Generic.List<int> RequestConfiguredOutputsSynchronous();
        System.Collections.Generic.List<int> RequestConfiguredPointsSynchronous();
        #endregion

        #region AlarmMethods
        /// <summary>
        /// The summary maps each alarm priority to a count; an empty dictionary means no usable
        /// reply.
        /// </summary>
        System.Collections.Generic.Dictionary<AlarmMemoryPriorities, int> RequestAlarmEventSummarySynchronous();
        void RequestAlarmEventSummary();
        void RequestAlarmEventSummary(int intervalInSeconds);
        void TerminateAlarmEventSummary();
        AlarmEventDetailCollection RequestAlarmEventDetailSynchronous(AlarmMemoryPriorities alarmPriority);
        void RequestAlarmEventDetails(AlarmMemoryPriorities alarmPriority);
        void RequestAlarmEventDetails(AlarmMemoryPriorities alarmPriority, int intervalInSeconds);
        void TerminateAlarmEventDetails(AlarmMemoryPriorities alarmPriority);
        #endregion

        #region HistoryMethods
        /// <summary>
        /// RequestPanelLastHistoryEventNumber starts retrieval; its reply triggers the first chunk
        /// of HISTORY_CHUNK_SIZE events.
        /// </summary>
        void RequestPanelHistory(int maxEventNumber);
        void RequestPanelHistoryChunk(int earliestCachedEventNumber, int count);
        void RequestPanelLastHistoryEventNumber();
        #endregion

        BatchMultiPanelInfo RequestBatchMultiPanelInfo(System.Collections.Generic.List<int> areaList);
        /// <summary>
        /// sendCount is handed to the scheduler together with the interval; the matching Terminate
        /// method removes the repeating request.
        /// </summary>
        void RequestBatchMultiPanelStatusAsynchronous(int intervalInSeconds, int sendCount = 0);
        void TerminateBatchMultiPanelStatus();
        void RequestBatchNetInfoAsynchronous(int intervalInSeconds, int sendCount = 0);
        void TerminateBatchNetInfo();
        event Action<string, string> PanelOperationFailed;
        event Action PointMetaDataLoaded;
        event Action<System.Collections.Generic.List<AreaAuthorities>> AreaAuthoritiesArrived;
        event Action<AreaStatusCollection> AreaStatusArrived;
        event Action<AreaActionRights> AreaActionRightsArrived;
        event Action<DoorStatusCollection> DoorStatusArrived;
        event Action<DoorActionRights> DoorActionRightsArrived;
        event Action<OutputStatusCollection> OutputStatusArrived;
        event Action<OutputActionRights> OutputActionRightsArrived;
        event Action<PanelStatus> PanelStatusArrived;
        event Action<PanelActionRights> PanelActionRightsArrived;
        event Action<PointActionRights> PointActionRightsArrived;
        event Action<DateTime> PanelTimeArrived;
        /// <summary>
        /// Raised for a lost connection, for a configuration change, and for a synchronous call
        /// that could not reach the panel.
        /// </summary>
        event Action<string> ConnectionLost;
        event Action<string> NotAuthorized;
        event Action<PointStatusCollection> PointStatusArrived;
        event Action<System.Collections.ObjectModel.ReadOnlyCollection<PointMetaData>> FaultedPointsArrived;
        event Action<System.Collections.Generic.Dictionary<AlarmMemoryPriorities, int>> AlarmEventSummaryArrived;
        event Action<Exception,string> ProcessingError;
        event Action<HistoryEventCollection> HistoryArrived;
        event Action<int> HistoryLastNumberArrived;
        event Action<AlarmEventDetailCollection> AlarmEventDetailArrived;
        event Action<ArmingEventStatus> ArmingEventStatusArrived;
        event Action<BypassPointsEventStatus> BypassPointEventsStatusArrived;
        event Action<UnbypassPointsEventStatus> UnbypassPointEventsStatusArrived;

        event Action<BatchMultiPanelStatus> BatchMultiPanelStatusReplyArrived;
        event Action<BatchMultiPanelInfo> PanelStaticInfoPartArrived;
        event Action<System.Collections.Generic.List<ModuleIPAddressInfoC>> BatchNetInfoReplyArrived;

        event Action<int, string, string> PointTextChanged;
        event Action<int, int, int> PointAreaChanged;
        event Action<int, string, string> AreaTextChanged;
        event Action<int, string, string> UserNameChanged;
        event Action<int, string, string> OutputTextChanged;
        event Action<int, string, string> DoorTextChanged;
        /// <summary>
        /// The number of operations currently waiting in the queue.
        /// </summary>
        int NumberOfOperationsQueued { get; }
        /// <summary>
        /// The time since the queue processor last saw a message, or zero if it has seen none.
        /// </summary>
        TimeSpan QueueStaleness { get; }
        /// <summary>
        /// Queued and scheduled operations are not sent until this has been called.
        /// </summary>
        void StartQueueProcessor();
        bool AllPointMetaDataLoaded { get; }
        PanelProtocolVersions ProtocolVersions { get; }
        /// <summary>
        /// The page size for history chunks, which is 20 in ServiceProvider.
        /// </summary>
        int HISTORY_CHUNK_SIZE { get; }
        int CommandIntervalSeconds { get; }
    }
}
