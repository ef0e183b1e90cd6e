namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Who opens a Mode2 session; Rps is zero and therefore the default when nothing is set.
    /// </summary>
    public enum Mode2ConnectionUsers
    {
        Rps = 0,
        Automation = 1,
        UserBased = 2
    }
}
