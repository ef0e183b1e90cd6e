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
        ForcedOpen,
        HeldOpen,
        DoorMissing,
        Diagnostic,
        Learn
    }
}
