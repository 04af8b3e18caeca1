/*
 * Loads a handler's XML configuration file into a HandlerConfiguration object, validates it, saves
 * it back, and answers lookups over its operations and maps. InitializeConfigurationData must run
 * first: it records the file name and deserializes the file, and every lookup reads the loaded
 * ConfigurationData. Validate runs an XSD check and then business checks. Business problems go
 * into ValidationErrors and ValidationWarnings, and only errors make it throw. Every failure
 * raised through ThrowException is logged before it is thrown.
 */
using MockingBird.Common.Infrastructure.Extensions;
using MockingBird.Common.Infrastructure.Helpers;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Common.Infrastructure.Validation;
using MockingBird.Simulator.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace MockingBird.Simulator.Framework.Configuration
{
    public class HandlerConfigurationManager : IHandlerConfigurationManager
    {
        /// <summary>
        /// Backing field for ConfigurationData. It stays null until a load or the setter fills it,
        /// and InitializeConfigurationData reads that null as "not loaded yet".
        /// </summary>
        private HandlerConfiguration configurationData;
        private ILogger logger;
        private ApplicationConfiguration appConfiguration;

        /// <summary>
        /// Only appended to. Warnings never make Validate throw, and nothing here clears them
        /// between calls.
        /// </summary>
        public List<string> ValidationWarnings { get; private set; }
        /// <summary>
        /// DoStructuralValidation swaps this list for the one the schema validator exposes, so
        /// later business errors are appended to that list.
        /// </summary>
        public List<string> ValidationErrors { get; private set; }
        public string ConfigurationFileName { get; private set; }

        public HandlerConfiguration ConfigurationData
        {
            get { return configurationData; }
            set { configurationData = value; }
        }

        public HandlerConfigurationManager(ILogger logger, ApplicationConfiguration appConfig)
        {
            this.logger = logger;
            ValidationWarnings = new List<string>();
            ValidationErrors = new List<string>();
            appConfiguration = appConfig;
        }

        public void InitializeConfigurationData(string configFileName)
        {
            InitializeConfigurationData(configFileName, false);
        }

        /// <summary>
        /// Throws HandlerConfigurationException for an empty name or a missing file. Otherwise it
        /// reads the file when forceReload is true or when nothing is loaded yet.
        /// </summary>
        public void InitializeConfigurationData(string configFileName, bool forceReload)
        {
            logger.Log("HandlerConfigurationManager:InitializeConfigurationData()");

            if (string.IsNullOrEmpty(configFileName))
            {
                ThrowException( new HandlerConfigurationException("configurationFileName is null or empty."));
            }
            if (!File.Exists(configFileName))
            {
                ThrowException( new HandlerConfigurationException("config file could not be found" +configFileName));
            }
            // Recorded before loading because LoadConfigurationDataFromFile reads the path from
            // this property, not from a parameter.
            ConfigurationFileName = configFileName;
            if (forceReload)
            {
                LoadConfigurationDataFromFile();
                return;
            }
            // Without forceReload, data that is already loaded is kept even when configFileName
            // names a different file. Only the recorded file name changes.
            if (ConfigurationData == null)
            {
                LoadConfigurationDataFromFile();
            }
        }

        /// <summary>
        /// Writes configurationData as UTF-8 XML to fileName. A write or serialization failure
        /// reaches the caller as a HandlerConfigurationException.
        /// </summary>
        public void PersistConfiguration(string fileName, HandlerConfiguration configurationData)
        {
            // The parameter hides the field, so the object written is the one passed in, which
            // need not be ConfigurationData.
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(HandlerConfiguration));
                // This XmlTextWriter constructor creates the file or truncates an existing one,
                // and the using block closes it even if serialization fails.
                using (XmlTextWriter xw = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
                {
                    ser.Serialize(xw, configurationData);
                }
            }
            catch (Exception ex)
            {
                ThrowException(new HandlerConfigurationException("Configuration could not be saved to " + fileName + ": " + ex.Message));
            }
        }

        public void Validate()
        {
            // Schema errors stop here, so business rules only run against data that passed the
            // XSD.
            bool result = DoStructuralValidation();
            if (!result)
            {
                var errors = ValidationErrors.Flatten(":");
                ThrowException(new HandlerConfigurationException("Invalid According to Schema. The following errors were found " + errors));
            }
            // Business checks add to ValidationErrors. A non-zero count afterwards fails
            // validation, while warnings alone pass.
            DoBusinessValidation();
            if (ValidationErrors.Count > 0)
            {
                var errors = ValidationErrors.Flatten(":");
                ThrowException(new HandlerConfigurationException($"Configuration has business errors. The following errors were found {errors}"));
            }
        }

        public string GetOperationInferenceStrategy()
        {
            // Returns the enum member's name. OperationNameInferenceEngine parses it back with
            // Enum.Parse.
            return ConfigurationData.ControlSettings.OperationInferenceStrategy.ToString();
        }

        public Dictionary<string, string> GetActionMap()
        {
            // Dictionary.Add throws ArgumentException when two map entries share a Key, so
            // duplicate keys make this lookup fail.
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var item in ConfigurationData.SoapActionOperationMap)
            {
                result.Add(item.Key, item.OperationName);
            }
            return result;
        }

        public Dictionary<string, string> GetRequestMap()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var item in ConfigurationData.RequestRootElementOperationMap)
            {
                result.Add(item.Key, item.OperationName);
            }
            return result;
        }

        public bool IsOneWay(string operationName)
        {
            // An unknown name makes Find return null, and reading ResponseStrategy then throws
            // NullReferenceException.
            return Find(operationName).ResponseStrategy == ResponseStrategyType.None;
        }

        public OperationType Find(string operationName)
        {
            // Uses case-sensitive ordinal string equality and returns the first matching
            // operation, or null.
            return ConfigurationData.Operations.Find(op => op.Name.Equals(operationName));
        }

        public OperationType FindFromSoapAction(string soapAction)
        {
            // Operations with no SoapAction are skipped instead of matching an empty or null
            // action.
            return ConfigurationData.Operations.Find(op => !string.IsNullOrEmpty(op.SoapAction) && op.SoapAction.Equals(soapAction));
        }

        public ResponseType GetDefaultResponse(OperationType operation)
        {
            // For operations whose Item is a single ResponseType. An XPath operation's Item is a
            // different type, and the cast throws InvalidCastException.
            return (ResponseType)operation.Item;
        }

        public ResponseType GetXPathResponse(OperationType operation, XmlDocument xDoc)
        {
            XPathBasedResponsesType responses = (XPathBasedResponsesType)operation.Item;
            // Candidates are tried in configuration order and the first whose expression evaluates
            // to its expected result wins. Null means no candidate matched.
            foreach (var candidate in responses.XPathBasedResponse)
            {
                if (xDoc.IsSuccessfulEvaluation(candidate.Expression, candidate.Result))
                {
                    return candidate.Response;
                }
            }
            return null;
        }

        private bool DoStructuralValidation()
        {
            var schemaFile = Path.Combine(appConfiguration.ConfigSchemaFilesLocation, "HandlerConfiguration.xsd");
            // Serializes the in-memory data, not the file, so changes made through the
            // ConfigurationData setter are what gets checked.
            XDocument xDoc = XmlHelper.SerializeToXDocument(this.ConfigurationData, typeof(HandlerConfiguration), null);
            var result = SchemaValidator.ValidateXml(xDoc, schemaFile);
            ValidationErrors = SchemaValidator.ValidationErrors;
            return result;
        }

        private void DoBusinessValidation()
        {
            // A missing WSDL is only a warning and never fails Validate.
            if (string.IsNullOrEmpty(ConfigurationData.Wsdl))
            {
                ValidationWarnings.Add("WSDL is null or empty. Could cause issues for any WSDL dependent functionality");
            }
            if (ConfigurationData.Operations != null)
            {
                foreach (OperationType oper in ConfigurationData.Operations)
                {
                    ValidateOperation(oper);
                }
            }
        }

        private void ValidateOperation(OperationType operation)
        {
            // A strategy not listed here gets no checks.
            switch (operation.ResponseStrategy)
            {
                case ResponseStrategyType.Default:
                    ValidateDefaultResponseOperation(operation);
                    break;
                case ResponseStrategyType.XPath:
                    ValidateXPathReponsesOperation(operation);
                    break;
                case ResponseStrategyType.Xslt:
                    ValidateXsltReponseOperation(operation);
                    break;
                case ResponseStrategyType.None:
                    ValidateOneWayOperation(operation);
                    break;
                default:
                    break;
            }
        }

        private void ValidateOneWayOperation(OperationType operation)
        {
        }

        private void ValidateDefaultResponseOperation(OperationType operation)
        {
            ResponseType response = GetDefaultResponse(operation);
            ValidateResponse(operation.Name, response, ResponseStrategyType.Default.ToString());
        }

        private void ValidateXPathReponsesOperation(OperationType operation)
        {
            XPathBasedResponsesType responses = (XPathBasedResponsesType)operation.Item;
            foreach (var item in responses.XPathBasedResponse)
            {
                ValidateResponse(operation.Name, item.Response, ResponseStrategyType.XPath.ToString());
            }
        }

        private void ValidateXsltReponseOperation(OperationType operation)
        {
            ResponseType response = GetDefaultResponse(operation);
            ValidateResponse(operation.Name, response, ResponseStrategyType.Xslt.ToString());
        }

        private void ValidateResponse(string operationName, ResponseType response, string responseKind)
        {
            // Error behaviour needs a concrete ErrorType. For example, Behaviour=Error with
            // ErrorType=None is recorded as an error.
            if (response.ResponseBehaviour == ResponseBehaviourType.Error && response.ErrorType == ErrorType.None)
            {
                ValidationErrors.Add($"Operation Name {operationName} with Response Strategy {responseKind} has ResponseBehavior set to Error but ErrorType is None");
            }
            // A missing response file is only a warning. A relative FileName is resolved against
            // the process's current directory, and a null name also counts as missing.
            if (!File.Exists(response.FileName))
            {
                ValidationWarnings.Add($"Operation Name {operationName} with Response Strategy {responseKind} has a FileName that does not exist"); 
            }
        }

        private void LoadConfigurationDataFromFile()
        {
            logger.Log("Attempting to LoadConfigurationDataFromFile named : " + ConfigurationFileName);

            XmlDocument xDoc = new XmlDocument();
            // Load runs outside the try, so an unreadable or malformed file surfaces as
            // XmlDocument's own exception, not a HandlerConfigurationException.
            xDoc.Load(ConfigurationFileName);

            try
            {
                // The third argument is the XML namespace the root element is expected to carry.
                ConfigurationData = (HandlerConfiguration)XmlHelper.Deserialize(xDoc, typeof(HandlerConfiguration), "urn:mockingbird.engine.business.configuration:handlerconfiguration");
            }
            catch (InvalidOperationException ioe)
            {
                ThrowException(new HandlerConfigurationException("Deserialization into configuration failed. Inner exception message is" + ioe.Message));
            }
            catch (XmlException xe)
            {
                ThrowException(new HandlerConfigurationException("Deserialization into configuration failed. Inner exception message is" + xe.Message));
            }
        }

        /// <summary>
        /// Logs the message and exception, then throws, so callers can rely on it never returning.
        /// For example, the checks in InitializeConfigurationData stop at the first failure.
        /// </summary>
        private void ThrowException(Exception ex)
        {
            logger.LogError(ex.Message, ex);
            throw ex;
        }
    }
}
