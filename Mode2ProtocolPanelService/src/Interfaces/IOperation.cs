/*
 * Contract for one unit of panel work: Execute returns an IPanelReply, and OperationType and its
 * name label the operation.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Model;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.Interfaces
{
    public interface IOperation
    {
        IPanelReply Execute();

        OperationTypes OperationType { get; }

        string OperationTypeName { get; }
    }
}
