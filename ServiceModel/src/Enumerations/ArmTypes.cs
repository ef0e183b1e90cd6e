namespace ServiceModel.Enumerations
{
    public enum ArmTypes
    {
        Away = 1,
        ArmAway = Away,
        Stay = 2,
        ArmStay = Stay,
        ForceAway = 3,
        ForceStay = 4,
        Disarm = 5
    }
}
