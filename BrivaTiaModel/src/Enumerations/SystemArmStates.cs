namespace BrivaTia.Model.Enumerations
{
    /// <summary>
    /// Whole-system arm states. A default-initialized value is Armed, the first member.
    /// </summary>
    public enum SystemArmStates
    {
        Armed,
        PartiallyArmed,
        Disarmed,
        Disabled,
        Unknown,
        Entry,
        Exit
    }
}
