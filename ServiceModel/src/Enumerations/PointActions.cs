namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Point action codes sent with the allowed-points request (0x0C) and read back from its reply.
    /// </summary>
    public enum PointActions
    {
        ViewPoint = 1,
        ViewPointInformation = ViewPoint,
        Bypass = 2,
        BypassPoint = Bypass,
        BypassSensor = Bypass,
        Unbypass = 3,
        UnbypassPoint = Unbypass,
        UnbypassSensor = Unbypass,
        Isolate = 6,
        IsolatePoint = Isolate,
        UnIsolate = 7
    }
}
