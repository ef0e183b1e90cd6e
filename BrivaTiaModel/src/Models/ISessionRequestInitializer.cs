namespace BrivaTia.Model.Models
{
    /// <summary>
    /// Interface for Request Synchronizer
    /// </summary>
    public interface ISessionRequestInitializer
    {
        /// <summary>
        /// Initializes the Request Synchronizer
        /// </summary>
        /// <param name="session">Session</param>
        void StartRequests(Session session);
    }
}
