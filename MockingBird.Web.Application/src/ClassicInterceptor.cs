using System;
using System.Text;
using MockingBird.Engine.Framework;
using MockingBird.Engine.Framework.Core;
using System.Web;
using System.Xml;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Engine.Framework.Exceptions;

namespace MockingBird.Web.Application
{
    /// <summary>
    /// This is the first point of entry for the request
    /// </summary>
    public class ClassicInterceptor : IHttpHandler
    {
        private OperationContext context;
        private IRequestDistributor distributor;
        private MockingBird.Common.Infrastructure.Logging.ILogger logger;
        private ISoapFaultBuilder faultBuilder;

        //for unit tests
        public Engine.Framework.Core.OperationContext Context
        {
            get
            {
                return context;
            }
            set
            {
                context = value;
            }
        }
        public Engine.Framework.IRequestDistributor Distributor
        {
            get
            {
                return distributor;
            }
            set
            {
                distributor = value;
            }
        }
        public Common.Infrastructure.Logging.ILogger Logger
        {
            get
            {
                return logger;
            }
            set
            {
                logger = value;
            }
        }

        public bool IsReusable
        {
            get
            {
                // Each request gets its own handler, as its fields hold that request's objects.
                return false;
            }
        }

        /// <summary>
        /// Each call builds the context, logger and distributor from the incoming HttpContext.
        /// </summary>
        public void ProcessRequest(System.Web.HttpContext context)
        {
            if (context == null)
            {
                String message = "HttpContext Is Null";
                ArgumentNullException e = new ArgumentNullException("HttpContext", message);
                logger.LogError(message, e);
                throw e;
            }

            //set up the context
            Context = new OperationContext(context);
            //set up the logger
            Logger = new BasicLogger(Context.PhysicalApplicationPath);
            //set up the distributor
            distributor = new RequestDistributor(Context, Logger);
            //then execute the logic, which uses all set object factories
            this.ProcessRequest();
        }

        /// <summary>
        /// Uses the Context, Logger and Distributor already set on this instance, so tests can
        /// supply their own before calling.
        /// </summary>
        public void ProcessRequest()
        {
            if (this.Context == null)
            {
                String message = "OperationContext Is Null";
                InvalidOperationException e = new InvalidOperationException(message);
                logger.LogError(message, e);
                throw e;
            }
            //get the request
            String requestUrl = Context.Uri.AbsoluteUri;
            //log the request
            Logger.LogRequestReceived(requestUrl);

            //set up the distributor
            if (distributor == null)
            {
                distributor = new RequestDistributor(context, logger);
            }

            try
            {
                distributor.ProcessRequest();
            }
            //catch the ApplicationConfigurationExceptions distinctly to give the client feedback on the exception
            catch (ApplicationConfigurationException e)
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

        void LogException(Exception e)
        {
            Logger.LogFatal("Classic Interceptor: An exception occurred in your application", e);
        }

        void SendSoapFaultToClient(Exception e)
        {
            this.faultBuilder = new SoapFaultBuilder();
            XmlDocument fault = faultBuilder.BuildSoapFaultFromException(e);

            // Writes to HttpContext.Current, not the context held by OperationContext, so this
            // needs a live ASP.NET request.
            HttpContext httpContext = HttpContext.Current;
            httpContext.Response.ContentType = "text/xml";
            // Encoding.ASCII means characters outside ASCII in the fault text do not reach the
            // client intact.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(httpContext.Response.OutputStream, Encoding.ASCII);
            fault.WriteTo(xmlTextWriter);
            xmlTextWriter.Close();
        }
    }
}
