/*
 * Per-request state shared by the distributor, handlers and loggers: request data read from the
 * incoming message, plus the response a handler sets, which RequestDistributor then returns.
 */
using System;
using System.Xml;
using MockingBird.Simulator.Framework.Configuration;

namespace MockingBird.Simulator.Framework.Interfaces
{
    public interface IExecutionContext
    {
        ApplicationConfiguration AppConfig { get; }
        Uri Uri { get; }
        string RequestMessage { get; }
        string EndpointName { get; }
        string RequestRootElementName { get; }
        string Action { get; }
        bool IsOneWay { get; set; }
        XmlDocument ResponseMessage { get; set; }
        void WriteResponse(XmlDocument responseDoc);
    }
}
