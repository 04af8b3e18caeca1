/*
 * Declares the steps for building a simulated service: replacing its settings, creating its
 * folders, writing endpoint configuration, adding a handler mapping, and saving request and
 * response XML documents.
 */
using MockingBird.Simulator.Framework.Configuration;
using System.Collections.Generic;
using System.Xml;

namespace MockingBird.Simulator.Management
{
    public interface IServiceBuilder
    {
        void UpdateConfigSettings(ServiceConfigurationSettings newConfigSettings);
        void CreateServiceArtifacts();
        void CreateEndpointConfiguration(HandlerConfiguration configData);
        void CreateHandlerMapping();
        void SaveRequestMessages(List<XmlDocument> instances);
        void SaveResponseMessages(List<XmlDocument> instances);
    }
}
