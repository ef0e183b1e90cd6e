using System;
using System.Collections.ObjectModel;
using Mode2Protocol.PanelService.Queue;

namespace Mode2Protocol.PanelService.Interfaces
{
    /// <summary>
    /// Puts operations into the queue at an interval, sendCount times (0: until removed).
    /// </summary>
    public interface IScheduler : IDisposable
    {
        ReadOnlyCollection<ScheduledOperation> ScheduledOperationList { get; }
        void Add(IOperation operation, int intervalInMilliseconds, int sendCount = 0);
        void Remove(IOperation operation);
        void Clear();
    }
}
