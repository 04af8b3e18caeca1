/*
 * Each ILogger call picks a level name and goes through Write, which formats one timestamped line
 * and appends it to the file. The folder is given directly, or, when Unity builds the logger, read
 * from an ILoggingConfigurationProvider. That provider must therefore be registered before the
 * logger is resolved.
 */
using System;
using System.IO;
using Unity;

namespace MockingBird.Common.Infrastructure.Logging
{
    /// <summary>
    /// Appends each entry, with its time and level, to mockingbird.log in the given folder.
    /// </summary>
    public class BasicLogger : ILogger
    {
        private const string LogFileName = "mockingbird.log";
        /// <summary>
        /// Static, so every instance in the process takes the same lock, even one writing to
        /// another folder.
        /// </summary>
        private static readonly object fileLock = new object();
        private readonly string logFile;

        public BasicLogger(string logFolder)
        {
            logFile = Path.Combine(logFolder, LogFileName);
        }

        /// <summary>
        /// Tells Unity to build the logger through this constructor, so the container must be able
        /// to resolve ILoggingConfigurationProvider.
        /// </summary>
        [InjectionConstructor]
        public BasicLogger(ILoggingConfigurationProvider configurationProvider)
            : this(configurationProvider.LoggingConfigurationFolder)
        {
        }

        public void Log(string message)
        {
            Write("DEBUG", message);
        }

        public void LogInfo(string message)
        {
            Write("INFO", message);
        }

        public void LogError(string message, Exception exception)
        {
            // The exception's ToString follows on a new line, which carries its type, message and
            // stack trace; a null exception adds nothing after the new line.
            Write("ERROR", message + Environment.NewLine + exception);
        }

        public void LogFatal(string message, Exception exception)
        {
            Write("FATAL", message + Environment.NewLine + exception);
        }

        public void LogRequestReceived(string uri)
        {
            Write("INFO", "Request received : " + uri);
        }

        private void Write(string level, string message)
        {
            lock (fileLock)
            {
                // The timestamp is local time, as year-month-day and 24-hour time with
                // milliseconds, followed by the level in brackets.
                File.AppendAllText(logFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}");
            }
        }
    }
}
