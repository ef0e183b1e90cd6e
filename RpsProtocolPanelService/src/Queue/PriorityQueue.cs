/*
 * Holds pending panel operations in three FIFO queues for high, normal and low priority, each
 * reached through a Queue.Synchronized wrapper so that every single call on it takes an internal
 * lock. The one-argument Enqueue maps an operation's type to a priority. Dequeue and Peek always
 * serve the highest non-empty level first and keep arrival order within a level. Count sums all
 * three levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace RpsProtocol.PanelService.Queue
{
    public class PriorityQueue : IPriorityOperartionsQueue
    {
        /// <summary>
        /// Only the synchronized wrappers are used after construction; the plain queues exist to be
        /// wrapped.
        /// </summary>
        private readonly System.Collections.Queue _highSyncedPriorityQueue;
        private readonly System.Collections.Queue _highPriorityQueue = new System.Collections.Queue();

        private readonly System.Collections.Queue _normalSyncedPriorityQueue;
        private readonly System.Collections.Queue _normalPriorityQueue = new System.Collections.Queue();

        private readonly System.Collections.Queue _lowSyncedPriorityQueue;
        private readonly System.Collections.Queue _lowPriorityQueue = new System.Collections.Queue();

        public PriorityQueue()
        {
            _highSyncedPriorityQueue = System.Collections.Queue.Synchronized(_highPriorityQueue);
            _normalSyncedPriorityQueue = System.Collections.Queue.Synchronized(_normalPriorityQueue);
            _lowSyncedPriorityQueue = System.Collections.Queue.Synchronized(_lowPriorityQueue);
        }

        #region IOperartionsQueue

        /// <summary>
        /// Enqueue the specified operation, priority is based on operation type
        /// </summary>
        /// <param name="operation">The operation.</param>
        public void Enqueue(IOperation operation)
        {
            QueuePriorities priority;
            // RegularHeartBeat and GetLatestEvents go high, Command goes normal, SetSchedule goes
            // low, and any other type falls back to normal.
            switch (operation.OperationType)
            {
                case OperationTypes.RegularHeartBeat:
                case OperationTypes.GetLatestEvents:
                    priority = QueuePriorities.High;
                    break;

                case OperationTypes.Command:
                    priority = QueuePriorities.Normal;
                    break;

                case OperationTypes.SetSchedule:
                    priority = QueuePriorities.Low;
                    break;

                default:
                    priority = QueuePriorities.Normal;
                    break;
            }

            Enqueue(operation, priority);
        }

        /// <summary>
        /// Enqueue the specified operation at specified priority
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="priority">The priority.</param>
        public void Enqueue(IOperation operation, QueuePriorities priority)
        {
            // A priority value outside these three cases matches nothing, so the operation is not
            // queued.
            switch (priority)
            {
                case QueuePriorities.Normal:
                    _normalSyncedPriorityQueue.Enqueue(operation);
                    break;
                case QueuePriorities.High:
                    _highSyncedPriorityQueue.Enqueue(operation);
                    break;
                case QueuePriorities.Low:
                    _lowSyncedPriorityQueue.Enqueue(operation);
                    break;
            }
        }

        /// <summary>
        /// Return and remove the highest priority operation.  
        /// Can throw InvalidOperationException if empty and peeked or dequeued.
        /// </summary>
        /// <returns></returns>
        public IOperation Dequeue()
        {
            // With one low and two normal operations queued, three calls return the two normal
            // ones in arrival order, then the low one.
            if (_highSyncedPriorityQueue.Count > 0) return _highSyncedPriorityQueue.Dequeue() as IOperation;
            if (_normalSyncedPriorityQueue.Count > 0) return _normalSyncedPriorityQueue.Dequeue() as IOperation;
            if (_lowSyncedPriorityQueue.Count > 0) return _lowSyncedPriorityQueue.Dequeue() as IOperation;

            // Callers should check Count first, because an empty queue throws here instead of
            // returning null.
            throw new InvalidOperationException("Attempt to Dequeue from an empty queue");
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Levels are emptied one after another, so an operation added to an already-cleared
            // level during this call remains.
            _highSyncedPriorityQueue.Clear();
            _normalSyncedPriorityQueue.Clear();
            _lowSyncedPriorityQueue.Clear();
        }

        /// <summary>
        /// Returns the highest priority operation.  
        /// Can throw InvalidOperationException if empty and peeked or dequeued.
        /// </summary>
        /// <returns></returns>
        public IOperation Peek()
        {
            // Follows the same level order as Dequeue without removing anything.
            if (_highSyncedPriorityQueue.Count > 0) return _highSyncedPriorityQueue.Peek() as IOperation;
            if (_normalSyncedPriorityQueue.Count > 0) return _normalSyncedPriorityQueue.Peek() as IOperation;
            if (_lowSyncedPriorityQueue.Count > 0) return _lowSyncedPriorityQueue.Peek() as IOperation;

            throw new InvalidOperationException("Attempt to Peek from an empty queue");
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            // Each level is counted by a separate call, so the total is only a snapshot while
            // other threads are enqueueing or dequeueing.
            get { return (_highSyncedPriorityQueue.Count + _normalSyncedPriorityQueue.Count + _lowSyncedPriorityQueue.Count); }
        }

        #endregion
    }
}
