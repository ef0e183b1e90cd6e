namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Panel action codes sent with the panel permission request (0x07) and read back in pairs.
    /// </summary>
    public enum PanelActions
    {
        ReadEvents = 1,
        RequestAlarmMemory = 2,
        RequestPanelStatus = 3,
        RequestPanelTime = 4
    }
}
