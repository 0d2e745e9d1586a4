using System.IO;
using System.Xml;
using NLog;
using NLog.Config;

namespace Vellalor.Activity.Logging
{
    /// <summary>
    /// Gives the jobs and sequences their NLog loggers, and takes a job's own logging configuration.
    /// </summary>
    public static class LoggerFactory
    {
        public static ILogger Create(string loggerName)
        {
            return LogManager.GetLogger(loggerName);
        }

        /// <summary>
        /// Applies an NLog XML configuration (the job's LoggingConfiguration text) to every logger.
        /// </summary>
        public static void UpdateLoggerFromString(string config)
        {
            using (var reader = XmlReader.Create(new StringReader(config)))
            {
                LogManager.Configuration = new XmlLoggingConfiguration(reader, null);
                LogManager.ReconfigExistingLoggers();
            }
        }
    }
}
