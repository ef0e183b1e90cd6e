namespace Ixdalin.RSC.Certificates
{
    /// <summary>
    /// Where and by whom a V0/V1 certificate was made.
    /// </summary>
    public class CertMakerInfo
    {
        public SourceIdentity ApplicationIdentity { get; set; }
        public SourceIdentity DeploymentIdentity { get; set; }
        public string CreatedAt { get; set; }
        public string InstallUri { get; set; }
        public string MachineCreatedOn { get; set; }
        public string WindowsLogin { get; set; }
    }

    /// <summary>
    /// Version of the program or deployment that made a certificate.
    /// </summary>
    public class SourceIdentity
    {
        public string Version { get; set; }
    }
}
