/*
 * Runs queued panel operations one at a time on a background task and raises events for their
 * replies and failures. Enable creates the worker task once, and Start arms it. The task loops
 * until Dispose cancels it: it executes operations only while the running flag is set and
 * otherwise idles in 100 ms sleeps. While running, it queues a high-priority heartbeat whenever 15
 * seconds pass without a completed operation. RequestStop, a configuration change and a lost
 * connection each clear the running flag.
 */
using System;
using System.Reflection;
using System.Threading;
using log4net;
using ServiceModel.Exceptions;
using Ssi.Utility.ExtensionMethods;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using System.Threading.Tasks;

namespace Mode2Protocol.PanelService.Queue
{
    public class QueueProcessor : IDisposable
    {
        #region Private Fields

        private readonly PriorityQueue _queue;
        /// <summary>
        /// _running is the flag the worker loop tests. IsRunning mirrors it for callers, and
        /// _stopRequested asks the loop to clear it on its next pass.
        /// </summary>
        private bool _running;
        private bool _stopRequested;
        /// <summary>
        /// Deadline for the next heartbeat. It moves 15 seconds ahead on Start, on each queued
        /// heartbeat and on each completed operation.
        /// </summary>
        private DateTime _timeToSendHeartBeat;
        private readonly TimeSpan _heartBeatInterval = new TimeSpan(0, 0, 15);
        private readonly IOperation _heartBeatOperation;
        private readonly object _locker = new object();
        /// <summary>
        /// Dispose or a lost connection sets this flag, and nothing here clears it; once it is set,
        /// Start returns early.
        /// </summary>
        private bool _isTerminating;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private Task _task;

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ILog QueueLogger = LogManager.GetLogger("QueueLogger");

        #endregion

        #region Public Events

        public event Action<IPanelReply> DataArrived;

        public event Action<string> ConnectionLost;

        public event Action<IOperation, string> PanelOperationFailed;

        #endregion

        #region Public Properties

        public bool IsRunning { get; private set; }
        public DateTime? TimeOfLastMessage { get; private set; }
        public bool Enabled { get; private set; }

        #endregion

        #region Public Methods

        public QueueProcessor(PriorityQueue queue, IOperation heartbeatOperation)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _isTerminating = false;

            _queue = queue;
            _heartBeatOperation = heartbeatOperation;
        }

 
        /// <summary>
        /// Throws if already enabled. The worker task is created only on the first call, and Start
        /// then arms the loop.
        /// </summary>
        public void Enable()
        {
            if (Enabled)
                throw new Exception("Can't Enable an already Enabled QueueProcessor");

            Enabled = true;
            if (_task == null)
                _task = Task.Run(ProcessMessages, _cancellationTokenSource.Token);
            Start();
        }

        public void Start()
        {
            if (!Enabled) return;

            if (_isTerminating) return;

            // Pushing the deadline forward means the first heartbeat goes out 15 seconds after
            // Start, unless an operation completes first.
            _timeToSendHeartBeat = DateTime.Now + _heartBeatInterval;
            _stopRequested = false;
            _running = true;
            IsRunning = true;
        }

        public void RequestStop()
        {
            if (!Enabled) return;

            // This only sets a flag. The loop acts on it at its next iteration, after any
            // operation in progress finishes.
            _stopRequested = true;

            if (Logger.IsInfoEnabled)
                Logger.Info("After RequestStop, _stopRequested = {0}".Fmt(_stopRequested));
        }

        public void Dispose()
        {
            lock (_locker)
            {
                _isTerminating = true;
            }

            if (Logger.IsInfoEnabled)
                Logger.Info("Disposing queue processor");

            // Cancelling only signals the worker, and this method does not wait for it. An
            // operation already executing runs to completion before the loop sees the token.
            _cancellationTokenSource.Cancel();

            if (Logger.IsInfoEnabled)
                Logger.Info("Queue thread aborted");
 
        }

        #endregion

        #region Private Methods

        private async Task ProcessMessages()
        {
            // The outer loop keeps the task alive while stopped, so Start can resume work without
            // a new task.
            while(!_cancellationTokenSource.Token.IsCancellationRequested)
            {
                if(Logger.IsDebugEnabled)
                    Logger.DebugFormat("_running = {0}", _running);
 
                while ((!_cancellationTokenSource.Token.IsCancellationRequested) && (_running))
                {
                    IsRunning = true;

                    // Clearing _running and then continuing makes the inner loop condition fail,
                    // which drops control to the 100 ms idle wait.
                    if (_stopRequested)
                    {
                        if (Logger.IsInfoEnabled) Logger.Info("Stop is requested");
                        _running = false;
                        _stopRequested = false;
                        IsRunning = false;
                        continue;
                    }

                    // This check comes before the empty-queue test, so heartbeats keep going out
                    // while the queue is idle. The heartbeat is only queued here; a later pass
                    // executes it.
                    if (DateTime.Now  > _timeToSendHeartBeat)
                    {
                        _queue.Enqueue(_heartBeatOperation, QueuePriorities.High);
                        _timeToSendHeartBeat = DateTime.Now + _heartBeatInterval;
                        continue;
                    }

                    // An empty queue is polled every 100 ms instead of blocking.
                    if (_queue.Count == 0)
                    {
                        await Task.Delay(100);
                        continue;
                    }

                    if (QueueLogger.IsInfoEnabled)
                    {
                        try
                        {
                            QueueLogger.Info(_queue.Dump());
                        }
                        catch (Exception ex)
                        {
                            Logger.Info("Dump Queue", ex);
                        }
                    }


                    IOperation message = null;

                    try
                    {
                        message = _queue.Dequeue();
                        
                        TimeOfLastMessage = DateTime.Now;

                        if (Logger.IsDebugEnabled)
                            Logger.DebugFormat("Executing Operation {0}", message);

                        // Execute runs synchronously on this task, so operations never overlap,
                        // and a slow one delays everything behind it, including heartbeats.
                        var reply = message.Execute();

                        if (Logger.IsDebugEnabled)
                            Logger.DebugFormat("Operation {0} reply received", message);

                        if (reply.ReplyType == PanelReplyTypes.ConnectionLost)
                        {
                            // A lost connection is reported once, through ConnectionLost.
                            HandleConnectionLost(message);
                        }

                        else if (DataArrived != null)
                            DataArrived(reply);

                        if (Logger.IsDebugEnabled)
                            Logger.Debug("Updating time to send heartbeat interval");

                        // Any completed operation counts as traffic, so a heartbeat is needed only
                        // after 15 seconds with none.
                        _timeToSendHeartBeat = DateTime.Now + _heartBeatInterval;
                    }
                    catch (ConfigurationChangedException ex)
                    {
                        Logger.Info("ConfigurationChanged", ex);
                        // A configuration change also clears Enabled, so Start becomes a no-op,
                        // and Enable must be called again; it reuses the existing worker task.
                        _stopRequested = true;
                        _running = false;
                        Enabled = false;

                        if (DataArrived != null)
                            DataArrived(new ConfigurationChangedReply());
                    }
                    catch (Exception ex)
                    {
                        // Other failures are logged and reported through PanelOperationFailed. The
                        // loop keeps running and moves on to the next operation.
                        if (Logger.IsErrorEnabled)
                            Logger.Error("Error occurred during operation {0}".Fmt(message), ex);

                        if (PanelOperationFailed != null)
                            PanelOperationFailed(message, ex.Message);
                    }
                }

                if (_cancellationTokenSource.Token.IsCancellationRequested)
                {
                    Logger.Info("Cancel requested; exited inner loop");
                }
                else
                {
                    if (Logger.IsDebugEnabled)
                        Logger.Info("Not running. Sleeping for 100 ms");
                    // Sleeping while stopped keeps the outer loop from spinning.
                    await Task.Delay(100);
                }
            }

            if (_cancellationTokenSource.Token.IsCancellationRequested)
            {
                Logger.Info("Cancel requested; exited outer loop");
                
            }

            return;
        }

        /// <summary>
        /// Stops the loop and marks the processor as terminating, so Start is ignored from now on.
        /// Enabled stays true, so Enable throws as well, and this instance cannot resume work.
        /// </summary>
        private void HandleConnectionLost(IOperation operation)
        {
            _running = false;
            IsRunning = false;
            lock (_locker)
            {
                _isTerminating = true;
            }

            if (Logger.IsInfoEnabled)
                Logger.InfoFormat("Connection Lost");

            if (ConnectionLost != null)
                ConnectionLost("Timeout in QueueProcessor while executing {0}".Fmt(operation));
        }

        #endregion
    }
}
