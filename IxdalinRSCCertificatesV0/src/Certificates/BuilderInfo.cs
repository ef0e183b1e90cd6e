namespace Ixdalin.RSC.Certificates
{
    /// <summary>
    /// Where and by whom a V2 certificate was built.
    /// </summary>
    public class BuilderInfo
    {
        public string BuilderVersion { get; set; }
        public string CreatedAt { get; set; }
        public string HostingSystem { get; set; }
        public string MachineCreatedOn { get; set; }
        public string WindowsLogin { get; set; }
    }
}
