/*
 * Tests the simulator's configuration layer: loading and validating the shipped Calculator
 * endpoint, XPath response matching, operation-name inference under each strategy, global settings
 * and handler map persistence, and building a new endpoint with ServiceBuilder. The constructor
 * calls TestSupport.UseWorkingCopy before reading ApplicationConfiguration, so settings are read
 * only once the copy is in place. Tests that save data check it by reading it back through a new
 * ApplicationConfiguration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using MockingBird.Simulator.Framework;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Framework.Exceptions;
using MockingBird.Simulator.Management;
using Xunit;

namespace MockingBird.Tests
{
    public class SimulatorConfigurationTests
    {
        private readonly ApplicationConfiguration appConfig;

        public SimulatorConfigurationTests()
        {
            TestSupport.UseWorkingCopy();
            appConfig = new ApplicationConfiguration(new NativeConfigurationDataProvider());
        }

        private HandlerConfigurationManager LoadCalculator()
        {
            HandlerConfigurationManager manager = new HandlerConfigurationManager(TestSupport.Logger(), appConfig);
            // The Calculator endpoint's config file is found through the application
            // configuration.
            manager.InitializeConfigurationData(appConfig.GetConfigFile("Calculator"));
            return manager;
        }

        [Fact]
        public void ShippedEndpointConfigLoadsAndValidates()
        {
            HandlerConfigurationManager manager = LoadCalculator();
            manager.Validate();
            Assert.Equal("SoapAction", manager.GetOperationInferenceStrategy());
            // Clear is the one-way operation that the interceptor answers with an empty body.
            Assert.True(manager.IsOneWay("Clear"));
            Assert.Equal("AddResponse.xml", manager.GetDefaultResponse(manager.Find("Add")).FileName);
        }

        [Fact]
        public void ValidateRejectsSchemaInvalidAndErrorWithoutErrorType()
        {
            HandlerConfigurationManager manager = LoadCalculator();
            // A missing operation name breaks the schema, and Validate reports that with a message
            // starting "Invalid According to Schema".
            manager.Find("Add").Name = null;
            HandlerConfigurationException schemaError = Assert.Throws<HandlerConfigurationException>(() => manager.Validate());
            Assert.StartsWith("Invalid According to Schema", schemaError.Message);

            // The manager is reloaded because the one above was changed.
            manager = LoadCalculator();
            // Error behaviour with ErrorType still None passes the schema but breaks a business
            // rule.
            manager.GetDefaultResponse(manager.Find("Add")).ResponseBehaviour = ResponseBehaviourType.Error;
            HandlerConfigurationException businessError = Assert.Throws<HandlerConfigurationException>(() => manager.Validate());
            Assert.Contains("Operation Name Add with Response Strategy Default has ResponseBehavior set to Error but ErrorType is None", businessError.Message);
        }

        [Fact]
        public void XPathResponseIsFirstMatchingCandidateOrNull()
        {
            HandlerConfigurationManager manager = LoadCalculator();
            OperationType subtract = manager.Find("Subtract");
            XmlDocument body = new XmlDocument();
            body.LoadXml($"<Subtract xmlns=\"{TestSupport.CalculatorNs}\"><a>5</a><b>3</b></Subtract>");
            // b=3 matches one of Subtract's XPath candidates; b=4 matches none, which gives null.
            Assert.Equal("SubtractResponse.xml", manager.GetXPathResponse(subtract, body).FileName);
            body.LoadXml($"<Subtract xmlns=\"{TestSupport.CalculatorNs}\"><a>5</a><b>4</b></Subtract>");
            Assert.Null(manager.GetXPathResponse(subtract, body));
        }

        /// <summary>
        /// Builds the configuration in memory with one SOAP action map entry (urn:calc:plus to Add)
        /// and one root element map entry (Multiply to Times). It then wraps a Multiply body in a
        /// WCF message with the given action and To address and returns the name the engine infers.
        /// </summary>
        private string Infer(OperationInferenceStrategy strategy, string action, string to = "http://127.0.0.1/mb/Calculator.asmx")
        {
            HandlerConfigurationManager manager = new HandlerConfigurationManager(TestSupport.Logger(), appConfig);
            manager.ConfigurationData = new HandlerConfiguration
            {
                ControlSettings = new HandlerConfigurationControlSettings { OperationInferenceStrategy = strategy },
                SoapActionOperationMap = new List<OperationMapEntryType> { new OperationMapEntryType { Key = "urn:calc:plus", OperationName = "Add" } },
                RequestRootElementOperationMap = new List<OperationMapEntryType> { new OperationMapEntryType { Key = "Multiply", OperationName = "Times" } }
            };
            ExecutionContext context = new ExecutionContext(appConfig, TestSupport.WcfMessage(action, "<Multiply><a>2</a></Multiply>", to));
            return new OperationNameInferenceEngine(context, manager, TestSupport.Logger()).InferCurrentOperationName();
        }

        [Fact]
        public void InferenceEngineInfersNameUnderEachStrategy()
        {
            // Under SoapAction, a quoted action ending "/Add" and one ending ":Add" both give Add.
            Assert.Equal("Add", Infer(OperationInferenceStrategy.SoapAction, "\"http://mockingbird/calculator/Add\""));
            Assert.Equal("Add", Infer(OperationInferenceStrategy.SoapAction, "http://tempuri.org/ICalc/:Add"));
            // QueryString takes the op parameter of the To address.
            Assert.Equal("Divide", Infer(OperationInferenceStrategy.QueryString, "x", "http://127.0.0.1/mb/Calculator.asmx?op=Divide"));
            // The map strategies look names up instead of reading them: the action urn:calc:plus
            // maps to Add, and the root element Multiply maps to Times.
            Assert.Equal("Add", Infer(OperationInferenceStrategy.SoapActionOperationMap, "urn:calc:plus"));
            Assert.Equal("Times", Infer(OperationInferenceStrategy.RequestRootElementOperationMap, "x"));
        }

        [Fact]
        public void InferenceEngineThrowsOnMissingOrUnmappedAction()
        {
            // An empty action and one that is not a URI both throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Infer(OperationInferenceStrategy.SoapAction, ""));
            Assert.Throws<InvalidOperationException>(() => Infer(OperationInferenceStrategy.SoapAction, "not a uri"));
            // An action missing from the SOAP action map throws a configuration exception rather
            // than giving null.
            Assert.Throws<ApplicationConfigurationException>(() => Infer(OperationInferenceStrategy.SoapActionOperationMap, "urn:calc:minus"));
        }

        [Fact]
        public void DataProviderReadsGlobalSettingsAndSavesHandlerMapEntries()
        {
            // Both values come from the global settings of the working copy.
            Assert.Equal("config", appConfig.EndpointsRoot);
            Assert.Equal(2000, appConfig.TimeoutForce);
            // AddHandlerMapEntry saves the entry; the fresh configuration below finds it and still
            // has the existing Calculator mapping.
            appConfig.AddHandlerMapEntry(new HandlerMapEntry { Endpoint = "Quotes", HandlerName = "BasicSoapMessageHandler" });

            ApplicationConfiguration reread = new ApplicationConfiguration(new NativeConfigurationDataProvider());
            Assert.Equal("BasicSoapMessageHandler", reread.GetHandlerName("Quotes"));
            Assert.Equal("BasicSoapMessageHandler", reread.GetHandlerName("Calculator"));
            // The handler type name is assembly-qualified: the type, then the Framework assembly.
            Assert.EndsWith("BasicSoapMessageHandler, MockingBird.Simulator.Framework", reread.GetHandlerTypeName("BasicSoapMessageHandler"));
        }

        [Fact]
        public void ServiceBuilderCreatesAWorkingEndpoint()
        {
            ServiceConfigurationSettings settings = new ServiceConfigurationSettings
            {
                SimulatorRoot = "config", EndpointName = "Orders", ConfigFileName = "Orders.config", CreateServiceFolders = true
            };
            HandlerConfigurationManager manager = new HandlerConfigurationManager(TestSupport.Logger(), appConfig);
            // The builder gets null settings here; they are supplied by UpdateConfigSettings, the
            // first of the builder calls below.
            ServiceBuilder builder = new ServiceBuilder(new FolderManager(), manager, appConfig, null);
            HandlerConfiguration configData = new HandlerConfiguration
            {
                ControlSettings = new HandlerConfigurationControlSettings { OperationInferenceStrategy = OperationInferenceStrategy.RequestRootElementOperationMap },
                RequestRootElementOperationMap = new List<OperationMapEntryType> { new OperationMapEntryType { Key = "Order", OperationName = "Order" } },
                Operations = new List<OperationType>
                {
                    new OperationType { Name = "Order", ResponseStrategy = ResponseStrategyType.Default, ItemElementName = ItemChoiceType.Static,
                        Item = new ResponseType { FileName = "OrderResponse.xml", ResponseBehaviour = ResponseBehaviourType.Static, ErrorType = ErrorType.None } }
                }
            };
            XmlDocument request = new XmlDocument();
            request.LoadXml("<Order xmlns=\"urn:orders\"><id>1</id></Order>");
            XmlDocument response = new XmlDocument();
            response.LoadXml("<OrderResponse xmlns=\"urn:orders\"><ok>true</ok></OrderResponse>");

            builder.UpdateConfigSettings(settings);
            // The service folders are created before the configuration and messages are saved into
            // them.
            builder.CreateServiceArtifacts();
            builder.CreateEndpointConfiguration(configData);
            builder.CreateHandlerMapping();
            builder.SaveRequestMessages(new List<XmlDocument> { request });
            builder.SaveResponseMessages(new List<XmlDocument> { response });

            ApplicationConfiguration reread = new ApplicationConfiguration(new NativeConfigurationDataProvider());
            HandlerConfigurationManager loaded = new HandlerConfigurationManager(TestSupport.Logger(), reread);
            loaded.InitializeConfigurationData(reread.GetConfigFile("Orders"));
            loaded.Validate();
            // The request map is keyed by root element and gives the operation name, both Order
            // here.
            Assert.Equal("Order", loaded.GetRequestMap()["Order"]);
            Assert.Equal("BasicSoapMessageHandler", reread.GetHandlerName("Orders"));
            // The request is saved under the endpoint's requests folder as Order.xml, and the
            // response goes to the endpoint's response root.
            Assert.True(File.Exists(Path.Combine("config", "Orders", "requests", "Order.xml")));
            Assert.True(File.Exists(Path.Combine(reread.GetResponseRoot("Orders"), "OrderResponse.xml")));

            // Saving a configuration into a folder that does not exist throws
            // HandlerConfigurationException.
            Assert.Throws<HandlerConfigurationException>(() => manager.PersistConfiguration(Path.Combine("config", "NoSuchFolder", "Orders.config"), configData));
        }
    }
}
