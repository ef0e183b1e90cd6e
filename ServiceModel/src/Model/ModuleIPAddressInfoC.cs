namespace ServiceModel.Model
{
    public class ModuleIPAddressInfoC
    {
        public byte[] ipv4 { get; set; }
        public byte[] ipv6 { get; set; }
    }
}
