using System;

namespace ServiceModel.Exceptions
{
    public class ConfigurationChangedException : Exception
    {
        public ConfigurationChangedException(string message) : base(message)
        {
        }
    }
}
