using System;
using System.Collections.Generic;
using System.Threading;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// Session log that hands messages added since the last broadcast to NewLogMessages once every
    /// EventBroadcastIntervalSeconds, unless events are paused; paused messages go out with the
    /// first broadcast after ResumeEvents.
    /// </summary>
    public abstract class SessionLogServiceBase : ISessionLogService
    {
        private readonly object _locker = new object();
        private readonly List<LogMessage> _pending = new List<LogMessage>();
        private readonly Timer _timer;
        private bool _paused;

        protected SessionLogServiceBase(int eventBroadcastIntervalSeconds)
        {
            EventBroadcastIntervalSeconds = eventBroadcastIntervalSeconds;
            var period = TimeSpan.FromSeconds(eventBroadcastIntervalSeconds);
            _timer = new Timer(state => Broadcast(), null, period, period);
        }

        public int EventBroadcastIntervalSeconds { get; private set; }

        public event Action<List<LogMessage>> NewLogMessages;

        public void Add(LogMessage logMessage)
        {
            lock (_locker)
            {
                Store(logMessage);
                _pending.Add(logMessage);
            }
        }

        public void Clear()
        {
            lock (_locker)
            {
                ClearStore();
                _pending.Clear();
            }
        }

        public void PauseEvents()
        {
            _paused = true;
        }

        public void ResumeEvents()
        {
            _paused = false;
        }

        public List<LogMessage> GetLogMessages()
        {
            lock (_locker)
            {
                return Load();
            }
        }

        protected abstract void Store(LogMessage logMessage);

        protected abstract void ClearStore();

        protected abstract List<LogMessage> Load();

        private void Broadcast()
        {
            List<LogMessage> messages;
            lock (_locker)
            {
                if (_paused || _pending.Count == 0)
                {
                    return;
                }
                messages = new List<LogMessage>(_pending);
                _pending.Clear();
            }
            NewLogMessages?.Invoke(messages);
        }
    }
}
