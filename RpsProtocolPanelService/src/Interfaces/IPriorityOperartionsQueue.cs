using ServiceModel.Enumerations;

namespace RpsProtocol.PanelService.Interfaces
{
    public interface IPriorityOperartionsQueue
    {
        void Enqueue(IOperation operation);
        void Enqueue(IOperation operation, QueuePriorities priority);
        IOperation Dequeue();
        IOperation Peek();
        void Clear();
        int Count { get; }
    }
}
