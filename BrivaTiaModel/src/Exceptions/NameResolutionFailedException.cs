/*
 * Exception for name resolution failures, with an optional message and inner exception. Unlike
 * InvalidCertificateException, it has no Serializable attribute or serialization constructor.
 */
using System;

namespace BrivaTia.Model.Exceptions
{
    public class NameResolutionFailedException : Exception
    {
        public NameResolutionFailedException()
        {
        }

        public NameResolutionFailedException(string message)
            : base(message)
        {
        }

        public NameResolutionFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
