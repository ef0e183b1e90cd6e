/*
 * Gathers a panel's feature values, its command support list, and its Mode 2 protocol and PIE
 * flags.
 */
using System.Collections.Generic;
namespace Ixdalin.FeatureBits
{
    public class PanelMetadata
    {
        public PanelFeaturesDto Features { get; set; }
        public List<CommandSupport> Commands { get; set; }
        /// <summary>
        /// A flags value, so several protocols combine with bitwise OR, and None (zero) means none
        /// are supported.
        /// </summary>
        public Mode2Protocols Mode2Protocols { get; set; }
        public Pies Pies { get; set; }
    }
}
