/*
 * Exception for certificate failures that offers the usual constructor set. The Serializable
 * attribute and protected serialization constructor let instances pass through binary
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace BrivaTia.Model.Exceptions
{
    [Serializable]
    public class InvalidCertificateException : Exception
    {
        public InvalidCertificateException()
        {
        }

        public InvalidCertificateException(string message)
            : base(message)
        {
        }

        public InvalidCertificateException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The runtime calls this when deserializing; the base constructor restores the message and
        /// inner exception.
        /// </summary>
        protected InvalidCertificateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
