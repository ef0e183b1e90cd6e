using System;

namespace Mode2Protocol.PanelService.Exceptions
{
    /// <summary>
    /// A panel reply that is malformed or is not the data reply the command expects.
    /// </summary>
    public class InvalidDataException : Exception
    {
        public InvalidDataException(string message) : base(message)
        {
        }
    }
}
