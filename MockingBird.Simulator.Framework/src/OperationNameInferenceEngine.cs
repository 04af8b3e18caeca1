/*
 * Works out which configured operation a request targets, before any operation dispatch, using one
 * of four strategies. The strategy name is read from the handler configuration. It can take the
 * last segment of the SOAP action URI, the "op" query parameter, or look the SOAP action or the
 * request root element up in configured maps. Each lookup writes to the shared
 * locatedOperationName field, which the public methods return. A failed lookup throws, either
 * InvalidOperationException or ApplicationConfigurationException.
 */
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Framework.Exceptions;
using MockingBird.Simulator.Framework.Interfaces;
using System;

namespace MockingBird.Simulator.Framework
{
    /// <summary>
    /// Due to WCF not knowing how to handle naked SOAP messages (Message Contract vs Data Contract) we need to Infer the Operation Name to Use a-priori
    /// If we use the WCF mechanism of SOAPAction to Operation mapping it will not process naked messages correctly
    /// </summary>
    public class OperationNameInferenceEngine
    {
        private IExecutionContext context;
        private IHandlerConfigurationManager configManager;
        private ILogger logger;
        /// <summary>
        /// Shared result of the most recent lookup. On a failed map lookup TryGetValue sets it to
        /// null just before the exception is thrown.
        /// </summary>
        private string locatedOperationName;
        private OperationInferenceStrategy inferenceStrategy;
        private string currentSoapAction;
        private Uri currentSoapActionUri;
        /// <summary>
        /// context and logger stay null with this constructor. InferCurrentOperationName then
        /// fails, so only the GetOperationNameFrom... methods that take their input directly can be
        /// used.
        /// </summary>
        public OperationNameInferenceEngine(IHandlerConfigurationManager configurationManager)
        {
            configManager = configurationManager;
        }

        public OperationNameInferenceEngine(IExecutionContext executionContext, IHandlerConfigurationManager configurationManager, ILogger logger)
        {
            context = executionContext;
            configManager = configurationManager;
            this.logger = logger;
            // Copied once from the context. The SoapAction strategy later overwrites it with the
            // quote-stripped value.
            currentSoapAction = context.Action;
            locatedOperationName = string.Empty;
            currentSoapActionUri = null;
        }

         /// <summary>
         /// Infers the operation name of the current request using the configured inference strategy
         /// </summary>
         /// <returns></returns>
        public string InferCurrentOperationName()
        {
            // The strategy is re-read from configuration on every call, so a configuration reload
            // changes later inferences.
            SetInferenceStrategy();
            LocateOperationUsingStrategy();
            return locatedOperationName;
        }

        /// <summary>
        /// Gets the operation name from the last segment of the given soap action
        /// </summary>
        /// <param name="soapAction"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public string GetOperationNameFromSoapAction(string soapAction)
        {
            GetOperationNameFromSoapActionInternal(soapAction);
            return locatedOperationName;
        }

        /// <summary>
        /// Gets the operation name from the given query string
        /// </summary>
        /// <param name="queryString"></param>
        public string GetOperationNameFromQueryString(string queryString)
        {
            GetOperationNameFromQueryStringInternal(queryString);
            return locatedOperationName;
        }

        /// <summary>
        /// Gets the operation name mapped to the given soap action
        /// </summary>
        /// <param name="soapAction"></param>
        public string GetOperationNameFromMappedSoapAction(string soapAction)
        {
            GetOperationNameFromMappedSoapActionInternal(soapAction);
            return locatedOperationName;
        }

        /// <summary>
        /// Gets the operation name mapped to the given request root element
        /// </summary>
        /// <param name="rootElement"></param>
        public string GetOperationNameFromMappedRootElement(string rootElement)
        {
            GetOperationNameFromMappedRootElementInternal(rootElement);
            return locatedOperationName;
        }

        private void SetInferenceStrategy()
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not an
            // OperationInferenceStrategy member.
            inferenceStrategy = (OperationInferenceStrategy)Enum.Parse(typeof(OperationInferenceStrategy), configManager.GetOperationInferenceStrategy());
        }

        private void LocateOperationUsingStrategy()
        {
            switch (inferenceStrategy)
            {
                case OperationInferenceStrategy.SoapAction:
                    logger.Log("Inferring operation name from soapAction");
                    GetOperationNameFromSoapActionInternal(currentSoapAction);
                    break;
                case OperationInferenceStrategy.QueryString:
                    logger.Log("Inferring operation name from querystring");
                    // Uri.Query includes the leading "?", which
                    // GetOperationNameFromQueryStringInternal strips together with "op=".
                    GetOperationNameFromQueryStringInternal(context.Uri.Query);
                    break;
                case OperationInferenceStrategy.SoapActionOperationMap:
                    logger.Log("Inferring operation name from map of soap actions");
                    GetOperationNameFromMappedSoapActionInternal(currentSoapAction);
                    break;
                case OperationInferenceStrategy.RequestRootElementOperationMap:
                    logger.Log("Inferring operation name from map of request root elements");
                    GetOperationNameFromMappedRootElementInternal(context.RequestRootElementName);
                    break;
                default:
                    // Any strategy without its own case falls back to the SoapAction rule.
                    logger.LogInfo("Default condition of inference strategy. Will now infer operation name from soapAction");
                    GetOperationNameFromSoapActionInternal(currentSoapAction);
                    break;
            }
        }

        private void GetOperationNameFromSoapActionInternal(string soapAction)
        {
            ValidateSoapAction(soapAction);
            HandleSpecialSoapActionFormatting(ref soapAction);
            currentSoapAction = soapAction;
            CreateActionUri();
            locatedOperationName = currentSoapActionUri.Segments[currentSoapActionUri.Segments.Length - 1];
            RemoveSpecialCharacters();
        }

        private void ValidateSoapAction(string soapAction)
        {
            if (string.IsNullOrEmpty(soapAction))
            {
                throw new InvalidOperationException("Inference strategy is SoapAction but SoapAction is null or empty.Cannot proceed");
            }
        }

        private void HandleSpecialSoapActionFormatting(ref string originalSoapAction)
        {
            // SOAPAction header values usually arrive wrapped in double quotes, which would make
            // the Uri constructor fail.
            originalSoapAction = originalSoapAction.Replace("\"", string.Empty);
        }

        private void CreateActionUri()
        {
            try
            {
                // The Uri(string) constructor needs an absolute URI. A bare name such as
                // "GetOrder" throws and is reported as InvalidOperationException.
                currentSoapActionUri = new Uri(currentSoapAction);
            }
            catch (Exception)
            {
                string message = $"Could not create Uri from the given soapAction : { currentSoapAction} ";
                throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Strips every ':' and '#'. For example, a last segment "ns:GetOrder" becomes
        /// "nsGetOrder".
        /// </summary>
        private void RemoveSpecialCharacters()
        {
            if (locatedOperationName.Contains(":"))
            {
                locatedOperationName = locatedOperationName.Replace(":", "");
            }

            if (locatedOperationName.Contains("#"))
            {
                locatedOperationName = locatedOperationName.Replace("#", "");
            }
        }

        private void GetOperationNameFromQueryStringInternal(string query)
        {
            ValidateQueryString(query);
            // Removes every "?op=" occurrence and keeps the rest. For example, "?op=GetOrder"
            // gives "GetOrder", but "?op=A&x=1" gives "A&x=1".
            locatedOperationName = query.Replace("?op=", "");
        }

        private void ValidateQueryString(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                throw new InvalidOperationException("Inference strategy is QueryString but QueryString is null or empty.Cannot proceed");
            }
        }

        private void GetOperationNameFromMappedSoapActionInternal(string soapAction)
        {
            var operationMap = configManager.GetActionMap();
            // Exact, case-sensitive key match on the action as received, so quotes are not removed
            // first. A null action makes TryGetValue throw ArgumentNullException.
            bool opFound = operationMap.TryGetValue(soapAction,out locatedOperationName);
            if (!opFound)
            {
                throw new ApplicationConfigurationException("Could not find an operation corresponding to the provided soap action :" + soapAction);
            }
        }

        private void GetOperationNameFromMappedRootElementInternal(string rootElementName)
        {
            var operationMap = configManager.GetRequestMap();
            // Keys must match the root name including any prefix, e.g. "ns:GetOrder". A null name
            // (empty HTTP body) throws ArgumentNullException.
            bool opFound = operationMap.TryGetValue(rootElementName, out locatedOperationName);
            if (!opFound)
            {
                throw new ApplicationConfigurationException("Could not find an operation corresponding to the request root element name :" + rootElementName);
            }
        }
    }
}
