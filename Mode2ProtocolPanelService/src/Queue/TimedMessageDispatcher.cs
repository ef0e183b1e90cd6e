/*
 * Queues registered operations into the PriorityQueue from a background thread that runs a pass
 * every 250 ms, with each entry keyed by the operation's hash code. It works like Scheduler,
 * except that an entry never keeps a restore interval. An operation added with a send count is
 * queued that many times and then removed; one added with no count repeats until it is removed.
 * Re-adding replaces the entry and makes it due immediately.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using log4net;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.Queue
{
    public class TimedMessageDispatcher : IScheduler
    {
        #region Private Fields

        private readonly Thread _processMessageDispatcherThread;
        private readonly PriorityQueue _queue;
        private readonly Dictionary<int, ScheduledOperation> _MessageDispatcherDictionary = new Dictionary<int, ScheduledOperation>();
        private readonly object _locker = new object();
        private bool _isDisposing;
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Methods

        public TimedMessageDispatcher(PriorityQueue queue)
        {
            _queue = queue;
            // The thread starts in the constructor, so entries added right after construction are
            // picked up within 250 ms.
            _processMessageDispatcherThread = new Thread(ProcessMessageDispatcher) { IsBackground = true };
            _processMessageDispatcherThread.Start();
            _isDisposing = false;
        }

        public ReadOnlyCollection<ScheduledOperation> ScheduledOperationList
        {
            get
            {
                lock (_locker)
                {
                    return new ReadOnlyCollection<ScheduledOperation>(new List<ScheduledOperation>(_MessageDispatcherDictionary.Values));
                }
            }
        }

        public void Add(IOperation operation, int intervalInMilliseconds, int sendCount = 0)
        {
            var valCountEnabled = false;

            if (_isDisposing) return;

            lock (_locker)
            {
                // The old entry's interval is discarded, so the replacement does not fall back to
                // it after its count runs out.
                if (_MessageDispatcherDictionary.ContainsKey(operation.GetHashCode()))
                {
                    Remove(operation);
                }
            }

            if (sendCount > 0)
            {
                valCountEnabled = true;
            }
            if (Logger.IsInfoEnabled)
                Logger.InfoFormat("MessageDispatcher Operation {0} for every {1} ms, SendCount={2}", operation, intervalInMilliseconds, sendCount);

            // Indexer assignment replaces any entry with the same key instead of throwing as Add
            // would.
            lock (_locker)
            {
                // A restore interval of 0 makes ScheduleNextNeeded return false once the counted
                // runs are used up. Example: Add(op, 1000, 2) queues op at once and again about
                // 1000 ms later, and a later pass then removes it.
                _MessageDispatcherDictionary[operation.GetHashCode()] = new ScheduledOperation(operation, intervalInMilliseconds, valCountEnabled, sendCount, 0);
            }
        }

        public void Remove(IOperation operation)
        {
            if (_isDisposing) return;

            if (Logger.IsInfoEnabled)
                Logger.InfoFormat("MessageDispatcher Removing Scheduled Operation {0}", operation);
            
            if (_MessageDispatcherDictionary.ContainsKey(operation.GetHashCode()))
                lock (_locker)
                {
                    _MessageDispatcherDictionary.Remove(operation.GetHashCode());
                }
        }

        public void Clear()
        {
            lock (_locker)
            {
                _MessageDispatcherDictionary.Clear();
            }
        }

        private void ProcessMessageDispatcher()
        {
            while (!_isDisposing)
            {
                lock (_locker)
                {
                    // The pass holds the lock, so Add and Clear wait for it to finish.
                    foreach (var dispatcher in _MessageDispatcherDictionary.Values)
                    {
                        if (dispatcher.ScheduleNextNeeded())
                        {
                            if (dispatcher.ReadyToRun)
                            {
                                if (Logger.IsInfoEnabled)
                                    Logger.InfoFormat("MessageDispatcher Adding {0} to queue", dispatcher.Operation);

                                _queue.Enqueue(dispatcher.Operation);
                                dispatcher.ScheduleNextRun();
                            }
                        }
                        else
                        {
                            // Enumeration stops after a removal because the dictionary has
                            // changed; later entries wait for the next pass.
                            Remove(dispatcher.Operation);
                            break;
                        }
                    }
                }
                Thread.Sleep(250);
            }
        }

        public void Dispose()
        {
            lock (_locker)
            {
                // The thread checks this flag once per pass, so Dispose can wait up to one pass
                // plus 250 ms at Join.
                _isDisposing = true;
            }

            if (Logger.IsInfoEnabled)
                Logger.Info("Disposing MessageDispatcher");

            _processMessageDispatcherThread.Join();

            if (Logger.IsInfoEnabled)
                Logger.Info("MessageDispatcher thread aborted");

            // The dictionary is cleared only after Join, when the thread no longer touches it.
            _MessageDispatcherDictionary.Clear();

            if (Logger.IsInfoEnabled)
                Logger.Info("MessageDispatcher dictionary cleared");
        }

        #endregion
    }
}
