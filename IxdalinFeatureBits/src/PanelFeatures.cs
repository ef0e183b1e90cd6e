/*
 * Pairs a panel's per-command support list with its supported message kinds and packet size.
 */
using System.Collections.Generic;
namespace Ixdalin.FeatureBits
{
    public class PanelFeatures
    {
        public List<CommandSupport> Commands { get; set; }
        public SupportedMessageInfo SupportedMessageInfo { get; set; }
    }
}
