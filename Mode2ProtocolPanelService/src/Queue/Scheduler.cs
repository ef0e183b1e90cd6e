/*
 * Repeats registered operations at fixed intervals by queuing them into the PriorityQueue given to
 * the constructor. A background thread does this on a pass every 250 ms. Entries are keyed by the
 * operation's hash code, so adding an operation with an equal hash code replaces the existing
 * entry. A count-limited add over an existing entry runs the given number of times at the new
 * interval and then reverts to the old one. A count-limited add with no prior entry is removed
 * once its count is used up.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using log4net;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.Queue
{
    public class Scheduler : IScheduler
    {
        #region Private Fields

        private readonly Thread _processScheduleThread;
        private readonly PriorityQueue _queue;
        private readonly Dictionary<int, ScheduledOperation> _scheduleDictionary = new Dictionary<int, ScheduledOperation>();
        private readonly object _locker = new object();
        private bool _isDisposing;
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Methods

        public Scheduler(PriorityQueue queue)
        {
            _queue = queue;
            _processScheduleThread = new Thread(ProcessSchedule) { IsBackground = true };
            // The thread is started in the constructor and runs until Dispose stops it.
            _processScheduleThread.Start();
            _isDisposing = false;
        }

        public ReadOnlyCollection<ScheduledOperation> ScheduledOperationList
        {
            get
            {
                lock (_locker)
                {
                    return new ReadOnlyCollection<ScheduledOperation>(new List<ScheduledOperation>(_scheduleDictionary.Values));
                }
            }
        }

        public void Add(IOperation operation, int intervalInMilliseconds, int sendCount = 0)
        {
            var valCountEnabled = false;
            var valForRestore = 0;

            // Checked outside the lock; once disposing, adds are ignored.
            if (_isDisposing) return;

            lock (_locker)
            {
                // These checks read the dictionary under the same lock as the add below.
                if (_scheduleDictionary.ContainsKey(operation.GetHashCode()))
                {
                    // Keeps the replaced entry's interval so a counted burst can fall back to it.
                    // Example: an operation running every 5000 ms and re-added with 500 ms and
                    // count 3 is queued three times about 500 ms apart, then returns to every 5000
                    // ms.
                    valForRestore = _scheduleDictionary[operation.GetHashCode()].MillisecondsBetweenRun;
                    // Remove takes the same lock again, which Monitor allows on the thread that
                    // already holds it.
                    Remove(operation);
                }

                if (sendCount > 0)
                {
                    valCountEnabled = true;
                }
                if (Logger.IsDebugEnabled)
                    Logger.InfoFormat("Scheduling Operation {0} for every {1} ms, SendCount={2}", operation, intervalInMilliseconds, sendCount);

                _scheduleDictionary.Add(operation.GetHashCode(), new ScheduledOperation(operation, intervalInMilliseconds, valCountEnabled, sendCount, valForRestore));
            }
        }

        public void Remove(IOperation operation)
        {
            if (_isDisposing) return;

            if (Logger.IsDebugEnabled)
                Logger.InfoFormat("Removing Scheduled Operation {0}", operation);
            
            if (_scheduleDictionary.ContainsKey(operation.GetHashCode()))
                lock (_locker)
                {
                    _scheduleDictionary.Remove(operation.GetHashCode());
                }
        }

        public void Clear()
        {
            lock (_locker)
            {
                _scheduleDictionary.Clear();
            }
        }

        private void ProcessSchedule()
        {
            while (!_isDisposing)
            {
                lock (_locker)
                {
                    // The whole pass runs under the lock, so Add and Clear wait until it finishes.
                    foreach (var schedule in _scheduleDictionary.Values)
                    {
                        if (schedule.ScheduleNextNeeded())
                        {
                            if (schedule.ReadyToRun)
                            {
                                if(Logger.IsDebugEnabled)
                                    Logger.InfoFormat("Adding {0} to queue", schedule.Operation);

                                _queue.Enqueue(schedule.Operation);
                                schedule.ScheduleNextRun();
                            }
                        }
                        else
                        {
                            // Removing changes the dictionary, so enumeration stops here; the
                            // remaining entries are handled on the next pass, 250 ms later.
                            Remove(schedule.Operation);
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
                // The flag is set under the lock so it cannot change in the middle of a pass; the
                // loop exits after its current sleep.
                _isDisposing = true;
            }

            if (Logger.IsDebugEnabled)
                Logger.Info("Disposing Scheduler");

            // Blocks until the thread sees the flag, which can take up to one pass plus 250 ms.
            _processScheduleThread.Join();

            if (Logger.IsDebugEnabled)
                Logger.Info("Schedule thread aborted");

            // Clear runs after the thread has ended, so no pass can be enumerating the dictionary.
            _scheduleDictionary.Clear();

            if (Logger.IsDebugEnabled)
                Logger.Info("Scheduler dictionary cleared");
        }

        #endregion
    }
}
