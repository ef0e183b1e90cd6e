/*
 * Contract that yields the ids of entities whose text needs updating.
 */
using System.Collections.Generic;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Interfaces
{
    public interface IEntityTextService
    {
        IEnumerable<int> GetIdsOfTextToUpdate();
    }
}
