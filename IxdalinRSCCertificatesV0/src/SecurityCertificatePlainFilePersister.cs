using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Ixdalin.RSC.CertificatesV0
{
    /// <summary>
    /// Same XML format as the encrypted persister, written without encryption.
    /// </summary>
    public class SecurityCertificatePlainFilePersister : ISecurityCertificatePersister
    {
        /// <summary>
        /// Saves a security certificate to file system without encryption.
        /// </summary>
        /// <param name="filename"> Filename of secure certificate. </param>
        /// <param name="securityCertificate"> Security certificate to save. </param>
        public void EncryptAndSerializeSecurityCertificate(string filename, SecurityCertificate securityCertificate)
        {
            // A certificate without an id gets a new GUID before saving; this changes the caller's
            // object.
            if (securityCertificate.CertificateGuid == System.Guid.Empty)
            {
                securityCertificate.CertificateGuid = System.Guid.NewGuid();
            }

            using (
                var outputFileStream = File.Open(filename, FileMode.Create))
            {
                var securityCertificateSerializer = new XmlSerializer(typeof(SecurityCertificate));

                securityCertificateSerializer.Serialize(outputFileStream, securityCertificate);
            }
        }

        /// <summary>
        /// Loads an unencrypted security certificate from file system.
        /// </summary>
        /// <param name="filename"> Filename of secure certificate. </param>
        /// <returns> Loaded security certificate. </returns>
        public SecurityCertificate DecryptAndDeserializeSecurityCertificate(string filename)
        {

            // DTD processing is off here too. The 'as' cast returns null instead of throwing when
            // the type does not match.
            using (var inputFileStream = File.Open(filename, FileMode.Open))
            using (var xmlReader = XmlReader.Create(inputFileStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                var securityCertificateSerializer = new XmlSerializer(typeof(SecurityCertificate));
                return securityCertificateSerializer.Deserialize(xmlReader) as SecurityCertificate;
            }
        }
    }
}
