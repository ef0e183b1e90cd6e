namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Kind of queued panel operation; the queues choose a priority from it.
    /// </summary>
    public enum OperationTypes
    {
        Connection,
        DiffieHellmanConnection,
        AuthenticationPanelType,
        Login,
        Logout,
        Heartbeat,
        RegularHeartBeat,
        Request,
        Read,
        Command,
        PanelStatus,
        PanelDescription,
        PanelHistory,
        GetLatestEvents,
        QuickConfiguration,
        BatchRetrieveConfiguredItems,
        BatchRetrieveText,
        SetAreaArmType,
        SetSchedule,
        RequestCamera,
        Active,
        Silent,
        Teen,
        DIRECT,
        INDIVIDUAL,
        PRE_CONNECTED
    }
}
