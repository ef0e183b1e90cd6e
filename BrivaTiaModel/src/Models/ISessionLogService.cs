using System;
using System.Collections.Generic;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// Defines the interface for the ISessionLog service.
    /// </summary>
    public interface ISessionLogService
    {
        /// <summary>The time in seconds that events are occurring</summary>
        int EventBroadcastIntervalSeconds { get; }

        /// <summary>
        /// Adds a message to the current session log.
        /// </summary>
        /// <param name="logMessage">The message to log.</param>
        void Add(LogMessage logMessage);

        /// <summary>
        /// Removes all messages from the current session log.
        /// </summary>
        void Clear();

        /// <summary>
        /// Pause broadcast of events.
        /// </summary>
        void PauseEvents();

        /// <summary>
        /// Resume broadcast of events.
        /// </summary>
        void ResumeEvents();

        /// <summary>
        /// Get all log messages in the log.
        /// </summary>
        List<LogMessage> GetLogMessages();

        /// <summary>
        /// Occurs when a new log message is added..
        /// </summary>
        event Action<List<LogMessage>> NewLogMessages;
    }
}
