using System;
using System.Xml;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Text;
using System.Configuration;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.CodeDom.Compiler;
using MockingBird.Engine.Framework.Exceptions;
using MockingBird.Common.Infrastructure.Validation;
using MockingBird.Common.Infrastructure.Helpers;

namespace MockingBird.Engine.Framework.Configuration
{
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(AnonymousType = true, Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration", TypeName = "HandlerConfiguration")]
    [GeneratedCode("System.Xml", "2.0.50727.3053")]
    [XmlRootAttribute(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration", ElementName = "HandlerConfiguration", IsNullable = false)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerCategory("code")]
    public class HandlerConfiguration
    {

        private string configurationFileName;
        private string wsdl;
        private HandlerConfigurationControlSettings controlSettings;
        private List<OperationType> operations;
        private List<string> validationWarnings = new List<string>();
        private List<string> validationErrors = new List<string>();

        [XmlIgnore]
        public List<String> ValidationWarnings
        {
            get { return validationWarnings; }
        }

        [XmlIgnore]
        public List<String> ValidationErrors
        {
            get { return validationErrors; }
        }

        public HandlerConfiguration()
        {
        }

        public HandlerConfiguration(string wsdl,
                                    HandlerConfigurationControlSettings controlSettings,
                                    List<OperationType> operations)
        {
            this.wsdl = wsdl;
            this.controlSettings = controlSettings;
            this.operations = operations;
        }

        [XmlElement(ElementName = "Wsdl")]
        public string Wsdl
        {
            get
            {
                return this.wsdl;
            }
            set
            {
                if ((this.wsdl != value))
                {
                    this.wsdl = value;
                }
            }
        }
  
        [XmlElement(ElementName = "ControlSettings")]
        public HandlerConfigurationControlSettings ControlSettings
        {
            get
            {
                return this.controlSettings;
            }
            set
            {
                if ((value == null))
                {
                    throw new ArgumentNullException("ControlSettings");
                }
                if ((this.controlSettings != value))
                {
                    this.controlSettings = value;
                }
            }
        }
  
        [XmlArray(ElementName = "Operations")]
        [XmlArrayItem("Operation", IsNullable = false)]
        public List<OperationType> Operations
        {
            get
            {
                return this.operations;
            }
            set
            {
                if ((this.operations != value))
                {
                    this.operations = value;
                }
            }
        }

        #region Public Methods

       


        public void Validate()
        {
            validationErrors = new List<string>();
            validationWarnings = new List<string>();


            //do structural validation:on schema
            bool result = DoStructuralValidation();
            if (!result)
            {
                string errorMessages = FlattenList(validationErrors,":");
                ThrowException(new HandlerConfigurationException("Invalid According to Schema. The following errors were found " + errorMessages));
            }

            DoBusinessValidation();

            if (validationErrors.Count > 0)
            {
                string message = FlattenList(validationErrors,":");
                ThrowException(new HandlerConfigurationException("Configuration has business errors. The following errors were found {0}",
                                                                  message));
            }


        }



        public OperationType Find(String operationName)
        {
            OperationType operation = null;
            foreach (OperationType op in Operations)
            {
                if (op.Name.Equals(operationName))
                {
                    operation = op;
                }
            }

            return operation;

        }

        public ResponseType GetDefaultResponse(OperationType operation)
        {
            return operation.Item as ResponseType;

        }

        public ResponseType GetXPathResponse(OperationType operation, XmlDocument xDoc)
        {
            
            //find the response file name from the xpath searching
            Boolean success = false;
            ResponseType response = null; //default response:might well be a soap fault

            XPathBasedResponsesType xRespType = (XPathBasedResponsesType)operation.Item;
            foreach (XPathBasedResponseType xPathResponse in xRespType.XPathBasedResponse)
            {
                //we know the xpath expression for this response
                success = IsSuccessfulEvaluation(xPathResponse.Expression, xPathResponse.Result, xDoc);
                if (success)
                {
                    response = xPathResponse.Response;
                    break;
                }
            }

            return response;


        }

        private bool DoStructuralValidation()
        {

            var schemaLocation = ((NameValueCollection)ConfigurationManager.GetSection("MockingBird.Configuration/Global")).Get("ConfigSchemaFilesLocation");
            schemaLocation = Path.Combine(schemaLocation,"HandlerConfiguration.xsd");
            bool isValid;
            XDocument xConfig = XmlHelper.SerializeToXDocument(this,typeof(HandlerConfiguration),null);

            isValid = SchemaValidator.ValidateXml(xConfig, schemaLocation);
            validationErrors = SchemaValidator.ValidationErrors;

            return isValid;
        }

        private void DoBusinessValidation()
        {

            //create a list to add errors to. Put in the List all errors and display the list of errors in one go
            //you can then add other validation points. 

            //check existence of the wsdl file. This is not a showstopper because of some configuration settings out of
            // our knowledge here like WCF xml config, WCF custom bindings, WS-Addressing etc.
            if (String.IsNullOrEmpty(Wsdl))
            {
                validationWarnings.Add("WSDL is null or empty. Could cause issues for any WSDL dependent functionality");
            }

            if (Operations != null)
            {
                foreach (OperationType operation in Operations)
                {
                    ValidateOperation(operation);
                }
            }
        }


        private void ValidateOperation(OperationType operation)
        {

            switch (operation.ResponseStrategy)
            {
                case ResponseStrategyType.Default:
                    HandleDefaultResponseOperation(operation);
                    break;
                case ResponseStrategyType.XPath:
                    HandleXPathReponsesOperation(operation);
                    break;
                case ResponseStrategyType.None:
                    HandleOneWayOperation(operation);
                    break;

            }
        }

        private void HandleOneWayOperation(OperationType operation)
        {
            //nothing to do here for a one-way operation
        }
        private void HandleDefaultResponseOperation(OperationType operation)
        {
            //get the default response type
            ResponseType response = GetDefaultResponse(operation);

            ValidateResponse(operation.Name, response, ResponseStrategyType.Default.ToString());

        }

        private void HandleXPathReponsesOperation(OperationType operation)
        {
            ResponseType response = null;

            XPathBasedResponsesType xpathResponses = (XPathBasedResponsesType)operation.Item;

            foreach (XPathBasedResponseType xpathResponse in xpathResponses.XPathBasedResponse)
            {

                response = xpathResponse.Response;
                ValidateResponse(operation.Name, response, ResponseStrategyType.XPath.ToString());
            }
        }

        private void ValidateResponse(String operationName, ResponseType response, String responseKind)
        {
            if (response.ResponseBehaviour == ResponseBehaviourType.Error && response.ErrorType == ErrorType.None)
            {
                validationErrors.Add(String.Format(
                    "Operation Name {0} with Response Strategy {1} has ResponseBehavior set to Error but ErrorType is None",
                    operationName,
                    responseKind));
            }

            if (!File.Exists(response.FileName))
            {

                validationWarnings.Add(String.Format(
                    "Operation Name {0} with Response Strategy {1} has a FileName that does not exist", operationName, responseKind));
            }
        }

        private bool IsSuccessfulEvaluation(string expression, string result, XmlDocument xDoc)
        {

            bool success = false;

            //using the result of an expression, we want to extract the response type here.
            //Observe that we are going after the scenario where the xpath expression returns <ConvertNumToDollars><TestError /> and the user
            //queried on TestError

            XPathNavigator navigator = xDoc.CreateNavigator();
            XPathNodeIterator iter = navigator.Evaluate(expression) as XPathNodeIterator; //An expression that gives no node set matches nothing
            if (iter == null)
            {
                success = false;
            }
            else
            {
                iter.MoveNext();
                iter.MoveNext();
                string evaluation = (string)iter.Current.TypedValue;

                if (evaluation.Equals(result))
                {
                    success = true;
                }
            }

            return success;
        }

        private string FlattenList(List<String> list, String delimiter)
        {
            StringBuilder sb = new StringBuilder();
            if (list == null || list.Count == 0)
            {
                return "";
            }

            foreach (String item in list)
            {
                sb.Append(item);
                sb.Append(delimiter);
            }

            return sb.ToString();

        }

        #endregion

        private void ThrowException(Exception e)
        {
            throw e; //to be consistent with the modelled behaviour in basic soap message handler
        }
    }
}
