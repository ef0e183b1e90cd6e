using System.Collections.Generic;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// Session log kept in memory for the life of the process.
    /// </summary>
    public class InMemorySessionLogService : SessionLogServiceBase
    {
        private readonly List<LogMessage> _messages = new List<LogMessage>();

        public InMemorySessionLogService() : base(1)
        {
        }

        protected override void Store(LogMessage logMessage)
        {
            _messages.Add(logMessage);
        }

        protected override void ClearStore()
        {
            _messages.Clear();
        }

        protected override List<LogMessage> Load()
        {
            return new List<LogMessage>(_messages);
        }
    }
}
