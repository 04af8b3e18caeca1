using System;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Xsl;
using MockingBird.Common.Infrastructure.Helpers;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Framework.Exceptions;
using MockingBird.Simulator.Framework.Interfaces;

namespace MockingBird.Simulator.Framework.Handlers
{
    /// <summary>
    /// Answers a request from the endpoint's configuration: the operation's response file, the
    /// first XPath-matching candidate's file, an XSLT transform of the request, a SOAP fault, a
    /// simulated timeout, or nothing for a one-way operation.
    /// </summary>
    public class BasicSoapMessageHandler : IMessageHandler
    {
        private readonly ILogger logger;
        private readonly IHandlerConfigurationManager configManager;
        private readonly IRequestMessageLogger requestLogger;
        private readonly IResponseMessageLogger responseLogger;
        private readonly ISoapFaultBuilder faultBuilder;
        private IExecutionContext context;

        public BasicSoapMessageHandler(ILogger logger, IHandlerConfigurationManager configManager,
            IRequestMessageLogger requestLogger, IResponseMessageLogger responseLogger, ISoapFaultBuilder faultBuilder)
        {
            this.logger = logger;
            this.configManager = configManager;
            this.requestLogger = requestLogger;
            this.responseLogger = responseLogger;
            this.faultBuilder = faultBuilder;
        }

        /// <summary>
        /// The configuration must be loaded before the operation is inferred, because the
        /// inference strategy comes from it.
        /// </summary>
        public void HandleMessage(IExecutionContext executionContext)
        {
            logger.Log("BasicSoapMessageHandler:HandleMessage()");
            context = executionContext;

            XmlDocument request = new XmlDocument();
            request.XmlResolver = null;
            request.LoadXml(context.RequestMessage);
            requestLogger.LogMessage(context, request);

            configManager.InitializeConfigurationData(context.AppConfig.GetConfigFile(context.EndpointName));
            configManager.Validate();

            string operationName = new OperationNameInferenceEngine(context, configManager, logger).InferCurrentOperationName();
            OperationType operation = configManager.Find(operationName);
            if (operation == null)
            {
                throw new ApplicationOperationException("No Operation could be found in configuration corresponding to operation name : {0}", operationName);
            }
            context.IsOneWay = configManager.IsOneWay(operationName);

            XmlDocument response = BuildResponse(operation, request);
            if (response != null)
            {
                responseLogger.LogMessage(context, response);
                context.WriteResponse(response);
            }
        }

        private XmlDocument BuildResponse(OperationType operation, XmlDocument request)
        {
            switch (operation.ResponseStrategy)
            {
                case ResponseStrategyType.Default:
                    return ActOnResponse(configManager.GetDefaultResponse(operation), LoadResponseFile);
                case ResponseStrategyType.XPath:
                    // The candidates' expressions are evaluated on the request's Body only; a WCF
                    // request holds only the body's contents, so it is evaluated whole.
                    XmlDocument body = new XmlDocument();
                    body.LoadXml((request.SelectSingleNode("//*[local-name()='Body']") ?? request.DocumentElement).OuterXml);
                    ResponseType candidate = configManager.GetXPathResponse(operation, body);
                    if (candidate == null)
                    {
                        throw new ApplicationOperationException("No XPath based response of operation {0} matches the request", operation.Name);
                    }
                    return ActOnResponse(candidate, LoadResponseFile);
                case ResponseStrategyType.Xslt:
                    return ActOnResponse(configManager.GetDefaultResponse(operation), xsltFile => Transform(xsltFile, request));
                default:
                    return null;
            }
        }

        /// <summary>
        /// The file name is relative to the endpoint's responses folder. A standard response is
        /// the body that buildBody makes from the file, in a SOAP envelope.
        /// </summary>
        private XmlDocument ActOnResponse(ResponseType response, Func<string, XmlDocument> buildBody)
        {
            string fileName = Path.Combine(context.AppConfig.GetResponseRoot(context.EndpointName), response.FileName);
            if (response.ResponseBehaviour != ResponseBehaviourType.Error)
            {
                return XmlHelper.WrapInSoapEnvelope(buildBody(fileName).DocumentElement);
            }
            if (response.ErrorType == ErrorType.SoapFault)
            {
                return faultBuilder.BuildSoapFault(LoadResponseFile(fileName).InnerText);
            }
            logger.Log("BasicSoapMessageHandler: simulating a timeout");
            Thread.Sleep(context.AppConfig.TimeoutForce);
            // After the wait, nothing is sent back, as for a one-way call.
            context.IsOneWay = true;
            return null;
        }

        private static XmlDocument LoadResponseFile(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            return document;
        }

        private static XmlDocument Transform(string xsltFile, XmlDocument request)
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            transform.Load(xsltFile);
            XmlDocument result = new XmlDocument();
            using (XmlWriter writer = result.CreateNavigator().AppendChild())
            {
                transform.Transform(request, writer);
            }
            return result;
        }
    }
}
