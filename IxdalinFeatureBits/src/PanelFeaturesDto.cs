/*
 * Carries two panel capability values: whether UTF-8 text is used and the maximum packet size.
 */
namespace Ixdalin.FeatureBits
{
    public class PanelFeaturesDto
    {
        public bool UsesUtf8 { get; set; }
        public int MaxPacketSize { get; set; }
    }
}
