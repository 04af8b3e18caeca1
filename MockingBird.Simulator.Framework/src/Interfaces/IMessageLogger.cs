/*
 * Contract for logging a message with its request context; the request and response variants add
 * no members, so they differ only by type.
 */
using System.Xml;

namespace MockingBird.Simulator.Framework.Interfaces
{
    public interface IMessageLogger
    {
        void LogMessage(IExecutionContext executionContext, XmlDocument messageToLog);
    }

    public interface IRequestMessageLogger : IMessageLogger
    {
    }

    public interface IResponseMessageLogger : IMessageLogger
    {
    }
}
