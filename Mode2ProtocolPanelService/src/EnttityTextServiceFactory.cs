using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService
{
    public static class EnttityTextServiceFactory
    {
        public static IEntityTextService GetService(PanelFeatures panelFeatures, PanelTypeFeatures panelTypeFeatures, TextCrc panelTextCrc, IEnumerable<int> configuredIds, TextCrcTypes textCrcTypes, IEnumerable<EntityText> cachedText)
        {
            // Checksums are used only when the panel reports support for this particular entity
            // type; otherwise all configured names are re-read.
            if ((panelFeatures.AreaTextCRCs && textCrcTypes == TextCrcTypes.Areas) || (panelFeatures.OutputTextCRCs && textCrcTypes == TextCrcTypes.Outputs) || (panelFeatures.PointTextCRCs && textCrcTypes == TextCrcTypes.Points) || (panelFeatures.DoorTextCRCs && textCrcTypes == TextCrcTypes.Doors))
            {
                return new CrcEntityTextServicee(panelTextCrc, configuredIds, cachedText);
            }
            return new AllConfiguredEntityTextService(configuredIds);
        }
    }
}
