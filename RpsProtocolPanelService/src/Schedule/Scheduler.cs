/*
 * Keeps a set of recurring operations and, on a background thread started by the constructor,
 * enqueues each one when it falls due. Every 250 ms the loop walks the entries under _locker,
 * pushes ready operations into the shared priority queue, which picks their priority from the
 * operation type, and reschedules them. Entries are keyed by the operation's hash code, so
 * operations with equal hash codes share one slot. Dispose ends the loop on its next pass and
 * clears the entries.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using log4net;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.Schedule
{
    public class Scheduler : IScheduler, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Thread _processScheduleThread;
        private readonly IPriorityOperartionsQueue _queue;
        /// <summary>
        /// Keyed by the operation's GetHashCode, so whether two operations replace each other
        /// depends on how that type overrides it.
        /// </summary>
        private readonly Dictionary<int, ScheduledOperation> _scheduleDictionary = new Dictionary<int, ScheduledOperation>();
        private readonly object _locker = new object();
        private volatile bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="Scheduler"/> class.
        /// </summary>
        /// <param name="queue">The queue.</param>
        public Scheduler(IPriorityOperartionsQueue queue )
        {
            _queue = queue;
            _processScheduleThread = new Thread(ProcessSchedule) { IsBackground = true };
            _processScheduleThread.Start();
        }

        #region Properties

        public System.Collections.ObjectModel.ReadOnlyCollection<ScheduledOperation> ScheduledOperationList
        {
            // The values are copied into a new list, so the returned view doesn't change when
            // entries are added or removed later.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<ScheduledOperation>(new List<ScheduledOperation>(_scheduleDictionary.Values)); }
        }

        #endregion

        /// <summary>
        /// Adding an operation that is already present replaces it with a fresh entry, which is due
        /// immediately, not at the old due time.
        /// </summary>
        public void Add(IOperation operation, int intervalInMilliseconds)
        {
            // Replace the existing copy of this operation in the queue with this new one (no duplicates)
            if (_scheduleDictionary.ContainsKey(operation.GetHashCode()))
                Remove(operation);

            if (Logger.IsInfoEnabled)
                Logger.InfoFormat("Scheduling Operation {0} for every {1} ms", operation, intervalInMilliseconds);
                
            lock (_locker)
            {
                _scheduleDictionary.Add(operation.GetHashCode(), new ScheduledOperation(operation, intervalInMilliseconds));
            }
        }

        public void Remove(IOperation operation)
        {
            if (Logger.IsInfoEnabled)
                Logger.InfoFormat("Removing Scheduled Operation {0}", operation);

            if (_scheduleDictionary.ContainsKey(operation.GetHashCode()))
            {
                lock (_locker)
                {
                    _scheduleDictionary.Remove(operation.GetHashCode());
                }
            }
        }

        public void Clear()
        {
            lock(_locker)
            {
                _scheduleDictionary.Clear();
            }
        }

        private void ProcessSchedule()
        {
            while (!_disposed)
            {
                lock (_locker)
                {
                    // Add, Remove and Clear take this same lock to change the dictionary, so they
                    // wait until this walk finishes.
                    foreach (ScheduledOperation scheduledCmd in _scheduleDictionary.Values)
                    {
                        if (scheduledCmd.ReadyToRun)
                        {
                            if (Logger.IsInfoEnabled)
                                Logger.InfoFormat("Adding {0} to queue", scheduledCmd.Operation);

                            _queue.Enqueue(scheduledCmd.Operation);
                            // Rescheduling counts from now: an entry with a 1000 ms interval that
                            // is enqueued at 5.1 s is next due after 6.1 s, and because of the 250
                            // ms sleep a run can start up to about 250 ms after it falls due.
                            scheduledCmd.ScheduleNextRun();
                        }
                    }
                }

                // Sleeping outside the lock lets Add, Remove and Clear proceed between passes.
                Thread.Sleep(250);
            }
        }

        #region IDispose

        public void Dispose()
        {
            if (Logger.IsInfoEnabled)
                Logger.Info("Disposing Scheduler");
            
            // The polling loop ends on its next pass.
            _disposed = true;

            if (Logger.IsInfoEnabled)
                Logger.Info("Schedule thread stopping");
            
            _scheduleDictionary.Clear();

            if (Logger.IsInfoEnabled)
                Logger.Info("Scheduler dictionary cleared");
        }

        #endregion
    }
}
