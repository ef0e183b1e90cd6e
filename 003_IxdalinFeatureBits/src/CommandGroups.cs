namespace Ixdalin.FeatureBits
{
    /// <summary>
    /// Categories for sorting commands; values are implicit and start at 0, so inserting a member
    /// in the middle shifts every later one.
    /// </summary>
    public enum CommandGroups
    {
        Connection,
        System,
        AlarmsAndEvents,
        Area,
        Door,
        Output,
        Thermostat,
        Point,
        RemoteUser,
        Programming,
        Test,
        Diagnostic,
        FirmwareUpdate,
        Users
    }
}
