/*
 * A three-level priority queue of panel operations, shared between the threads that add work and
 * the worker that executes it. Each level is a plain Queue behind a synchronized wrapper, and all
 * adds and removals go through the wrappers. Dequeue and Peek serve the highest non-empty level,
 * so low-priority work waits until both higher levels are empty. Enqueue without a priority picks
 * the level from the operation type, and both Dequeue and Peek throw when every level is empty.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using log4net;
using Ssi.Utility.ExtensionMethods;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.Queue
{
    public class PriorityQueue
    {
        #region Private Fields

        /// <summary>
        /// The raw queues are kept alongside their synchronized wrappers because Dump enumerates
        /// the raw queues directly.
        /// </summary>
        private readonly System.Collections.Queue _highPriorityQueue = new System.Collections.Queue();
        private readonly System.Collections.Queue _highSyncedPriorityQueue;
        private readonly System.Collections.Queue _normalPriorityQueue = new System.Collections.Queue();
        private readonly System.Collections.Queue _normalSyncedPriorityQueue;
        private readonly System.Collections.Queue _lowPriorityQueue = new System.Collections.Queue();
        private readonly System.Collections.Queue _lowSyncedPriorityQueue;
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Methods

        public PriorityQueue()
        {
            _highSyncedPriorityQueue = System.Collections.Queue.Synchronized(_highPriorityQueue);
            _normalSyncedPriorityQueue = System.Collections.Queue.Synchronized(_normalPriorityQueue);
            _lowSyncedPriorityQueue = System.Collections.Queue.Synchronized(_lowPriorityQueue);
        }

        public void Enqueue(IOperation operation)
        {
            QueuePriorities priority;

            // Authentication and login go ahead of everything else, heartbeats go behind
            // everything, and logout and all other types are normal.
            switch (operation.OperationType)
            {
                case OperationTypes.AuthenticationPanelType:
                case OperationTypes.Login:
                    priority = QueuePriorities.High;
                    break;
                case OperationTypes.Logout:
                    priority = QueuePriorities.Normal;
                    break;
                case OperationTypes.Heartbeat:
                    priority = QueuePriorities.Low;
                    break;
                default:
                    priority = QueuePriorities.Normal;
                    break;
            }

            Enqueue(operation, priority);
        }

        /// <summary>
        /// Callers can override the type mapping; QueueProcessor uses this overload to queue its
        /// heartbeat operation at High.
        /// </summary>
        public void Enqueue(IOperation operation, QueuePriorities priority)
        {
            if (Logger.IsInfoEnabled) 
                Logger.InfoFormat("Adding operation {0} with priority {1}", operation.OperationTypeName, priority);
            
            // A priority value outside these three cases matches no branch, and the operation is
            // not queued.
            switch (priority)
            {
                case QueuePriorities.High:
                    _highSyncedPriorityQueue.Enqueue(operation);
                    break;
                case QueuePriorities.Normal:
                    _normalSyncedPriorityQueue.Enqueue(operation);
                    break;
                case QueuePriorities.Low:
                    _lowSyncedPriorityQueue.Enqueue(operation);
                    break;
            }
        }

        public IOperation Dequeue()
        {
            // Example: with one Normal and two Low items queued, three calls return the Normal
            // item first, then the Low items in arrival order.
            if (_highSyncedPriorityQueue.Count > 0)
                return _highSyncedPriorityQueue.Dequeue() as IOperation;
            if (_normalSyncedPriorityQueue.Count > 0)
                return _normalSyncedPriorityQueue.Dequeue() as IOperation;
            if (_lowSyncedPriorityQueue.Count > 0)
                return _lowSyncedPriorityQueue.Dequeue() as IOperation;

            
            throw new InvalidOperationException("Attempt to Dequeue from an empty queue");
        }

        public void Clear()
        {
            _highSyncedPriorityQueue.Clear();
            _normalSyncedPriorityQueue.Clear();
            _lowSyncedPriorityQueue.Clear();
        }

        public IOperation Peek()
        {
            if (_highSyncedPriorityQueue.Count > 0)
                return _highSyncedPriorityQueue.Peek() as IOperation;
            if (_normalSyncedPriorityQueue.Count > 0)
                return _normalSyncedPriorityQueue.Peek() as IOperation;
            if (_lowSyncedPriorityQueue.Count > 0)
                return _lowSyncedPriorityQueue.Peek() as IOperation;

            throw new InvalidOperationException("Attempt to Peek from an empty queue");
        }

        /// <summary>
        /// This is the sum of all three levels; QueueProcessor polls it to decide whether to wait
        /// or to dequeue.
        /// </summary>
        public int Count
        {
            get { return _highSyncedPriorityQueue.Count + _normalSyncedPriorityQueue.Count + _lowSyncedPriorityQueue.Count; }
        }

        public string Dump()
        {
            var message = new StringBuilder("Count: {0}".Fmt(Count));
            message.AppendLine();
            
            // Iterates the unsynchronized queues. QueueProcessor calls Dump inside a try block and
            // logs any exception it throws.
            foreach (var o in _highPriorityQueue)
            {
                message.AppendLine("H: {0}".Fmt(o as IOperation));
            }
            foreach (var o in _normalPriorityQueue)
            {
                message.AppendLine("M: {0}".Fmt(o as IOperation));
            }
            foreach (var o in _lowPriorityQueue)
            {
                message.AppendLine("l: {0}".Fmt(o as IOperation));
            }
 
            return message.ToString();
        }

        #endregion
    }
}
