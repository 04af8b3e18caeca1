/*
 * The source of simulator settings that ApplicationConfiguration reads through: global settings,
 * handler registrations and map, and each endpoint's configuration file and responses folder.
 */
using System.Collections.Generic;

namespace MockingBird.Simulator.Framework.Configuration
{
    public interface IConfigurationDataProvider
    {
        string ConfigurationFilesRoot { get; }
        Dictionary<string, string> GetGlobalSettings();
        HandlerRegistrationInfo GetHandlerRegistrationInfo();
        HandlerMapInfo GetHandlerMapInfo();
        void AddHandlerMapEntry(HandlerMapEntry mapEntry);
        string GetConfigFile(string endpointName);
        string GetResponseRoot(string endpointName);
    }
}
