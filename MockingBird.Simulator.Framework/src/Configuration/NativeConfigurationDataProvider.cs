/*
 * Supplies configuration data from files in a folder named by an app setting. Global settings come
 * from a "Global" section of mockingbird.config, and handler registrations and the handler map
 * come from handlerMap.config through HandlerMapManager. Per-endpoint file and folder paths come
 * from a FolderManager rooted at the same folder, unless a caller supplies another base path.
 */
using MockingBird.Common.Infrastructure.Configuration;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;

namespace MockingBird.Simulator.Framework.Configuration
{
    public class NativeConfigurationDataProvider : IConfigurationDataProvider
    {
        /// <summary>
        /// appSettings key whose value is the folder holding mockingbird.config, handlerMap.config
        /// and the endpoint data files.
        /// </summary>
        private const string NativeAppSettingsKeyName = "mockingbird_configuration_folder";
        private const string MockingBirdConfigFileName = "mockingbird.config";
        private const string HandlerInfoFileName = "handlerMap.config";
        private const string RootConfigSectionName = "Global";
        private const string SettingElementName = "Setting";
        private const string KeyAttributeName = "name";
        private const string ValueAttributeName = "value";
        private readonly string configFilesRoot;
        private readonly string handlerInfoFile;
        private Dictionary<string, string> settingsDictionary;
        private readonly HandlerMapManager handlerMapManager;
        private readonly FolderManager folderManager;

        public string ConfigurationFilesRoot => configFilesRoot;
        public NativeConfigurationDataProvider()
        {
            // If the setting is absent this is null, and the Path.Combine on the next lines throws
            // ArgumentNullException, so construction fails.
            configFilesRoot = ConfigurationManager.AppSettings[NativeAppSettingsKeyName];
            settingsDictionary = new Dictionary<string, string>();
            handlerInfoFile = Path.Combine(configFilesRoot, HandlerInfoFileName);
            handlerMapManager = new HandlerMapManager(handlerInfoFile);
            folderManager = new FolderManager();
            folderManager.InitDataFilesRoot(configFilesRoot);
        }

        /// <summary>
        /// Re-reads and re-parses the file on every call and replaces the cached dictionary with
        /// the result.
        /// </summary>
        public Dictionary<string, string> GetGlobalSettings()
        {
            string pathToMainConfig = Path.Combine(configFilesRoot, MockingBirdConfigFileName);
            // Produces the "Global" section as an XML string. Each "Setting" element's name and
            // value attributes become one dictionary entry.
            string globalSettingsStr = ConfigurationUtils.GetConfigSectionXml(pathToMainConfig, RootConfigSectionName);
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(globalSettingsStr);
            settingsDictionary = ConfigurationUtils.LoadDictionaryFromNameValueSettings(xDoc, SettingElementName, KeyAttributeName, ValueAttributeName);
            return settingsDictionary;
        }

        public HandlerRegistrationInfo GetHandlerRegistrationInfo()
        {
            return handlerMapManager.HandlerRegistrations;
        }
        public HandlerMapInfo GetHandlerMapInfo()
        {
            return handlerMapManager.HandlerMap;
        }

        /// <summary>
        /// The map is saved right after each added entry, so handlerMap.config on disk follows
        /// every change.
        /// </summary>
        public void AddHandlerMapEntry(HandlerMapEntry mapEntry)
        {
            handlerMapManager.AddHandlerMapEntry(mapEntry);
            handlerMapManager.SaveConfiguration();
        }

        public List<string> GetRegisteredEndpoints()
        {
            return handlerMapManager.GetRegisteredEndpoints();
        }

        public string GetConfigFile(string endpointName)
        {
            return folderManager.GetConfigFile(endpointName);
        }

        public string GetConfigFile(string endpointName, string basePath)
        {
            // Re-roots the shared FolderManager. Later calls to the other path methods also
            // resolve under basePath until it is re-rooted again.
            folderManager.InitDataFilesRoot(basePath);
            return folderManager.GetConfigFile(endpointName);
        }

        public string GetRequestRoot(string endpointName)
        {
            return folderManager.GetRequestRoot(endpointName);
        }

        public string GetResponseRoot(string endpointName)
        {
            return folderManager.GetResponseRoot(endpointName);
        }
    }
}
