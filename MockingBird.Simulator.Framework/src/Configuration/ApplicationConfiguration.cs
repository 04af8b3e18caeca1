using System.Collections.Generic;

namespace MockingBird.Simulator.Framework.Configuration
{
    /// <summary>
    /// The simulator's settings: the Global settings of mockingbird.config, the handler map and
    /// the endpoint folders, all read through the data provider.
    /// </summary>
    public class ApplicationConfiguration
    {
        private readonly IConfigurationDataProvider dataProvider;
        private readonly Dictionary<string, string> globalSettings;

        public ApplicationConfiguration(IConfigurationDataProvider configurationDataProvider)
        {
            dataProvider = configurationDataProvider;
            globalSettings = dataProvider.GetGlobalSettings();
        }

        public string ConfigurationFilesRoot => dataProvider.ConfigurationFilesRoot;

        public string EndpointsRoot => globalSettings["EndpointsRoot"];

        public string ConfigSchemaFilesLocation => globalSettings["ConfigSchemaFilesLocation"];

        /// <summary>
        /// Milliseconds an Error/Timeout response waits; 0 when the setting is missing or not a number.
        /// </summary>
        public int TimeoutForce
        {
            get
            {
                globalSettings.TryGetValue("TimeoutForce", out string value);
                int.TryParse(value, out int milliseconds);
                return milliseconds;
            }
        }

        public void AddHandlerMapEntry(HandlerMapEntry mapEntry)
        {
            dataProvider.AddHandlerMapEntry(mapEntry);
        }

        public string GetConfigFile(string endpointName)
        {
            return dataProvider.GetConfigFile(endpointName);
        }

        public string GetResponseRoot(string endpointName)
        {
            return dataProvider.GetResponseRoot(endpointName);
        }

        /// <summary>
        /// The name the handler map gives the endpoint's handler; null when it is not mapped.
        /// </summary>
        public string GetHandlerName(string endpointName)
        {
            HandlerMapEntry entry = dataProvider.GetHandlerMapInfo().Find(e => e.Endpoint == endpointName);
            return entry?.HandlerName;
        }

        /// <summary>
        /// The assembly-qualified type name registered for the handler; null when none is.
        /// </summary>
        public string GetHandlerTypeName(string handlerName)
        {
            dataProvider.GetHandlerRegistrationInfo().TryGetValue(handlerName, out string typeName);
            return typeName;
        }
    }
}
