namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Event categories as flags, so a set of them can be enabled at once. The parsers name the
    /// three categories differently; each group of names below is one category. The push names
    /// (Alarm, SystemTroubles, AreaStatusChanges) close each group, so they are the names
    /// ToString gives.
    /// </summary>
    [System.Flags]
    public enum EventCategories
    {
        NoEvents = 0,
        AlarmEvent = 1,
        Alarms = AlarmEvent,
        Alarm = AlarmEvent,
        SystemEvent = 2,
        Message = SystemEvent,
        DisarmedAlarms = SystemEvent,
        SystemTroubles = SystemEvent,
        ArmingEvent = 4,
        ArmingDisarming = ArmingEvent,
        ArmEvents = ArmingEvent,
        AreaStatusChanges = ArmingEvent,
        SecurityEvents = Alarm | SystemTroubles | AreaStatusChanges,
        UnknownEvents = 8,
        Unknown = UnknownEvents
    }
}
