namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Logical state of a point. A normal point is a restored one; a user bypass is a bypass and a
    /// service bypass is an isolation.
    /// </summary>
    public enum PointLogicalStates
    {
        Normal = 1,
        Restore = Normal,
        Faulted = 2,
        Trouble = 3,
        Supervisory = 4,
        Bypass = 5,
        Bypassed = Bypass,
        UserBypassed = Bypass,
        Isolate = 6,
        Isolated = Isolate,
        ServiceBypassed = Isolate
    }
}
