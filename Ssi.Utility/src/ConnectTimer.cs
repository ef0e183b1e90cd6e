using System;
using System.Diagnostics;
using log4net;

namespace Ssi.Utility
{
    public static class ConnectTimer
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ConnectTimer));
        private static readonly Stopwatch Stopwatch = new Stopwatch();
        private static long _lastMilliseconds;

        public static void LogConnectTiming(string step, bool restart)
        {
            if (restart || !Stopwatch.IsRunning)
            {
                Stopwatch.Restart();
                _lastMilliseconds = 0;
            }
            var total = Stopwatch.ElapsedMilliseconds;
            Logger.InfoFormat("ConnectTiming {0}: +{1} ms (total {2} ms)", step, total - _lastMilliseconds, total);
            _lastMilliseconds = total;
        }
    }
}
