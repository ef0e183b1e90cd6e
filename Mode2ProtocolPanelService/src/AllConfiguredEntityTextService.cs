using System.Collections.Generic;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService
{
    /// <summary>
    /// Fallback used when checksums cannot be compared: every configured id is re-read, so the
    /// result is never narrowed.
    /// </summary>
    public class AllConfiguredEntityTextService : IEntityTextService
    {
        private readonly IEnumerable<int> _configuredEntiyIds;

        public AllConfiguredEntityTextService(IEnumerable<int> configuredEntiyIds)
        {
            _configuredEntiyIds = configuredEntiyIds;
        }

        public IEnumerable<int> GetIdsOfTextToUpdate()
        {
            return _configuredEntiyIds;
        }
    }
}
