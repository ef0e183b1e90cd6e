using System.Collections.Generic;
using Ixdalin.Core.Enumerations;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// Checks on connection records before a connection is tried.
    /// </summary>
    public static class Validation
    {
        // The panel types the panel service factory has a transport and a protocol for.
        private static readonly HashSet<ProductIds> SupportedPanelTypes = new HashSet<ProductIds>
        {
            ProductIds.DemoPanel,
            ProductIds.D9412GV3Rps, ProductIds.Gv3U9480Rps, ProductIds.Solution2000,
            ProductIds.D9412GV4, ProductIds.Gv4U9480,
            ProductIds.D9412GV4Mode2, ProductIds.Gv4U9480Mode2, ProductIds.Solution3000, ProductIds.B10099600,
            ProductIds.B10109600, ProductIds.D9412GV43100, ProductIds.Gv5_3000, ProductIds.B9512G
        };

        public static bool IsSupportedPanelType(ProductIds panelType)
        {
            return SupportedPanelTypes.Contains(panelType);
        }
    }
}
