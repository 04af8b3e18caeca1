using System.Configuration;
using System.ServiceModel.Channels;
using System.Xml;
using MockingBird.Common.Infrastructure.DependencyResolution;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Framework.Interfaces;
using Unity;

namespace MockingBird.Simulator.Framework
{
    /// <summary>
    /// The WCF host's way into the simulator: runs a message through the same container,
    /// dispenser, distributor and handler as the HTTP interceptor.
    /// </summary>
    public static class FrameworkFacade
    {
        /// <summary>
        /// When a response is asked for, returns the response body as a message of the request's
        /// version and action; otherwise, or when the operation answers nothing, null.
        /// </summary>
        public static Message ProcessRequest(Message message, bool isResponseRequired)
        {
            DependencyResolver.ConfigurationFolder = ConfigurationManager.AppSettings["mockingbird_configuration_folder"];
            DependencyResolver.ConfigureDefaultContainer();
            ApplicationConfiguration appConfig = new ApplicationConfiguration(DependencyResolver.DefaultContainer.Resolve<IConfigurationDataProvider>());

            LoggingConfigurationProvider loggingConfig = new LoggingConfigurationProvider();
            loggingConfig.LoggingConfigurationFolder = appConfig.ConfigurationFilesRoot;
            DependencyResolver.DefaultContainer.RegisterInstance<ILoggingConfigurationProvider>(loggingConfig);
            ILogger logger = DependencyResolver.DefaultContainer.Resolve<ILogger>();

            DependencyResolver.ConfigureDefaultContainer("PerRequest");
            ExecutionContext context = new ExecutionContext(appConfig, message);
            IRequestDistributor distributor = new RequestDistributor(context, logger, DependencyResolver.DefaultContainer.Resolve<IHandlerDispenser>());
            XmlDocument response = distributor.ProcessRequest(context);

            if (!isResponseRequired || response == null)
            {
                return null;
            }
            XmlNode body = response.SelectSingleNode("//*[local-name()='Body']/*");
            return Message.CreateMessage(message.Version, message.Headers.Action, new XmlNodeReader(body));
        }
    }
}
