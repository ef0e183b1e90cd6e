using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Mode2Protocol.PanelService.Interfaces;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;
using ServiceModel;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService
{
    public class CrcEntityTextServicee : IEntityTextService
    {
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly TextCrc _panelTextCrc;
        private readonly IEnumerable<int> _configuredIds;
        private readonly IEnumerable<EntityText> _cachedText;

        public CrcEntityTextServicee(TextCrc panelTextCrc, IEnumerable<int> configuredIds, IEnumerable<EntityText> cachedText)
        {
            _panelTextCrc = panelTextCrc;
            _configuredIds = configuredIds;
            _cachedText = cachedText;
        }

        public IEnumerable<int> GetIdsOfTextToUpdate()
        {
            var idsToUpdate = new List<int>();

            if (Logger.IsDebugEnabled) Logger.Debug("_configuredIds: {0}".Fmt(string.Join(",", _configuredIds)));

            for (int i = 0; i < _panelTextCrc.CRCs.Count; i++)
            {
                // Groups are one-based and cover Granularity ids each; with Granularity 8, group 0
                // spans 1 to 8 and group 2 spans 17 to 24.
                var groupStartNumber = i * _panelTextCrc.Granularity + 1;
                var groupEndNumber = (i + 1) * _panelTextCrc.Granularity;

                if (Logger.IsInfoEnabled) Logger.Info("Group {0} - Start: {1}; End: {2}".Fmt(i, groupStartNumber, groupEndNumber));

                var entityIdsInGroup = _configuredIds.Where(ci => ci >= groupStartNumber && ci <= groupEndNumber);
                if (Logger.IsInfoEnabled) Logger.Info("ConfiguredIds: {0}".Fmt(string.Join(",", entityIdsInGroup)));

                // Cached text is joined in ascending number order so the rebuilt string matches
                // the order the checksum was computed over.
                var textInGroup = _cachedText
                    .Where(t => entityIdsInGroup.Contains(t.Number))
                    .OrderBy(t => t.Number)
                    .Select(t => t.Text);
                // A group with no cached text yields an empty string, whose checksum decides alone
                // whether the group is re-read.
                var newString = textInGroup.Aggregate(string.Empty, (current, text) => current + text);

                var crcAlgo = new Crc16(7439);
                var newCrc = crcAlgo.ComputeChecksum(System.Text.Encoding.UTF8.GetBytes(newString));

                // On a mismatch the whole group is re-read, since the checksum cannot tell which
                // name changed.
                if (newCrc != _panelTextCrc.CRCs[i])
                {
                    if (Logger.IsInfoEnabled) Logger.Info("Crcs don't match - panel: {0}, cache: {1}".Fmt(_panelTextCrc.CRCs[i], newCrc));

                    idsToUpdate.AddRange(entityIdsInGroup);
                }
            }

            // Configured ids above the last checksum group are never returned.
            return idsToUpdate;
        }
    }
}
