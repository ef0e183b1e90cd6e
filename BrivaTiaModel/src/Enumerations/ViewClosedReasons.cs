namespace BrivaTia.Model.Enumerations
{
    /// <summary>
    /// Reasons a view closed. A default-initialized value is Connected, the first member.
    /// </summary>
    public enum ViewClosedReasons
    {
        Connected,
        UserDisconnected,
        SessionTimeout,
        ConnectionLost
    }
}
