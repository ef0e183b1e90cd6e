/*
 * Pairs an operation with a repeat interval and tracks when it is next due. A new instance becomes
 * due as soon as the clock passes its creation time, because ReadyToRun compares strictly against
 * NextScheduledRunTime. After each run the owner calls ScheduleNextRun to push the due time
 * forward.
 */
using System;
using System.Reflection;
using log4net;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.Schedule
{
    public class ScheduledOperation
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Properties

        public DateTime NextScheduledRunTime { get; private set; }

        public IOperation Operation { get; private set; }

        public int MillisecondsBetweenRun { get; private set; }

        public bool ReadyToRun
        {
            get { return DateTime.Now > NextScheduledRunTime; }
        }

        #endregion

        public ScheduledOperation(IOperation operation, int millisecondsBetweenRun)
        {
            Operation = operation;
            MillisecondsBetweenRun = millisecondsBetweenRun;
            NextScheduledRunTime = DateTime.Now;
        }

        public void ScheduleNextRun()
        {
            // The interval counts from this call, not from the previous due time, so a late run
            // shifts later ones; with 1000 ms, a call at 10.3 s makes the next run due after 11.3
            // s.
            NextScheduledRunTime = DateTime.Now.AddMilliseconds(MillisecondsBetweenRun);

            if (Logger.IsDebugEnabled)
                Logger.DebugFormat("Operation {0} next run scheduled for {1}",  Operation, NextScheduledRunTime);

        }
    }
}
