using System;
using System.Collections.Generic;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// Session log that keeps nothing and raises no events.
    /// </summary>
    public class NullSessionLogService : ISessionLogService
    {
        public int EventBroadcastIntervalSeconds
        {
            get { return 0; }
        }

        public event Action<List<LogMessage>> NewLogMessages;

        public void Add(LogMessage logMessage)
        {
        }

        public void Clear()
        {
        }

        public void PauseEvents()
        {
        }

        public void ResumeEvents()
        {
        }

        public List<LogMessage> GetLogMessages()
        {
            return new List<LogMessage>();
        }
    }
}
