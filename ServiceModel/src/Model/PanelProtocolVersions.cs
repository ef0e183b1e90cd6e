using Ixdalin.Core.Enumerations;

namespace ServiceModel.Model
{
    public class PanelProtocolVersions
    {
        public ProductIds ProductId { get; set; }
        public IxdalinVersion RPS { get; set; }
        public IxdalinVersion Automation { get; set; }
        public IxdalinVersion Execute { get; set; }
    }
}
