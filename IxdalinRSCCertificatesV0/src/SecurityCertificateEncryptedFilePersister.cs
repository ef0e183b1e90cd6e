/*
 * Saves a SecurityCertificate as XML encrypted with Rijndael and reads it back. A single algorithm
 * instance is built from the constructor's key and IV and used for every encryptor and decryptor,
 * so reading a file needs a persister built with the same key and IV. Writing streams the
 * serializer's output through a CryptoStream into the file. Reading reverses that chain and parses
 * the decrypted bytes with an XmlReader. SerializeToXml is a separate helper that turns any object
 * into an unencrypted XML string.
 */
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;

namespace Ixdalin.RSC.CertificatesV0
{
    public class SecurityCertificateEncryptedFilePersister : ISecurityCertificatePersister
    {
        private readonly RijndaelManaged _algorithm;

        public SecurityCertificateEncryptedFilePersister(byte[] key, byte[] iv)
        {
            // The Key and IV setters throw when a length does not fit Rijndael. With the default
            // 128-bit block, the IV must be 16 bytes.
            var algorithm = new RijndaelManaged {Key = key, IV = iv};
            _algorithm = algorithm;
        }

        /// <summary>
        /// Encrypts a security certificate and saves it to file system.
        /// </summary>
        /// <param name="filename"> Filename of secure certificate. </param>
        /// <param name="securityCertificate"> Security certificate to encrypt and save. </param>
        public void EncryptAndSerializeSecurityCertificate(string filename, SecurityCertificate securityCertificate)
        {
            // An empty CertificateGuid is replaced with a new one before writing, so the caller's
            // object changes as well as the file.
            if (securityCertificate.CertificateGuid == System.Guid.Empty)
            {
                securityCertificate.CertificateGuid = System.Guid.NewGuid();
            }

            // FileMode.Create overwrites any existing file. The CryptoStream is disposed before
            // the file stream, which writes the final padded block before the file closes.
            using (
                var outputFileStream = File.Open(filename, FileMode.Create))
            using (var encryptionStream = new CryptoStream(outputFileStream, _algorithm.CreateEncryptor(), CryptoStreamMode.Write))
            {
                var securityCertificateSerializer = new XmlSerializer(typeof(SecurityCertificate));
                
                securityCertificateSerializer.Serialize(encryptionStream, securityCertificate);
            }
        }

        /// <summary>
        /// Independent of the file format and of the key: returns the plain XML of any serializable
        /// object.
        /// </summary>
        public string SerializeToXml<T>(T obj)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            string xml;
            using (var stringWriter = new StringWriter())
            {
                xmlSerializer.Serialize(stringWriter, obj);
                xml = stringWriter.ToString();
            }
            return xml;
        }

        /// <summary>
        /// Loads and decrypts a security certificate from file system.
        /// </summary>
        /// <param name="filename"> Filename of secure certificate. </param>
        /// <returns> Decrypted security certificate. </returns>
        public SecurityCertificate DecryptAndDeserializeSecurityCertificate(string filename)
        {
            using (var inputFileStream = File.Open(filename, FileMode.Open))
            using (var decryptionStream = new CryptoStream(inputFileStream, _algorithm.CreateDecryptor(), CryptoStreamMode.Read))
            using (var xmlReader = XmlReader.Create(decryptionStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                var securityCertificateSerializer = new XmlSerializer(typeof(SecurityCertificate));
                return (SecurityCertificate)securityCertificateSerializer.Deserialize(xmlReader);
            }
        }
    }
}
