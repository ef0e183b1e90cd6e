namespace ServiceModel.Enumerations
{
    public enum DoorModes
    {
        NormalAccess,
        SecureAccess,
        Locked,
        Unlocked,
        MomentaryUnlocked,
        Secured,
        Closed,
        ForcedOpen,
        HeldOpen,
        DoorMissing,
        Diagnostic,
        Learn
    }
}
