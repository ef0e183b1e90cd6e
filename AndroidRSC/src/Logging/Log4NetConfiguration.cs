/*
 * Configures log4net once per process. The first instance builds an XML config with a FATAL root
 * level, applies it, and routes the AndroidRSC logger to a logcat appender at FATAL. A static flag
 * makes later instances skip all of this, leaving their Configuration null and ReleaseHasLogging
 * false.
 */
using System.Xml;
using log4net;
using log4net.Appender;

namespace AndroidRSC.Logging
{
    public class Log4NetConfiguration
    {
        public bool ReleaseHasLogging { get; private set; }

        private XmlDocument _configurationDocument;
        /// <summary>
        /// Static, so it spans all instances. It is set only after every step succeeds, so a throw
        /// leaves the next constructor to try again.
        /// </summary>
        private static bool _configured;
        private const string ConsoleAppenderName = "ConsoleAppender";

        public Log4NetConfiguration()
        {
            if (_configured)
            {
                return;
            }            

            // The following defaults might be changed below...
            ReleaseHasLogging = false;

            _configurationDocument = new XmlDocument();
            Configuration = _configurationDocument.CreateElement("log4net");
            _configurationDocument.AppendChild(Configuration);
            
            Configuration.AppendChild(GetRootLogger());

            // Applying this XML sets the root level to FATAL, so any logger without its own level
            // passes only fatal events.
            log4net.Config.XmlConfigurator.Configure(Configuration);
            Log4NetHelpers.CreateConsoleAppender(ConsoleAppenderName);
            Setup(Log4NetHelpers.CreateAndroidAppender("RSC"));

            _configured = true;
        }

        /// <summary>
        /// Each call adds the appender to the AndroidRSC logger and, through AddAppender, turns off
        /// additivity, so those events do not also reach root appenders.
        /// </summary>
        public void Setup(IAppender appender)
        {
            MakeLogger("AndroidRSC", "FATAL", appender);
        }

        public string ConfigurationDocument
        {
            get { return Configuration.Value; }
        }

        public XmlElement Configuration { get; private set; }

        private void MakeLogger(string name, string level, IAppender appender)
        {
            // Only a level other than FATAL counts as release logging; Setup always passes FATAL,
            // so ReleaseHasLogging stays false.
            if (level != "FATAL")
            {
                ReleaseHasLogging = true;
            }

            Log4NetHelpers.SetLevel(name, level);
            Log4NetHelpers.AddAppender(name, appender);
        }

        /// <summary>
        /// Builds &lt;root&gt;&lt;level value="FATAL"/&gt;&lt;/root&gt;, the default threshold for
        /// every logger that sets no level of its own.
        /// </summary>
        private XmlElement GetRootLogger()
        {
            var rootLogger = _configurationDocument.CreateElement("root");

            var level = _configurationDocument.CreateElement("level");
            level.SetAttribute("value", "FATAL");

            rootLogger.AppendChild(level);

            return rootLogger;
        }
    }
}
