/*
 * Tracks when one repeating operation is next due and, optionally, how many more times it may run
 * before it either stops or falls back to a restore interval. The scheduling thread calls
 * ScheduleNextNeeded, then ReadyToRun, then ScheduleNextRun once it has queued the operation.
 */
using System;
using System.Reflection;
using log4net;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.Queue
{
    public class ScheduledOperation
    {
        #region Private Fields

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Properties

        public DateTime NextScheduledRunTime { get; set; }
        public IOperation Operation { get; private set; }
        public int MillisecondsBetweenRun { get; private set; }
        public int _intervalForRestore { get; private set; }
        public bool _CountEnable { get; set; }
        public int _SendCount { get; set; }

        public bool ReadyToRun
        {
            // The current time must be strictly later than the due time. Because the constructor
            // sets the due time to now, a new instance is due from the first check after
            // construction.
            get { return (DateTime.Now > NextScheduledRunTime); }
        }

        #endregion

        #region Public Methods

        public ScheduledOperation(IOperation operation, int millisecondsBetweenRun, bool countEnabled = false, int sendCount =0, int valForRestore = 0)
        {
            Operation = operation;
            MillisecondsBetweenRun = millisecondsBetweenRun;
            NextScheduledRunTime = DateTime.Now;
            _CountEnable = countEnabled;
            _SendCount = sendCount;
            _intervalForRestore = valForRestore;
        }

        public void ScheduleNextRun()
        {
            if (_CountEnable)
            {
                if (_SendCount > 0)
                {
                    _SendCount--;
                }
            }
            // The next time is counted from now, not from the previous due time, so polling delays
            // add to each interval.
            NextScheduledRunTime = DateTime.Now.AddMilliseconds(MillisecondsBetweenRun);
            if (Logger.IsDebugEnabled)
                Logger.DebugFormat("Operation {0} next run scheduled for {1}", Operation, NextScheduledRunTime);
        }

        public void ScheduleIntervalUpdate(int interval)
        {
            MillisecondsBetweenRun = interval;
            NextScheduledRunTime = DateTime.Now.AddMilliseconds(MillisecondsBetweenRun);
        }

        /// <summary>
        /// Returns false only when counting is on, no runs remain and no restore interval is set.
        /// Example: with count 3 and restore 5000, the first three runs return true. The call after
        /// the third run switches to 5000 ms uncounted and returns true.
        /// </summary>
        public bool ScheduleNextNeeded()
        {
            if (!_CountEnable)
            {
                return true;
            }
            else
            {
                if (_SendCount > 0)
                {
                    return true;
                }
                if (_intervalForRestore > 0)
                {
                    ScheduleIntervalUpdate(_intervalForRestore);
                    _CountEnable = false;
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
