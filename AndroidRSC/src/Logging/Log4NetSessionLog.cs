/*
 * Implements ISessionLog by writing sent and received byte messages to a file through log4net. The
 * constructor first deletes any old file. It then attaches a fresh FileAppender to the SessionLog
 * logger and sets that logger to DEBUG. LogSend and LogReply each write a description line and a
 * printable byte dump, and each line only when its flag is on.
 */
using log4net.Appender;
using log4net.Layout;
using log4net.Repository;
using ServiceModel.Interfaces;
using Ssi.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace AndroidRSC.Logging
{
    public class Log4NetSessionLog : ISessionLog
    {
        private const string LoggerName = "SessionLog";
        /// <summary>
        /// The repository that supplies Logger: the default one if it can be obtained, otherwise
        /// one created under this assembly's full name.
        /// </summary>
        private readonly ILoggerRepository _domain;
        private readonly FileAppender _appender;
        private readonly string _logFilePath;

        public log4net.Core.ILogger Logger { get; private set; }

        public Log4NetSessionLog(string logFilePath)
        {
            _logFilePath = logFilePath;
            // This runs before the appender exists, so the old file is gone before the new
            // appender opens it; it needs _logFilePath to be set just above.
            Clear();

            _domain = null;

            try
            {
                _domain = log4net.LogManager.GetRepository();
                Console.WriteLine("Found repository: {0}", _domain);
            }
            catch (Exception)
            {
                Console.WriteLine("No repository created");
            }

            // This fallback is taken only if the lookup threw or returned null.
            if (_domain == null)
            {
                _domain = log4net.LogManager.CreateRepository(Assembly.GetExecutingAssembly().FullName);
            }

            // MinimalLock holds the file only while each event is written, so the file can be read
            // or deleted between writes; AppendToFile false starts an empty file.
            _appender = new FileAppender
            {
                Layout = new PatternLayout("%m%n"),
                File = logFilePath,
                AppendToFile = false,
                LockingModel = new FileAppender.MinimalLock()
            };

            _appender.ActivateOptions();

            // The appender goes on the SessionLog logger with additivity turned off, so session
            // lines do not also reach appenders up the hierarchy.
            Log4NetHelpers.AddAppender(LoggerName, _appender);
            Logger = _domain.GetLogger(LoggerName);
            // DEBUG lets the Info events below through even though the root level is FATAL.
            Log4NetHelpers.SetLevel(LoggerName, "DEBUG");
        }

        public void LogSend(IEnumerable<byte> unencodedCommand, string description)
        {
            if (ShowDescriptions)
            {
                // The event is built by hand at Info and passed straight to the ILogger; the %m%n
                // layout writes just the message and a newline.
                Logger.Log(new log4net.Core.LoggingEvent(
                    new log4net.Core.LoggingEventData
                    {
                        Level = log4net.Core.Level.Info,
                        LoggerName = LoggerName,
                        Message = description
                    }));
            }

            if (ShowDecodedMessages)
            {
                // The line reads "XMIT Clear" followed by the printable bytes; replies use "RECV
                // Clear".
                Logger.Log(new log4net.Core.LoggingEvent(
                    new log4net.Core.LoggingEventData
                    {
                        Level = log4net.Core.Level.Info,
                        LoggerName = LoggerName,
                        Message = $"XMIT Clear {unencodedCommand.PrintableByteArray()}"
                    }));
            }
        }

        public void LogReply(IEnumerable<byte> decodedReply, string description)
        {
            if (ShowDescriptions)
            {
                Logger.Log(new log4net.Core.LoggingEvent(
                    new log4net.Core.LoggingEventData
                    {
                        Level = log4net.Core.Level.Info,
                        LoggerName = LoggerName,
                        Message = description
                    }));
            }

            if (ShowDecodedMessages)
            {
                Logger.Log(new log4net.Core.LoggingEvent(
                    new log4net.Core.LoggingEventData
                    {
                        Level = log4net.Core.Level.Info,
                        LoggerName = LoggerName,
                        Message = $"RECV Clear {decodedReply.PrintableByteArray()}"
                    }));
            }
        }

        /// <summary>
        /// Makes three attempts. An UnauthorizedAccessException is kept and rethrown only if the
        /// third attempt also fails; other exceptions propagate at once, and a missing file does
        /// nothing.
        /// </summary>
        public void Clear()
        {
            Exception ex = null;
            for (var i = 0; i < 3; ++i)
            {
                try
                {
                    if (File.Exists(_logFilePath))
                    {
                        File.Delete(_logFilePath);
                    }

                    ex = null;
                }
                catch (UnauthorizedAccessException e)
                {
                    ex = e;
                }
            }

            if (ex != null)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Both flags default to false, so LogSend and LogReply write nothing until a caller sets
        /// them.
        /// </summary>
        public bool ShowDescriptions { get; set; }

        public bool ShowDecodedMessages { get; set; }
    }
}
