namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Area action codes sent with the allowed-areas request (0x09) and read back from its reply.
    /// </summary>
    public enum AreaActions
    {
        ViewArea = 1,
        ViewAreaInformation = ViewArea,
        Arm = 2,
        Disarm = 3,
        GetAlarmEvents = 4,
        ViewAlarmMemory = GetAlarmEvents,
        PerimeterArm = 5,
        StayArmNoExitDelay = PerimeterArm,
        ForceArm = 6,
        ResetSensors = 10
    }
}
