namespace Ixdalin.RSC.Certificates
{
    /// <summary>
    /// The dealer who issued a certificate; shown to the user and carried by every certificate
    /// version and by the panel session.
    /// </summary>
    public class Dealer
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Website { get; set; }
        public string ContactName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public byte[] LogoByteArray { get; set; }
    }
}
