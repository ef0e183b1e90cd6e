using System;

namespace ServiceModel.Exceptions
{
    public class ConnectionTimeoutException : Exception
    {
        public ConnectionTimeoutException(string message) : base(message)
        {
        }
    }
}
