using System;

namespace RpsProtocol.PanelService.Interfaces
{
    /// <summary>
    /// Puts each added operation on the queue every intervalInMilliseconds until it is removed.
    /// </summary>
    public interface IScheduler : IDisposable
    {
        void Add(IOperation operation, int intervalInMilliseconds);
        void Remove(IOperation operation);
        void Clear();
    }
}
