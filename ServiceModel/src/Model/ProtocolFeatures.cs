namespace ServiceModel.Model
{
    public class ProtocolFeatures
    {
        public PanelFeatures PanelFeatures { get; set; }
        public PanelTypeFeatures PanelTypeFeatures { get; set; }
    }
}
