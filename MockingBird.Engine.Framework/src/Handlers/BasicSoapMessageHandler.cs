/*
 * Turns one incoming SOAP request into a canned response driven by the endpoint's handler
 * configuration. HandleMessage runs a fixed sequence: check the context and content type, compute
 * folders from the global EndpointsRoot setting, load and validate the configuration, infer the
 * operation name from the SOAPAction header or the query string, parse the request, then build a
 * response according to the operation's strategy. Responses come from files under the endpoint's
 * responses folder, as plain replies or SOAP faults, or the thread sleeps to simulate a timeout.
 * One-way and timeout calls write nothing. Failures raised through ThrowException are logged and
 * rethrown as ApplicationConfigurationException.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Xml.XPath;
using System.Text;
using System.Configuration;
using System.Collections.Specialized;
using MockingBird.Engine.Framework.Core;
using MockingBird.Engine.Framework.Configuration;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Engine.Framework.Exceptions;
using MockingBird.Common.Infrastructure.Validation;
using MockingBird.Common.Infrastructure.Helpers;

namespace MockingBird.Engine.Framework.Handlers
{
    public class BasicSoapMessageHandler : IMessageHandler
    {

        /// <summary>
        /// Set at the start of HandleMessage; EndpointName, EndpointFullName and every step read
        /// it, so they only have meaning after that call.
        /// </summary>
        private OperationContext context;
        private ILogger logger;
        private IResponseBuilder responseBuilder;
        private ISoapFaultBuilder faultBuilder;
        /// <summary>
        /// May be injected through the constructor or the property; while it is null,
        /// ValidateConfiguration loads it from the endpoint's config file on the next message.
        /// </summary>
        private HandlerConfiguration configurationData;
        private String configurationFileName; // where the configuration data comes from

        private XmlDocument soapRequest;
        private XmlDocument soapResponse;

        private string endpointsRoot;
        private string configFileRoot;
        private string responseRoot;
        

        /// <summary>
        /// These describe the message being handled; isTimeoutMode and isCurrentOperationOneWay
        /// decide in HandleMessage whether a response is written.
        /// </summary>
        private String currentOperationName;
        private bool isCurrentOperationOneWay;
        private bool isVariableResponseMode;
        private bool isTimeoutMode;
        private string responseFileName;

        public string EndpointName
        {
            get { return context.EndpointName; }
        }

        public string EndpointFullName
        {
            get { return context.EndpointFullName; }
        }

        public string CurrentOperationName
        {
            get { return currentOperationName; }
        }

        public bool IsCurrentOperationOneWay
        {
            get { return isCurrentOperationOneWay; }
        }

        public bool IsVariableResponseMode
        {
            get { return isVariableResponseMode; }
        }

        public XmlDocument SoapRequest
        {
            get { return soapRequest; }
        }

        public XmlDocument SoapResponse
        {
            get { return soapResponse; }

        }

        public String ResponseFileName
        {
            get { return responseFileName; }
        }

        public ILogger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        public HandlerConfiguration ConfigurationData
        {
            get { return configurationData; }
            set { configurationData = value; }
        
        }

        public String ConfigurationFileName
        {
            get { return configurationFileName; }
            set { configurationFileName = value; }
        }

        #region Constructors

        /// <summary>
        /// Creates no documents; soapRequest is made per message and soapResponse by a builder, so
        /// SoapResponse stays null until a file-based response is built.
        /// </summary>
        public BasicSoapMessageHandler(HandlerConfiguration configData, ILogger logger)
        {
            configurationData = configData;
            this.logger = logger;
        }
        
        //injecting a logger
        public BasicSoapMessageHandler(ILogger logger) : this(null,logger) 
        {
            // Only this constructor starts with empty documents, so SoapRequest and SoapResponse
            // are non-null before the first message.
            soapRequest = new XmlDocument();
            soapResponse = new XmlDocument();
        }


        /// <summary>
        /// Leaves the logger null, so Logger must be set before HandleMessage, whose first step
        /// logs through it; RequestDistributor does this.
        /// </summary>
        public BasicSoapMessageHandler() :this(null,null)
        {
            
        }
        #endregion

        public void HandleMessage(OperationContext context)
        {
            logger.Log("BasicSoapMessageHandler:HandleMessage()");
            this.context = context;

            try
            {
                // Order matters: the context check runs before anything reads the context, root
                // locations must exist before the config file name is derived from them, and both
                // the operation name and the parsed request must exist before a response is
                // chosen.
                ValidateContext();
                ValidateRequestContentFormat();

                InitializeRootLocations();
                ValidateConfiguration();

                InferCurrentOperationName();
                ProcessSoapRequestMessage();
                SetupSoapResponseMessage();

                // In timeout mode the thread has already slept, and nothing is written to the
                // response stream; a one-way operation has no response to write.
                if (!isTimeoutMode && !isCurrentOperationOneWay)
                {
                    WriteResponseMessageToContext();
                }
            }
            catch (ApplicationConfigurationException ex)
            {
                Logger.LogError("Exception encountered in handle message. Exception body is " + ex.Message, ex);
                // Only ApplicationConfigurationException is logged here, which includes everything
                // passed through ThrowException; others, such as HandlerConfigurationException
                // from Validate or XmlException from parsing the request, leave without this log
                // line.
                throw;
            }
       
        }

        private void ValidateContext()
        {
            logger.Log("BasicSoapMessageHandler:ValidateContext()");
            if (context == null)
            {
                ArgumentNullException ex = new ArgumentNullException("OperationContext", "OperationContext is null.");
                logger.LogError("OperationContext is Null", ex);
                throw ex;
            }
           
           
        }

        private void ValidateRequestContentFormat()
        {
            logger.Log("BasicSoapMessageHandler:ValidateRequestContentFormat()");
      
            // Form posts are rejected first with their own message; any other type must contain
            // text/xml, so text/xml; charset=utf-8 passes this substring check.
            if (context.ContentType.Contains("application/x-www-form-urlencoded"))
            {
                
                ThrowException(new InvalidDataException(String.Format("Your request content type is \"{0}\": You cannot post form data to this service.",context.ContentType)));
            }

            if (!context.ContentType.Contains("text/xml"))
            {

                ThrowException(new InvalidDataException(String.Format("Your request content type is \"{0}\" but should be a \"text/xml\" soap message.",context.ContentType)));
            }

        }

        private void ValidateConfiguration()
        {
            logger.Log("BasicSoapMessageHandler:ValidateConfiguration()");

            // Both checks run only on null, so a file name or configuration injected beforehand is
            // kept and the file is not reread; Validate still runs for every message.
            if (ConfigurationFileName == null)
            {
                SetConfigurationFileName();
            }
            
            if (ConfigurationData == null)
            {
                InitializeConfigurationData();
            }

            ConfigurationData.Validate();

        }

        private void InitializeRootLocations()
        {
            endpointsRoot = ((NameValueCollection)ConfigurationManager.GetSection("MockingBird.Configuration/Global")).Get("EndpointsRoot");
            // For EndpointsRoot R and endpoint Calc this gives R\Calc\config, so the config file
            // becomes R\Calc\config\Calc.config.
            configFileRoot = endpointsRoot + @"\" + context.EndpointName + @"\config";
        }
        private void SetConfigurationFileName()
        {
             logger.Log("BasicSoapMessageHandler:SetConfigurationFileName()");
            configurationFileName = Path.Combine(configFileRoot, context.EndpointName + ".config");

        }

        private void InitializeConfigurationData()
        {
            logger.Log("BasicSoapMessageHandler:InitializeConfigurationData()");

            if (String.IsNullOrEmpty(configurationFileName))
            {
                 ArgumentNullException argEx = new ArgumentNullException("configurationFileName", "configurationFileName is null or empty.");
                 ThrowException(argEx);
            }

            if (!File.Exists(configurationFileName))
            {

                ThrowException(new FileNotFoundException("config file could not be found",configurationFileName));
            }
 
            XmlDocument xDoc = new XmlDocument();
            // Load runs outside the try, so a malformed file raises XmlException directly; only
            // deserialization failures are converted below.
            xDoc.Load(configurationFileName);

          // deserialze the configuration file
            
            try
            {
                ConfigurationData =(HandlerConfiguration) XmlHelper.Deserialize(xDoc,              
                                                                                typeof(HandlerConfiguration),
                                                                                "urn:mockingbird.engine.business.configuration:handlerconfiguration");
            }

            catch(XmlException ex)
            {
                ThrowException(new ApplicationConfigurationException("Deserialization into configuration failed. Inner exception message is" + ex.Message));
            }

            
            
        }

        private void InferCurrentOperationName()
        {
            logger.Log("BasicSoapMessageHandler:InferCurrentOperationName()");
            String operationName = null;

            if (ConfigurationData.ControlSettings.OperationNameInferenceStrategy==
                HandlerConfigurationControlSettingsOperationNameInferenceStrategy.SoapAction)
            {

                String soapAction = context.HttpHeaders["SOAPAction"];
                
                if (String.IsNullOrEmpty(soapAction))
                {
                    ThrowException(new InvalidOperationException(
                                                                "Inference strategy is SoapAction but SoapAction is null or empty.Cannot proceed"));
                }

                // SOAP 1.1 clients send the action quoted, and a relative action resolves against
                // the request address.
                Uri uri = new Uri(context.Uri, soapAction.Trim('"'));
                // The trimmed action is resolved against the request URI and its last path segment
                // becomes the name: for a request to .../svc/TestWS.asmx with SOAPAction
                // "GetQuote", the action resolves to .../svc/GetQuote and the name is GetQuote.
                operationName = uri.Segments[uri.Segments.Length - 1];
                if (operationName.Contains(":"))
                {
                    // e.g. TestWS.asmx/:GetZipped;
                    operationName = operationName.Replace(":", "");
                }
                
            }
            else
            {
                string queryString = context.Uri.Query; 

                if (String.IsNullOrEmpty(queryString))
                {
                    ThrowException(new InvalidOperationException(
                                "Inference strategy is QueryString but QueryString is null or empty.Cannot proceed"));

                }

                // Only the literal ?op= text is removed, so ?op=GetQuote yields GetQuote, and any
                // further query parameters stay part of the name.
                operationName = queryString.Replace("?op=","");

            }
                
            currentOperationName =  operationName;
        }


        private void ProcessSoapRequestMessage()
        {
            logger.Log("BasicSoapMessageHandler:ProcessSoapRequestMessage()");
            if (String.IsNullOrEmpty(context.RequestMessage))
            {
                ThrowException(new InvalidOperationException("Request Message is null or empty"));
            }
     
            //ok - lets load the message into an xml tree

            soapRequest = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the request are not
            // fetched during parsing.
            soapRequest.XmlResolver = null;
            // Malformed XML throws XmlException here, and it is not passed through ThrowException.
            soapRequest.LoadXml(context.RequestMessage);
        
        }

        private void SetupSoapResponseMessage()
        {
            logger.Log("BasicSoapMessageHandler:SetupSoapResponseMessage()");
            // Find scans every operation and returns the last one whose name matches exactly, or
            // null.
            OperationType operation = ConfigurationData.Find(CurrentOperationName);
            
            if (operation == null)
            {
                // The name replaces {0} through the formatting constructor, and ThrowException
                // then wraps this exception inside another of the same type.
                ThrowException(new ApplicationConfigurationException("No Operation could be found in configuration corresponding to operation name : {0}",currentOperationName));
            }

            switch (operation.ResponseStrategy)
            {
                case ResponseStrategyType.Default:
                    HandleDefaultResponse(operation);
                    break;
                case ResponseStrategyType.XPath:
                    HandleXPathResponse(operation);
                    break;
                case ResponseStrategyType.None:
                    HandleNoResponse();
                    break;
                
            }

        }

        private void WriteResponseMessageToContext()
        {
            logger.Log("BasicSoapMessageHandler:WriteResponseMessageToContext()");
            // The response is kept on the context as a string and also streamed to the current
            // HTTP response, so this step needs an ASP.NET request in progress.
            context.ResponseMessage = SoapResponse.OuterXml;

            HttpContext httpContext = HttpContext.Current;
            httpContext.Response.ContentType = "text/xml";

            XmlTextWriter textWriter = new XmlTextWriter(httpContext.Response.OutputStream, Encoding.UTF8);
            SoapResponse.WriteTo(textWriter);
            textWriter.Close();
        }

        private void HandleDefaultResponse(OperationType operation)
        {
            logger.Log("BasicSoapMessageHandler:HandleDefaultResponse()");

            ResponseType response = ConfigurationData.GetDefaultResponse(operation);
            // The name is stored as configured; ExecuteFileBasedResponse later resolves it against
            // the responses folder.
            responseFileName = response.FileName;
            ActOnResponse(response);
           
        }
        
        private void HandleXPathResponse(OperationType operation)
        {
            logger.Log("BasicSoapMessageHandler:HandleXPathResponse()");

            XmlDocument xDoc = new XmlDocument();
            // Matching on local-name finds Body whatever namespace prefix the request uses; only
            // the first match is used.
            var nodes = soapRequest.SelectNodes("//*[local-name()='Body']");
            if (nodes.Count == 0)
            {
                ThrowException(new InvalidOperationException("Request Message has no Body element"));
            }
            // The Body is copied into a document of its own, so the configured XPath expressions
            // are evaluated with Body as the document element rather than the whole envelope.
            xDoc.LoadXml(nodes[0].OuterXml);
            
            // GetXPathResponse tries the configured XPath responses in order and returns the first
            // whose evaluation equals its expected result, or null when none does.
            ResponseType response = ConfigurationData.GetXPathResponse(operation, xDoc);
            if (response == null)
            {
                ThrowException(new ApplicationConfigurationException("No XPath based response of operation {0} matches the request", operation.Name));
            }
            responseFileName = response.FileName;
            ActOnResponse(response);
         
        }

        private void HandleNoResponse()
        {
            
            // One-way operations build no response, and nothing is written for them.
            isCurrentOperationOneWay = true;

        }

        private void EvaluateXPathExpressionAndReturnResponseFileName(String xpathQuery)
        {
            XPathNavigator xnav = SoapRequest.CreateNavigator();
            xnav.Evaluate(xpathQuery);
        }


        private void ActOnResponse(ResponseType response)
        {

            // Standard builds from a file; Error builds a SOAP fault from a file when ErrorType is
            // SoapFault and otherwise simulates a timeout; Variable takes no action here.
            switch (response.ResponseBehaviour)
            {
                case ResponseBehaviourType.Standard:
                    ExecuteFileBasedResponse(response);
                    break;
                case ResponseBehaviourType.Error:

                    if(response.ErrorType == ErrorType.SoapFault)
                    {
                        ExecuteFileBasedResponse(response);
                    }
                    else
                    {
                        // Reached for any ErrorType other than SoapFault; Validate has already
                        // rejected Error paired with None, so only another ErrorType value leads
                        // here.
                        ExecuteTimeout();
                    }

                    break;
                case ResponseBehaviourType.Variable:
                    break;
            }
            
           
        }

        private void ExecuteFileBasedResponse(ResponseType response)
        {
            // This is a regular or a soap fault response to be built from a file.
      
            logger.Log("BasicSoapMessageHandler:ExecuteFileBasedResponse()");
            
            // For EndpointsRoot R and endpoint Calc this is R\Calc\responses; Path.Combine returns
            // the configured name unchanged when that name is already rooted.
            responseRoot = endpointsRoot + @"\" + context.EndpointName + @"\responses";
            responseFileName = Path.Combine(responseRoot, responseFileName);
           
            responseBuilder = new ResponseBuilder(ResponseFileName, logger);
            faultBuilder = new SoapFaultBuilder(ResponseFileName,logger);

            // The choice depends on ErrorType alone, so a Standard response whose ErrorType is
            // SoapFault still produces a fault.
            if (response.ErrorType ==  ErrorType.SoapFault)
            {

                soapResponse = faultBuilder.BuildSoapFault();
            }
            else
            {
                soapResponse = responseBuilder.BuildResponse();
            }
        }

 
        private void ExecuteTimeout()
        {
            isTimeoutMode = true;
            string timeoutForDuration = ((NameValueCollection)ConfigurationManager.GetSection("MockingBird.Configuration/Global")).Get("TimeoutForce");
            int millisecondsToTimeout;
            // If TimeoutForce is missing or not an integer, TryParse leaves 0 and the sleep below
            // returns at once.
            int.TryParse(timeoutForDuration, out millisecondsToTimeout);

            // The request thread blocks for the whole duration; isTimeoutMode, set above, then
            // stops HandleMessage from writing a response.
            System.Threading.Thread.Sleep(millisecondsToTimeout);
         
        }

        private void ExecuteVariableResponse(ResponseType response)
        {
            isVariableResponseMode = true;
        }

        private void ThrowException(Exception e)
        {
            logger.LogError(e.Message,e);
            // The original exception becomes the inner exception and its message is reused, so
            // callers see a single exception type; HandleMessage logs it again before rethrowing.
            ApplicationConfigurationException ex = new ApplicationConfigurationException(e, e.Message);
            throw ex;
        }






    }
}
