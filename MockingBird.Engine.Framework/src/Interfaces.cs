/*
 * Contracts for the engine's request flow: distributing a request, building SOAP faults and
 * building a response document.
 */
using System;
using System.Xml;

namespace MockingBird.Engine.Framework
{
    public interface IRequestDistributor
    {
        void ProcessRequest();
    }

    public interface ISoapFaultBuilder
    {
        XmlDocument BuildSoapFault();
        XmlDocument BuildSoapFaultFromException(Exception e);
    }

    public interface IResponseBuilder
    {
        XmlDocument BuildResponse();
    }
}
