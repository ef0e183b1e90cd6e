namespace ServiceModel.Model
{
    public class PanelProductIDandVerInfoC
    {
        public byte[] product_id { get; set; }
        public string version_str { get; set; }
        public string hw_ver_str { get; set; }
    }
}
