namespace ServiceModel.Enumerations
{
    /// <summary>
    /// The queues keep three levels. Immediate work goes with High; retried work goes with Low so
    /// it does not delay status requests.
    /// </summary>
    public enum QueuePriorities
    {
        High = 0,
        Normal = 1,
        Low = 2,
        Immediate = High,
        Retry = Low
    }
}
