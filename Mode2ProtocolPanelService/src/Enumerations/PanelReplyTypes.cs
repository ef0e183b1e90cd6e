/*
 * Lists the kinds of reply a panel exchange can produce. IPanelReply.ReplyType reports one of
 * these, so a caller can tell which reply object it holds.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    /// <summary>
    /// No member sets a value, so each takes its position counting from zero:
    /// AlarmEventMemoryDetail is 0, AllowedAreas is 2 and UserInfo, the sixty-fourth member, is 63.
    /// </summary>
    public enum PanelReplyTypes
    {
        AlarmEventMemoryDetail,
        AlarmEventMemorySummary,
        AllowedAreas,
        AllowedAreasMultipleActions,
        AllowedDoors,
        AllowedOutputs,
        AllowedPoints,
        AreaAuthorities,
        AreaArmReply,
        AreaStatus,
        AreaText,
        ArmAreas,
        ArmThenForceArmAreas,
        AuthenticationFailed,
        BatchConfiguredItems,
        ConfiguredAreas,
        ConfiguredDoors,
        ConfiguredPoints,
        ConfiguredOutputs,
        Connection,
        Text,
        DoorStatus,
        DoorText,
        ConnectionLost,
        Failure,
        FaultedPoints,
        LoginUser,
        NotAuthorized,
        OutputStatus,
        OutputText,
        PanelOperationFailed,
        PanelPermissions,
        PanelStatus,
        PanelTime,
        PointsInArea,
        PointText,
        SetDoorState,
        SetOutputState,
        SetPanelTime,
        SilenceBells,
        TerminateSession,
        TextCrcs,
        WhatAreYou,
        BatchUserRights,
        BatchRightsAndConfiguration,
        UserBasedLogin,
        ResetSensors,
        FeatureBits,
        PointStatus,
        AllowedPointsMultipleActions,
        BypassPointsReply,
        UnbypassPointsReply,
        PanelHistoryReply,
        ServiceBypassPointsReply,
        MultiplePanelPermissions,
        ConfigurationChanged,
        UserLanguage,
        LastHistoryNumber,
        UserNames,
        BatchMultiPanelInfo,
        BatchMultiPanelStatus,
        BatchNetInfo,
        SetPanicAlarm,
        /// <summary>
        /// Add new kinds after this one, because inserting one earlier shifts every later value and
        /// breaks any stored or cast number.
        /// </summary>
        UserInfo
    }
}
