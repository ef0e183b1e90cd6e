using ServiceModel.Enumerations;

namespace RpsProtocol.PanelService.Interfaces
{
    /// <summary>
    /// One request to the panel. Operations with the same type and arguments share a hash code,
    /// which the scheduler keys on.
    /// </summary>
    public interface IOperation
    {
        IPanelReply Execute();
        OperationTypes OperationType { get; }
        string OperationTypeName { get; }
    }
}
