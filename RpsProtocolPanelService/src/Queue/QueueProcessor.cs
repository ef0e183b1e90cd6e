using System;
using System.Reflection;
using System.Threading;
using log4net;
using RpsProtocol.PanelService.Interfaces;

namespace RpsProtocol.PanelService.Queue
{
    /// <summary>
    /// Runs queued operations one at a time on a dedicated thread and raises DataArrived with each
    /// reply. Enable starts the thread once. Start and RequestStop then resume and pause the loop
    /// without ending the thread.
    /// </summary>
    public class QueueProcessor : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IPriorityOperartionsQueue _queue;

        private bool _running;
        
        /// <summary>
        /// The purpose of this is to control the queue from stopping after each command.  If a 
        /// stop is requested, then the processor will stop after the command is complete.  RequestToStop
        /// should only be called when a communication line change is set to occour.
        /// </summary>
        private bool _stopRequested;
        private DateTime _timeToSendHeartBeat;
        /// <summary>
        /// After 15 s without a dequeued operation, the loop queues the heartbeat operation and
        /// moves the deadline out another 15 s.
        /// </summary>
        private readonly TimeSpan _heartBeatInterval = new TimeSpan(0, 0, 15);
        private readonly IOperation _heartBeatOperation;

        private Thread _processMessagesThread;
        private volatile bool _disposed;

        #region Events

        public event Action<bool, IPanelReply> DataArrived;
        public event Action<string> ConnectionLost;

        /// <summary>
        /// An event to notify of any exceptions during the period of a transmission or receipt
        /// </summary>
        public event Action<IOperation, string> PanelOperationFailed;

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="QueueProcessor"/> class.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <param name="heartbeatOperation">The heartbeat operation.</param>
        public QueueProcessor(IPriorityOperartionsQueue queue, IOperation heartbeatOperation)
        {
            _queue = queue;
            _heartBeatOperation = heartbeatOperation;
            // The thread is created here but started only by Enable, so constructing a processor
            // does no work.
            _processMessagesThread = new Thread(ProcessMessages) { IsBackground = true };
        }

        #region Properties

        public bool IsRunning { get; private set; }
        public DateTime? TimeOfLastMessage { get; private set; }
        public bool Enabled { get;private set; }

        #endregion

        public void Enable()
        {
            // A thread can be started only once, so a second Enable is refused.
            if (Enabled) 
                throw new Exception("Can't Enable an already Enabledd QueueProcessor");
            Enabled = true;
            _processMessagesThread.Start();
            Start();
        }

        public void Start()
        {
            // Start before Enable is ignored. Resetting the deadline stops a resume from
            // immediately finding it already expired.
            if (!Enabled) return;
            _timeToSendHeartBeat = DateTime.Now.Add(_heartBeatInterval);
            _stopRequested = false;
            _running = true;
            IsRunning = true;
        }

        public void RequestStop()
        {
            if (!Enabled) return;
            // The flag is read only between operations, so an operation in progress finishes and
            // its reply is delivered before the loop pauses.
            _stopRequested = true;
        }

        private void ProcessMessages()
        {
            while (!_disposed)
            {
                if (Logger.IsDebugEnabled)
                    Logger.DebugFormat("_running = {0}", _running);
                // The outer loop keeps the thread alive while paused. This inner loop runs only
                // while _running is set.
                while (_running && !_disposed)
                {
                    IsRunning = true;
                    if (_stopRequested)
                    {
                        if (Logger.IsInfoEnabled)
                            Logger.Info("Stop is requested");

                        _running = false;
                        _stopRequested = false;
                        IsRunning = false;
                    }
                    else
                    {
                        // The order of the checks is stop request, then heartbeat deadline, then
                        // queue. An expired deadline therefore costs one pass before the next
                        // dequeue.
                        if (DateTime.Now > _timeToSendHeartBeat)
                        {
                            TimeOfLastMessage = DateTime.Now;
                            _timeToSendHeartBeat = DateTime.Now.Add(_heartBeatInterval);
                            _queue.Enqueue(_heartBeatOperation);
                        }
                        else if (_queue.Count == 0)
                        {
                            // Sleeps 100 ms on an empty queue so the loop does not spin.
                            Thread.Sleep(100);
                        }
                        else
                        {
                            IOperation operation = null;
                            try
                            {
                                // Extract and execute operation
                                operation = _queue.Dequeue();
                                // Stamped before Execute, so it marks when the operation started,
                                // not when its reply came back.
                                TimeOfLastMessage = DateTime.Now;

                                if (Logger.IsDebugEnabled)
                                    Logger.DebugFormat("Executing Operation {0}", operation);

                                IPanelReply reply = operation.Execute();

                                if (Logger.IsDebugEnabled)
                                    Logger.DebugFormat("Operation {0} reply received", operation);

                                // Connection and timeouts are handled a bit differently, the await is not notified
                                // They need to be handled here so that we can pause execution
                                if (reply.ReplyType == ServiceModel.Enumerations.ReplyTypes.ConnectionLost)
                                {
                                    // Pausing here leaves any remaining queued operations waiting
                                    // until Start is called. The reply is still passed to
                                    // DataArrived below.
                                    HandleConnectionLost(operation);
                                }

                                // Send back the reply
                                if (DataArrived != null)
                                    DataArrived(reply.MessageIsValid, reply);

                                // Set heart beat based on current time
                                _timeToSendHeartBeat = DateTime.Now.Add(_heartBeatInterval);
                            }
                            catch (Exception ex)
                            {
                                // Exceptions from Dequeue, Execute or a DataArrived handler all
                                // land here and the loop carries on. The operation is null if
                                // Dequeue itself threw.
                                if (Logger.IsErrorEnabled)
                                    Logger.Error(String.Format("Error occurred during operation {0}", operation), ex);
                                if (PanelOperationFailed != null)
                                    PanelOperationFailed(operation, ex.Message);
                            }
                        }
                    }
                }

                // Lower thread efficiency if not running
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Handles the connection lost.
        /// </summary>
        /// <param name="operation">The operation.</param>
        private void HandleConnectionLost(IOperation operation)
        {
            // Clearing _running ends the inner loop after this operation. The thread then idles in
            // the outer loop until Start.
            _running = false;
            IsRunning = false;

            if (Logger.IsInfoEnabled)
                Logger.InfoFormat("Connection Lost");

            if (ConnectionLost != null)
                ConnectionLost(String.Format("Timeout in QueueProcessor while executing {0}", operation));
        }

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (Logger.IsInfoEnabled)
                Logger.Info("Disposing queue processor");

            // The loop ends after the operation in progress, if any.
            _disposed = true;
            
            if (Logger.IsInfoEnabled)
                Logger.Info("Queue thread stopping");
            
            _processMessagesThread = null;
            
        }

        #endregion
    }
}
