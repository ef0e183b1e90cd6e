namespace Ixdalin.Core.Enumerations
{
    /// <summary>
    /// How a panel is reached; Network is zero, so an unset value means a direct network route.
    /// </summary>
    public enum ConnectionMethods
    {
        /// <summary>
        /// Network/CSIM/Standard.
        /// </summary>
        Network = 0,

        /// <summary>
        /// Intrusion Compactor(Others) using GPRS module.
        /// </summary>
        Wyless = 1,

        /// <summary>
        /// Intrusion Compactor(Others) using M2M module.
        /// </summary>
        IntrusionCloud = 2,

        // Names the certificate code (IxdalinRSCCertificatesV0, IxdalinRSCSecurityCertificates,
        // BrivaTiaModel) uses for the same three routes.
        DIRECT = Network,
        Local = Network,
        WYLESS = Wyless,
        CLOUD = IntrusionCloud,
        CloudV1 = IntrusionCloud
    }
}
