namespace AndroidRSC.Model
{
    /// <summary>
    /// Row kinds of the fault list; the values are the adapter's view types, so they run from 0.
    /// </summary>
    public enum FaultRowType
    {
        Heading = 0,
        Point = 1,
        System = 2
    }
}
