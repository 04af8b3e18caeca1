/*
 * Tests the studio's UI-side helpers against one imported StockQuote WSDL. They cover sample XML
 * built from its schema set, the WSDL document model built from it, one instance per message, and
 * the Configurator form driven from loading the WSDL to writing an endpoint. The constructor
 * switches to the scratch working copy before the import, so the relative WSDL path and every file
 * the form writes resolve there. The form's private handlers and controls are reached through the
 * Call and Field reflection helpers. The written endpoint is then loaded back through the
 * simulator's own configuration classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Description;
using System.Xml;
using System.Xml.Schema;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Studio.UI;
using MockingBird.Studio.UI.Helpers;
using MockingBird.Studio.UI.UserControls;
using MockingBird.Studio.UI.UserControls.Model;
using MockingBird.Studio.UI.UserControls.ModelBuilders;
using MockingBird.Xml.XIG;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;
using Xunit;

namespace MockingBird.Tests
{
    public class StudioUITests
    {
        /// <summary>
        /// Target namespace of the StockQuote schema elements; the qualified names passed to the
        /// generator must carry it or the element lookup fails.
        /// </summary>
        private const string StockQuoteNs = "http://mockingbird/stockquote";
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test imports the WSDL afresh.
        /// </summary>
        private readonly ServiceDefinition stockQuote;

        public StudioUITests()
        {
            // Must come first: it makes the working copy the current directory, which the relative
            // path on the next line depends on.
            TestSupport.UseWorkingCopy();
            stockQuote = MetadataHelper.ImportWsdl("config/StockQuote.wsdl");
        }

        [Fact]
        public void InstanceGeneratorWritesASampleOfTheElementOrThrowsWhenItIsMissing()
        {
            XmlDocument instance = new SimpleXmlInstanceGenerator().GenerateInstance(stockQuote.SchemaSet, new XmlQualifiedName("GetQuoteResponse", StockQuoteNs));
            Assert.Equal("GetQuoteResponse", instance.DocumentElement.LocalName);
            Assert.Equal(StockQuoteNs, instance.DocumentElement.NamespaceURI);

            // A name the schema set lacks fails with InvalidOperationException instead of yielding
            // an empty document.
            Assert.Throws<InvalidOperationException>(() => new SimpleXmlInstanceGenerator().GenerateInstance(stockQuote.SchemaSet, new XmlQualifiedName("Missing", StockQuoteNs)));

            // Both files land in the working copy; minOccurs="x" is not a valid value, so the bad
            // schema cannot compile.
            string badSchema = Path.GetFullPath("bad.xsd"), goodSchema = Path.GetFullPath("good.xsd");
            File.WriteAllText(badSchema, "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"a\" minOccurs=\"x\"/></xs:schema>");
            File.WriteAllText(goodSchema, "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"a\" type=\"xs:string\"/></xs:schema>");
            // One generator serves both calls, so the test also shows that a failed load leaves it
            // usable for the next schema.
            SimpleXmlInstanceGenerator generator = new SimpleXmlInstanceGenerator();
            Assert.Throws<InvalidOperationException>(() => generator.GenerateInstance(badSchema, new XmlQualifiedName("a")));
            // The good schema has no targetNamespace, so the element is looked up with an empty
            // namespace.
            Assert.Equal("a", generator.GenerateInstance(goodSchema, new XmlQualifiedName("a")).DocumentElement.LocalName);
        }

        [Fact]
        public void ImportedWsdlGivesOperationsAndMessageNames()
        {
            WsdlDocument document = new WsdlDocumentBuilder().BuildWsdlFromServiceDefinition(stockQuote);
            Assert.Equal("StockQuote", document.Service.ServiceName);
            // Operations keep the WSDL's order, and each input message carries its operation's
            // name.
            Assert.Equal(new[] { "GetQuote", "Subscribe" }, document.Operations.Select(o => o.OperationName));
            Assert.Equal(new[] { "GetQuote", "Subscribe" }, document.Operations.Select(o => o.InputMessage.MessageName));
            Assert.Equal("GetQuoteResponse", document.Operations[0].OutputMessage.MessageName);
            // Subscribe has only an input, so it counts as one-way and has no output message.
            Assert.True(document.Operations[1].IsOneWay);
            Assert.Null(document.Operations[1].OutputMessage);
        }

        [Fact]
        public void MessageHelperGeneratesOneInstancePerMessage()
        {
            // Instances come back in the order of the message list.
            List<MessageDescription> messages = new[] { "GetQuote", "GetQuoteResponse" }.Select(stockQuote.FindMessage).ToList();
            List<XmlDocument> instances = MessageHelper.GenerateInstances(messages, stockQuote.SchemaSet);
            Assert.Equal(new[] { "GetQuote", "GetQuoteResponse" }, instances.Select(i => i.DocumentElement.LocalName));
        }

        /// <summary>
        /// Finds a public or non-public instance method by name and invokes it; anything the method
        /// throws arrives wrapped in TargetInvocationException, which is why the test unwraps one
        /// below.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// Reads a non-public instance field, here the form's designer-created controls.
        /// </summary>
        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Get WSDL, the service node's GenerateDefaultConfig, then the steps of Generate Service
        /// Endpoint (all but its closing message box).
        /// </summary>
        [Fact]
        public void ConfiguratorGeneratesAnEndpointThatTheSimulatorLoads()
        {
            // The form is disposed before the written files are read back below.
            using (Configurator configurator = new Configurator())
            {
                // This test's configuration has no default WSDL location.
                Call(configurator, "ServiceConfig_Load", null, EventArgs.Empty);
                Field<System.Windows.Forms.TextBox>(configurator, "txtWsdlUrl").Text = Path.GetFullPath("config/StockQuote.wsdl");
                WsdlTree tree = Field<WsdlTree>(configurator, "tvwWsdlTree");
                // Loads the WSDL into the tree, then raises the service node's
                // GenerateDefaultConfig menu command directly on the tree.
                void GetWsdlAndGenerate()
                {
                    Call(configurator, "btnGetWsdl_Click", null, EventArgs.Empty);
                    Call(tree, "OnWsdlMenuClicked", new WsdlTreeEventArgs
                    {
                        Level = WsdlLevel.Service, ItemName = "StockQuote", Command = new CommandAction { CommandName = "GenerateDefaultConfig" }
                    });
                }
                GetWsdlAndGenerate();
                // Loading the WSDL again without generating leaves ValidateConfigCreation failing
                // with InvalidOperationException, so it is generated once more before going on.
                Call(configurator, "btnGetWsdl_Click", null, EventArgs.Empty);
                Assert.IsType<InvalidOperationException>(Assert.Throws<TargetInvocationException>(() => Call(configurator, "ValidateConfigCreation")).InnerException);
                GetWsdlAndGenerate();

                // The tree's menu opens over a node only, not with the last node's commands elsewhere.
                System.Windows.Forms.TreeView nodes = Field<System.Windows.Forms.TreeView>(tree, "tvwWsdl");
                // The first point is the first node's corner; the second is taken to be below
                // every node.
                foreach (System.Drawing.Point point in new[] { nodes.Nodes[0].Bounds.Location, new System.Drawing.Point(200, 400) })
                {
                    // The real cursor is moved because the handler reads its position; the 2-pixel
                    // offset puts it inside the node's bounds.
                    System.Windows.Forms.Cursor.Position = nodes.PointToScreen(point + new System.Drawing.Size(2, 2));
                    System.ComponentModel.CancelEventArgs opening = new System.ComponentModel.CancelEventArgs();
                    Call(tree, "wsdlContextMenu_Opening", null, opening);
                    // Only the point off the nodes cancels the menu.
                    Assert.Equal(point.Y == 400, opening.Cancel);
                }

                Call(configurator, "ValidateConfigCreation");
                ServiceConfigurationSettings settings = (ServiceConfigurationSettings)Call(configurator, "GetConfigSettings");
                // The handler map path stays relative to the working copy, as
                // "config/handlerMap.config".
                Assert.Equal(Path.Combine("config", "handlerMap.config"), settings.HandlerMapFileName);
                System.Windows.Forms.ComboBox inference = Field<System.Windows.Forms.ComboBox>(configurator, "cboOperationInference");
                // Index 0 maps to SoapAction; the endpoint itself is built with index 2, which is
                // read back as RequestRootElementOperationMap.
                inference.SelectedIndex = 0;
                Assert.Equal(OperationInferenceStrategy.SoapAction, ((HandlerConfiguration)Call(configurator, "GetConfigData")).ControlSettings.OperationInferenceStrategy);
                inference.SelectedIndex = 2;
                object configData = Call(configurator, "GetConfigData");
                // Writes the endpoint's configuration and sample responses into the working copy's
                // config folder.
                Call(configurator, "BuildService", settings, configData);
            }

            // Reads back what BuildService wrote through the simulator's own classes, checking the
            // one-way flag, default response file, response folder and handler.
            ApplicationConfiguration appConfig = new ApplicationConfiguration(new NativeConfigurationDataProvider());
            HandlerConfigurationManager manager = new HandlerConfigurationManager(TestSupport.Logger(), appConfig);
            manager.InitializeConfigurationData(appConfig.GetConfigFile("StockQuote"));
            manager.Validate();
            Assert.Equal("RequestRootElementOperationMap", manager.GetOperationInferenceStrategy());
            Assert.True(manager.IsOneWay("Subscribe"));
            Assert.Equal("GetQuoteResponse.xml", manager.GetDefaultResponse(manager.Find("GetQuote")).FileName);
            Assert.True(File.Exists(Path.Combine(appConfig.GetResponseRoot("StockQuote"), "GetQuoteResponse.xml")));
            Assert.Equal("BasicSoapMessageHandler", appConfig.GetHandlerName("StockQuote"));
        }
    }
}
