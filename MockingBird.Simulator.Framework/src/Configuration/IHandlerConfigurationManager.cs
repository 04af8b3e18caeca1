/*
 * Loads one endpoint's handler configuration and answers lookups on it. BasicSoapMessageHandler
 * calls InitializeConfigurationData and Validate first, then finds the operation by name and asks
 * for its default or XPath-chosen response.
 */
using System.Collections.Generic;
using System.Xml;

namespace MockingBird.Simulator.Framework.Configuration
{
    public interface IHandlerConfigurationManager
    {
        void InitializeConfigurationData(string configFileName);
        void PersistConfiguration(string fileName, HandlerConfiguration configurationData);
        void Validate();
        string GetOperationInferenceStrategy();
        Dictionary<string, string> GetActionMap();
        Dictionary<string, string> GetRequestMap();
        bool IsOneWay(string operationName);
        OperationType Find(string operationName);
        ResponseType GetDefaultResponse(OperationType operation);
        ResponseType GetXPathResponse(OperationType operation, XmlDocument xDoc);
    }
}
