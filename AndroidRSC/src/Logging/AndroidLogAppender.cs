/*
 * A log4net appender that writes each event to Android's logcat under a tag set at construction.
 * It renders the event through its Layout and maps log4net level names to logcat priorities.
 */
using Android.Util;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;

namespace AndroidRSC.Logging
{
    public class AndroidLogAppender : AppenderSkeleton
    {
        public string Tag { get; set; }
        public AndroidLogAppender(string tag)
        {
            Tag = tag;
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            var level = loggingEvent.Level.Name;
            // The match is on the level's name. FATAL is written at Error priority. Any other
            // name, such as TRACE or a custom level, matches no case and is not written.
            switch (level)
            {
                case "DEBUG":
                    Log.Debug(Tag, RenderLoggingEvent(loggingEvent));
                    break;
                case "INFO":
                    Log.Info(Tag, RenderLoggingEvent(loggingEvent));
                    break;
                case "WARN":
                    Log.Warn(Tag, RenderLoggingEvent(loggingEvent));
                    break;
                case "ERROR":
                    Log.Error(Tag, RenderLoggingEvent(loggingEvent));
                    break;
                case "FATAL":
                    Log.Error(Tag, RenderLoggingEvent(loggingEvent));
                    break;
            }
        }
    }
}
