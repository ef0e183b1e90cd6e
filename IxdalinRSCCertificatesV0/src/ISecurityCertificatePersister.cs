/*
 * Contract for saving a SecurityCertificate to a named file and loading it back.
 */
namespace Ixdalin.RSC.CertificatesV0
{
    public interface ISecurityCertificatePersister
    {
        void EncryptAndSerializeSecurityCertificate(string filename, SecurityCertificate securityCertificate);
        SecurityCertificate DecryptAndDeserializeSecurityCertificate(string filename);
    }
}
