/*
 * Cloud connection details for a panel. ToString returns "Not Allowed" when the inherited Allowed
 * flag is false, and otherwise prints the cloud id and token.
 */
using System;

namespace BrivaTia.Model.CertificateRepository
{
    public class CloudInfo : ConnectionTypeInfoBase
    {
        public string PanelCloudId { get; set; }
        public string PanelCloudToken { get; set; }
        public string OverrideUri { get; set; }

        public override string ToString()
        {
            if (!Allowed)
            {
                return "Not Allowed";
            }
            return String.Format("PanelCloudId: {0}, Token: {1}", PanelCloudId, PanelCloudToken);
        }
    }
}
