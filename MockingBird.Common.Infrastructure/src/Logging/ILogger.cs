/*
 * The logging contract shared by the engine and the simulator, and the provider a logger reads its
 * folder from. The settable implementation lets a host fill in the folder before registering it.
 */
using System;

namespace MockingBird.Common.Infrastructure.Logging
{
    public interface ILogger
    {
        void Log(string message);
        void LogInfo(string message);
        void LogError(string message, Exception exception);
        void LogFatal(string message, Exception exception);
        void LogRequestReceived(string uri);
    }

    public interface ILoggingConfigurationProvider
    {
        string LoggingConfigurationFolder { get; }
    }

    public class LoggingConfigurationProvider : ILoggingConfigurationProvider
    {
        public string LoggingConfigurationFolder { get; set; }
    }
}
