/*
 * Serves each simulated HTTP request under IIS. It reads the configuration folder from app
 * settings, builds an execution context for the current request and registers it in the shared
 * Unity container, then resolves a logger, a request distributor and a SOAP fault builder from
 * that container when they are still unset. The distributor turns the execution context into a
 * response message, which is written to the HTTP output as UTF-8 XML unless the call is one-way. A
 * failure during distribution is logged and returned as a SOAP fault, while a failure outside that
 * step is written back as plain exception text.
 */
using System;
using System.Text;
using System.Web;
using MockingBird.Common.Infrastructure;
using MockingBird.Common.Infrastructure.DependencyResolution;
using MockingBird.Common.Infrastructure.Http;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Simulator.Framework;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Framework.Exceptions;
using MockingBird.Simulator.Framework.Interfaces;
using System.Diagnostics;
using Unity;
using Unity.Lifetime;

namespace MockingBird.Simulator.Interceptors.Classic
{
    /// <summary>
    /// Handles incoming HTTP requests
    /// to an IIS hosting environment.
    /// Instantiates the Request Distributor
    /// and forwards the incoming HttpContext
    /// </summary>
    /// 
    public class ClassicInterceptor : IHttpHandler
    {
        /// <summary>
        /// Both are set by InitDependencies. ResolveLogger and ResolveSoapFaultBuilder read
        /// simulationConfig for the logging folder, so InitDependencies must run before either of
        /// them.
        /// </summary>
        private IConfigurationDataProvider configProvider;
        private ApplicationConfiguration simulationConfig;

        /// <summary>
        /// Replaced on every InitDependencies call. ValidateContext rejects a null value before the
        /// distributor ever sees it.
        /// </summary>
        public IExecutionContext ExecContext { get; set; }

        /// <summary>
        /// The public setters let a caller supply components. ProcessRequestInternal and
        /// SendSoapFaultToClient resolve only those still null.
        /// </summary>
        public IRequestDistributor Distributor { get; set; }

        public ILogger Logger { get; set; }

        public ISoapFaultBuilder FaultBuilder { get; set; }

        public bool IsReusable
        {
            // Each request gets its own handler, as its fields hold that request's objects.
            get { return false; }
        }

        /// <summary>
        /// The handler serves one request: InitDependencies builds its ExecContext, and Logger,
        /// Distributor and FaultBuilder are resolved for it.
        /// </summary>
        public void ProcessRequest(HttpContext httpContext)
        {
            Trace.WriteLine("Classic Interceptor.Process Request");
            // This check sits outside the try, so a null context propagates to the host instead of
            // being written as response text.
            if (httpContext == null)
            {
                throw new ArgumentNullException("httpContext");
            }
            try
            {
                InitDependencies();
                ProcessRequestInternal(httpContext);
            }
            catch (Exception e)
            {
                // Errors from setup, from logger or distributor resolution, and from building the
                // fault land here. They are sent as the exception's text, not as a SOAP fault.
                WriteHttpResponse(e.ToString());
            }
        }

        /// <summary>
        /// The logger is resolved first so ValidateContext can log, and the distributor is resolved
        /// only after the URI has been logged.
        /// </summary>
        public void ProcessRequestInternal(HttpContext context)
        {
            if (Logger == null)
            {
                ResolveLogger();
            }

            // If this throws, the exception escapes this method and reaches the outer catch in
            // ProcessRequest.
            ValidateContext();

            string absUri = ExecContext.Uri.AbsoluteUri;

            Logger.LogRequestReceived(absUri);

            if (Distributor == null)
            {
                ResolveDistributor();
            }

            // Only distribution and response writing are guarded here. Either kind of exception is
            // logged as fatal and turned into a SOAP fault written to the response.
            try
            {
                ExecContext.ResponseMessage = Distributor.ProcessRequest(ExecContext);
                
                ConstructHttpResponse(context);
            }
            catch (ApplicationOperationException e)
            {
                LogException(e);
                SendSoapFaultToClient(e);
            }
            catch (Exception e)
            {
                LogException(e);
                SendSoapFaultToClient(e);
            }
        }

        private void ResolveDistributor()
        {
            // The dispenser comes from the "PerRequest" configuration. The distributor itself is
            // built directly from this request's context and logger rather than resolved.
            DependencyResolver.ConfigureDefaultContainer("PerRequest");

            IHandlerDispenser dispenser =
                DependencyResolver.DefaultContainer.Resolve<IHandlerDispenser>();

            Distributor = new RequestDistributor(ExecContext, Logger, dispenser);
        }

        private void ValidateContext()
        {
            if (ExecContext == null)
            {
                const string error = "ExecutionContext Is Null";

                var exception = new InvalidOperationException(error);

                Logger.LogError(error, exception);

                throw exception;
            }
        }

        private void InitDependencies()
        {
            Trace.WriteLine("Initializing dependencies");

            // This is set before the container is configured; the trace below reports it as the
            // Unity config file path.
            DependencyResolver.ConfigurationFolder =
                System.Configuration.ConfigurationManager.AppSettings["mockingbird_configuration_folder"];

            Trace.WriteLine("Unity config file path : " + DependencyResolver.ConfigurationFolder);

            Trace.WriteLine("Configuring default container");

            DependencyResolver.ConfigureDefaultContainer();

            configProvider = DependencyResolver.DefaultContainer.Resolve<IConfigurationDataProvider>();
            
            // ConfigurationFilesRoot from this object later becomes the folder for the logging
            // configuration.
            simulationConfig = new ApplicationConfiguration(configProvider);
            
            // Built from HttpContext.Current, not from the context argument given to
            // ProcessRequest.
            ExecContext = new ExecutionContext(simulationConfig, HttpContext.Current);

            // Registered so components resolved later for this request receive the same execution
            // context; Unity 5 has no per-thread lifetime for instances, so each request replaces it.
            DependencyResolver.DefaultContainer.RegisterInstance(ExecContext, new ExternallyControlledLifetimeManager());
        }
        
        /// <summary>
        /// Registers a logging configuration provider pointing at the simulation's configuration
        /// root before ILogger is resolved.
        /// </summary>
        private void ResolveLogger()
        {
            DependencyResolver.ConfigureDefaultContainer();

            var config = new LoggingConfigurationProvider();

            config.LoggingConfigurationFolder = simulationConfig.ConfigurationFilesRoot;

            DependencyResolver.DefaultContainer.RegisterInstance<ILoggingConfigurationProvider>(config);
            
            Logger = DependencyResolver.DefaultContainer.Resolve<ILogger>();
        }

        private void ResolveSoapFaultBuilder()
        {
            // The same logging registration is repeated under the "PerRequest" configuration, so
            // that container has it before ISoapFaultBuilder is resolved.
            DependencyResolver.ConfigureDefaultContainer("PerRequest");

            var config = new LoggingConfigurationProvider();

            config.LoggingConfigurationFolder = simulationConfig.ConfigurationFilesRoot;

            DependencyResolver.DefaultContainer.RegisterInstance<ILoggingConfigurationProvider>(config);
            
            FaultBuilder = 
                DependencyResolver.DefaultContainer.Resolve<ISoapFaultBuilder>();
        }

        private void ConstructHttpResponse(HttpContext context)
        {
            // One-way calls get no body: nothing is written, not even the content type.
            if (ExecContext.IsOneWay)
            {
                return;
            }

            //Write response
            HttpContext httpContext = HttpContext.Current;

            httpContext.Response.ContentType = "text/xml";
            // Writes straight to the response output stream. Closing the writer flushes the XML
            // and closes that stream.
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(httpContext.Response.OutputStream,
                                                                           Encoding.UTF8);

            ExecContext.ResponseMessage.WriteTo(writer);
            writer.Close();
        }

        private void LogException(Exception e)
        {
            Logger.LogFatal("Classic Interceptor: An exception occurred in your application", e);            
        }

        private void SendSoapFaultToClient(Exception e)
        {
            
            // Resolved on the first fault this handler sends and reused afterwards.
            if (FaultBuilder == null)
            {
                ResolveSoapFaultBuilder();
            }

            var resultXDoc = FaultBuilder.BuildSoapFault(e);

            // The fault replaces the response message, so the call below writes the fault instead
            // of the distributor's result. For a one-way call nothing is sent.
            ExecContext.WriteResponse(resultXDoc);

            ConstructHttpResponse(HttpContext.Current);
        }

        private void WriteHttpResponse(string data)
        {
            // Used only on the outer failure path in ProcessRequest, where it sends the exception
            // text.
            HttpResponseWriter.WriteResponse(data);
        }
    }
}
