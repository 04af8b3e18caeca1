using System;
using System.Collections.Specialized;
using System.Xml;
using MockingBird.Simulator.Framework.Configuration;

namespace MockingBird.Simulator.Framework.Interfaces
{
    public interface IExecutionContext
    {
        ApplicationConfiguration AppConfig { get; set; }
        Uri Uri { get; set; }
        NameValueCollection HttpHeaders { get; set; }
        string ContentType { get; set; }
        string RequestMessage { get; set; }
        string EndpointFullName { get; set; }
        string EndpointName { get; }
        string RequestRootElementName { get; }
        string Action { get; set; }
        bool IsOneWay { get; set; }
        XmlDocument ResponseMessage { get; set; }
        void WriteResponse(XmlDocument responseDoc);
    }
}
