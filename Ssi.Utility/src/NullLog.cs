using System;
using log4net;
using log4net.Core;
using log4net.Repository;

namespace Ssi.Utility
{
    /// <summary>
    /// An ILog that writes nothing: every level reports disabled.
    /// </summary>
    public class NullLog : LogImpl
    {
        public NullLog() : base(new NullLogger())
        {
        }

        private class NullLogger : ILogger
        {
            public string Name { get { return "NullLog"; } }

            public ILoggerRepository Repository { get { return LogManager.GetRepository(typeof(NullLog).Assembly); } }

            public void Log(Type callerStackBoundaryDeclaringType, Level level, object message, Exception exception)
            {
            }

            public void Log(LoggingEvent logEvent)
            {
            }

            public bool IsEnabledFor(Level level)
            {
                return false;
            }
        }
    }
}
