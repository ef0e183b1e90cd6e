namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Door action codes sent with the allowed-doors request (0x0A); the first three match the
    /// door state codes of the set-door command.
    /// </summary>
    public enum DoorActions
    {
        Cycle = 1,
        CycleDoor = Cycle,
        Unlock = 2,
        UnlockDoor = Unlock,
        Secure = 4,
        SecureDoor = Secure
    }
}
