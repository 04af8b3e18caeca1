/*
 * Builds a simulated service by handing its current settings to collaborators. The folder manager
 * creates folders and stores request and response documents, the handler configuration manager
 * writes the endpoint configuration, and the application configuration receives a handler map
 * entry. The settings given to the constructor stay in use until UpdateConfigSettings replaces
 * them, so each later call reads whichever settings were set last.
 */
using MockingBird.Simulator.Framework.Configuration;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace MockingBird.Simulator.Management
{
    public class ServiceBuilder : IServiceBuilder
    {
        IFolderManager folderManager;
        IHandlerConfigurationManager handlerConfigManager;
        ServiceConfigurationSettings configSettings;
        ApplicationConfiguration appConfig;

        public ServiceBuilder(IFolderManager targetFolderManager,
            IHandlerConfigurationManager targetHandlerConfigManager,
            ApplicationConfiguration targetAppConfig,
            ServiceConfigurationSettings targetConfigSettings)
        {
            folderManager = targetFolderManager;
            handlerConfigManager = targetHandlerConfigManager;
            appConfig = targetAppConfig;
            this.configSettings = targetConfigSettings;
        }

        /// <summary>
        /// Only swaps the stored settings, which CreateServiceArtifacts,
        /// CreateEndpointConfiguration and CreateHandlerMapping read. Nothing is rebuilt here, so
        /// anything already created keeps the old values.
        /// </summary>
        public void UpdateConfigSettings(ServiceConfigurationSettings newConfigSettings )
        {
            configSettings = newConfigSettings;
        }

        public void CreateServiceArtifacts()
        {
            folderManager.CreateServiceFolders(configSettings);
        }
        
        public void CreateEndpointConfiguration(HandlerConfiguration configData)
        {
            // The path joins the folder manager's config root with the file name from the current
            // settings.
            string configPath = Path.Combine(folderManager.GetConfigRoot(), configSettings.ConfigFileName);
            handlerConfigManager.PersistConfiguration(configPath, configData);
        }

        public void CreateHandlerMapping()
        {
            HandlerMapEntry newHandlerMap = new HandlerMapEntry();

            // Standard HandlerMapEntry
            newHandlerMap.Endpoint = configSettings.EndpointName;
            // Every mapping made here uses this fixed handler name, whatever the endpoint.
            newHandlerMap.HandlerName = @"BasicSoapMessageHandler";
            appConfig.AddHandlerMapEntry(newHandlerMap);
        }

        public void SaveRequestMessages(List<XmlDocument> instances)
        {
            folderManager.SaveRequestMessages(instances);
        }

        public void SaveResponseMessages(List<XmlDocument> instances)
        {
            folderManager.SaveResponseMessages(instances);
        }
    }
}
