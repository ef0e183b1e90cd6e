namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Kind of decoded Rps reply. The reply classes name some kinds with a "Reply" or "List"
    /// suffix; those names are the same kind.
    /// </summary>
    public enum ReplyTypes
    {
        Unknown = 0,
        Invalid,
        AckNak,
        Acknowledgement,
        NackReply,
        Exception,
        ConnectionLost,
        GetChallenge,
        SetUpEncryptionReply,
        AuthenticateUser,
        DataLock,
        PanelStatus,
        PanelStatusReply = PanelStatus,
        PanelTime,
        PanelTimeReply = PanelTime,
        AreaStatus,
        DoorStatus,
        OutputStatus,
        OutputStatusReply = OutputStatus,
        PointMetadataForBlock,
        PointMetadataForBlockReply = PointMetadataForBlock,
        PointStatusForBlock,
        PointStatusForBlockReply = PointStatusForBlock,
        PointStatusForSinglePoint,
        PointStatusForSinglePointReply = PointStatusForSinglePoint,
        UserMetadataForBlockReply,
        FaultedPoints,
        FaultedPointsList = FaultedPoints,
        FaultedNotBypassedPoints,
        FaultedNotBypassedPointsList = FaultedNotBypassedPoints,
        BypassedPoints,
        BypassedPointsList = BypassedPoints
    }
}
