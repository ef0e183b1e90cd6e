namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Alarm priorities 1 to 11, as counted by the alarm memory summary (word i is priority i+1).
    /// Priorities 1 to 10 follow the bits of an area's alarm word, low bit first.
    /// </summary>
    public enum AlarmMemoryPriorities
    {
        PriorityAlarmTap1 = 1,
        KeyAlarm = 2,
        AreaAlarm = 3,
        SOSTap5 = 4,
        PSAlarm = 5,
        FireAlarm = 6,
        MedicalAlarm = 7,
        PanicAlarm = 8,
        PriorityAlarmTap3 = 9,
        PriorityAlarmTap4 = 10,
        Burglary = 11,
        Gas = 12,
        AlarmOutputWarmup = 13,
        Auxillary1 = 14,
        Priority7Alarm1 = 15
    }
}
