namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Arming state byte of an area status record.
    /// </summary>
    public enum AreaArmingStates
    {
        Disabled = 0,
        Disarmed = 1,
        FullArmed = 2,
        FullyArmed = FullArmed,
        ArmedAway = FullArmed,
        StayOneArmed = 3,
        ArmedStay = StayOneArmed,
        StayTwoArmed = 4,
        FullArming = 5,
        ExitDelay = FullArming,
        StayOneArming = 6,
        StayTwoArming = 7,
        Disarming = 8,
        NotReady = 9,
        InAlarm = 10,
        Trouble = 11,
        TroubleDetected = Trouble,
        AlarmMemory = 12,
        AlarmMemoryAndTrouble = 13,
        Bypassed = 14
    }
}
