/*
 * Contracts of request processing: a distributor turns a context into a response document, a
 * dispenser picks a handler for the context, the handler acts on it, and a fault builder makes a
 * SOAP fault from an exception or text.
 */
using System;
using System.Xml;

namespace MockingBird.Simulator.Framework.Interfaces
{
    public interface IRequestDistributor
    {
        XmlDocument ProcessRequest(IExecutionContext executionContext);
    }

    public interface IHandlerDispenser
    {
        IMessageHandler GetHandler(IExecutionContext executionContext);
    }

    public interface IMessageHandler
    {
        void HandleMessage(IExecutionContext executionContext);
    }

    public interface ISoapFaultBuilder
    {
        XmlDocument BuildSoapFault(Exception exception);
        XmlDocument BuildSoapFault(string faultString);
    }
}
