/*
 * Address and port for a Wyless connection. ToString shows them only when the inherited Allowed
 * flag is set, and otherwise shows "Not Allowed".
 */
namespace BrivaTia.Model.CertificateRepository
{
    public class WylessInfo : ConnectionTypeInfoBase
    {
        public string PanelIpAddress { get; set; }

        public int PanelPort { get; set; }

        public override string ToString()
        {
            if (!this.Allowed)
            {
                return "Not Allowed";
            }

            return string.Format("PanelIpAddress: {0}, PanelPort: {1}", this.PanelIpAddress, this.PanelPort);
        }
    }
}
