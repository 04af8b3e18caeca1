/*
 * Builds the simulator's configuration and management objects for the Studio UI, creating new
 * instances on each call. The handler configuration manager and the service builder take the
 * ApplicationConfiguration that GetAppConfig returns, so callers create that first and pass it on.
 * The folder manager is set up from the UI's own appSettings and does not use that
 * ApplicationConfiguration.
 */
using System.Configuration;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Management;

namespace MockingBird.Studio.UI.Helpers
{
    /// <summary>
    /// Creates the simulator's configuration and management classes for the Configurator.
    /// </summary>
    static class DependencyHelper
    {
        internal static ApplicationConfiguration GetAppConfig()
        {
            return new ApplicationConfiguration(new NativeConfigurationDataProvider());
        }

        internal static IHandlerConfigurationManager GetHandlerConfigManager(ApplicationConfiguration appConfig)
        {
            // The manager's logger writes under the configuration files root of the same
            // ApplicationConfiguration the manager is given.
            return new HandlerConfigurationManager(new BasicLogger(appConfig.ConfigurationFilesRoot), appConfig);
        }

        /// <summary>
        /// Rooted at the configuration folder until a service's settings name another root.
        /// </summary>
        internal static IFolderManager GetFolderManager()
        {
            FolderManager folderManager = new FolderManager();
            // The root comes from the UI's own config file, not from the simulator's global
            // settings.
            folderManager.InitDataFilesRoot(ConfigurationManager.AppSettings["mockingbird_configuration_folder"]);
            return folderManager;
        }

        internal static IServiceBuilder GetServiceBuilder(IFolderManager folderManager, IHandlerConfigurationManager handlerConfigManager,
            ApplicationConfiguration appConfig, ServiceConfigurationSettings configSettings)
        {
            return new ServiceBuilder(folderManager, handlerConfigManager, appConfig, configSettings);
        }
    }
}
