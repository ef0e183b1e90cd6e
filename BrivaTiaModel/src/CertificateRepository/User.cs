/*
 * One panel user. ConvertCertificate wraps a certificate's single user in this type.
 */
namespace BrivaTia.Model.CertificateRepository
{
    public class User
    {
        public int UserIndex { get; set; }

        public string UserName { get; set; }
    }
}
