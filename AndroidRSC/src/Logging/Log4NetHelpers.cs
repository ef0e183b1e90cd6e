/*
 * Static helpers over log4net's default repository: set a named logger's level, attach an appender
 * to it, find an appender by name, and create file, console and logcat appenders. By default all
 * three factories use the same pattern layout. Each factory activates the layout and then the
 * appender before returning, so the result is ready to attach.
 */
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System.Linq;

namespace AndroidRSC.Logging
{
    public static class Log4NetHelpers
    {
        public static void SetLevel(string loggerName, string levelName)
        {
            // The cast assumes the repository is a log4net Hierarchy, whose loggers are Logger
            // instances; the level name, such as "DEBUG", is looked up in its LevelMap.
            var log = (Logger)LogManager.GetLogger(loggerName).Logger;
            log.Level = log.Hierarchy.LevelMap[levelName];
        }

        public static void AddAppender(string loggerName, IAppender appender)
        {
            var log = (Logger)LogManager.GetLogger(loggerName).Logger;
            // With additivity off, events stop at this logger's own appenders instead of also
            // going to ancestors such as root.
            log.Additivity = false;
            log.AddAppender(appender);
        }

        public static IAppender FindAppender(string appenderName)
        {
            // GetAppenders gathers appenders attached to loggers in the repository, so an appender
            // created but never attached is not found; no match returns null.
            return LogManager.GetRepository()
                            .GetAppenders()
                            .FirstOrDefault(appender => appender.Name == appenderName);
        }

        /// <summary>
        /// With appendToFile false, an existing file is truncated when the appender is activated.
        /// </summary>
        public static IAppender CreateFileAppender(string name, string fileName, bool appendToFile = true)
        {
            var appender = new FileAppender
            {
                Name = name,
                File = fileName,
                AppendToFile = appendToFile
            };

            // The pattern writes the date, thread, level padded to five characters, logger name,
            // nested context and message, then a newline.
            var patternLayout = new PatternLayout
            {
                ConversionPattern = "%d [%t] %-5p %c [%x] - %m%n"
            };

            // log4net components read their options only when ActivateOptions runs, so it must
            // follow the setters, and the appender must be activated after its layout is assigned.
            patternLayout.ActivateOptions();

            appender.Layout = patternLayout;
            appender.ActivateOptions();

            return appender;
        }

        public static IAppender CreateConsoleAppender(string name)
        {
            var appender = new ConsoleAppender
            {
                Name = name
            };

            var patternLayout = new PatternLayout
            {
                ConversionPattern = "%d [%t] %-5p %c [%x] - %m%n"
            };

            patternLayout.ActivateOptions();

            appender.Layout = patternLayout;
            appender.ActivateOptions();

            return appender;
        }
        /// <summary>
        /// The tag becomes the logcat tag, and patternLayout is the conversion pattern, defaulting
        /// to the same format the other factories use.
        /// </summary>
        public static IAppender CreateAndroidAppender(string tag ,string patternLayout = "%d [%t] %-5p %c [%x] - %m%n")
        {
            var appender = new AndroidLogAppender(tag);

            var patternLayouts = new PatternLayout()
            {
                ConversionPattern = patternLayout
            };
            patternLayouts.ActivateOptions();

            appender.Layout = patternLayouts;
            appender.ActivateOptions();

            return appender;
        }
    }
}
