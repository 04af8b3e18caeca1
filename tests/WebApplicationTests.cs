/*
 * Tests the older engine in two ways: by posting SOAP envelopes to the hosted calculator endpoint
 * and reading the parsed reply, and by loading that endpoint's handler configuration directly to
 * see how Validate treats edited copies. FaultString builds on Call, adding checks that the reply
 * is a server fault.
 */
using System.Xml;
using MockingBird.Common.Infrastructure.Helpers;
using MockingBird.Engine.Framework.Configuration;
using MockingBird.Engine.Framework.Exceptions;
using Xunit;

namespace MockingBird.Tests
{
    /// <summary>
    /// The older engine (MockingBird.Engine.Framework) behind its own web handler (MockingBird.Web.Application).
    /// </summary>
    public class WebApplicationTests
    {
        private readonly HostedWebApplication web = HostedWebApplication.For("MockingBird.Web.Application/web");

        /// <summary>
        /// Builds a request with a fixed at 5 and b as given. Unless overridden, the SOAP action is
        /// the calculator action prefix plus the operation name. Returns the first child of the
        /// envelope's first child, which is either the operation's result element or a Fault.
        /// </summary>
        private XmlElement Call(string operation, string b, string contentType = "text/xml; charset=utf-8", string soapAction = null)
        {
            string body = $"<{operation} xmlns=\"{TestSupport.CalculatorNs}\"><a>5</a><b>{b}</b></{operation}>";
            XmlDocument response = new XmlDocument();
            response.LoadXml(web.Post("/Calculator.asmx", TestSupport.Envelope(body), soapAction ?? "http://mockingbird/calculator/" + operation, contentType));
            Assert.Equal("Envelope", response.DocumentElement.LocalName);
            return (XmlElement)response.DocumentElement.FirstChild.FirstChild;
        }

        private string FaultString(string operation, string b, string contentType = "text/xml; charset=utf-8")
        {
            XmlElement fault = Call(operation, b, contentType);
            Assert.Equal("Fault", fault.LocalName);
            Assert.Equal("soap:Server", fault.SelectSingleNode("faultcode").InnerText);
            return fault.SelectSingleNode("faultstring").InnerText;
        }

        [Fact]
        public void AnswersDefaultAndXPathResponses()
        {
            // With a = 5: Add 3 gives 8, Subtract 3 gives 2, and Subtract 0 gives 5.
            Assert.Equal("8", Call("Add", "3").InnerText);
            Assert.Equal("2", Call("Subtract", "3").InnerText);
            Assert.Equal("5", Call("Subtract", "0").InnerText);
            // A quoted action and a bare operation name are both expected to reach Add.
            Assert.Equal("8", Call("Add", "3", soapAction: "\"http://mockingbird/calculator/Add\"").InnerText);
            Assert.Equal("8", Call("Add", "3", soapAction: "Add").InnerText);
        }

        [Fact]
        public void AnswersFaultsForErrorsWrongContentTypeAndUnknownOperation()
        {
            Assert.Equal("Division is not available", FaultString("Divide", "1"));
            // Subtract answers for b = 3 and b = 0 but has no response matching b = 4.
            Assert.StartsWith("No XPath based response of operation Subtract matches the request", FaultString("Subtract", "4"));
            Assert.Contains("should be a \"text/xml\" soap message", FaultString("Add", "3", "application/json"));
            Assert.Contains("No Operation could be found in configuration corresponding to operation name : Power", FaultString("Power", "1"));
        }

        [Fact]
        public void ValidateRejectsSchemaInvalidAndErrorWithoutErrorType()
        {
            // Called before the configuration file is read from its relative path.
            TestSupport.UseWorkingCopy();
            HandlerConfiguration Load()
            {
                XmlDocument file = new XmlDocument();
                file.Load("MockingBird.Web.Application/endpoints/Calculator/config/Calculator.config");
                return (HandlerConfiguration)XmlHelper.Deserialize(file, typeof(HandlerConfiguration), "urn:mockingbird.engine.business.configuration:handlerconfiguration");
            }

            HandlerConfiguration config = Load();
            config.Validate();
            // Clearing the operation name alone is enough for the schema check to fail.
            config.Find("Add").Name = null;
            Assert.StartsWith("Invalid According to Schema", Assert.Throws<HandlerConfigurationException>(() => config.Validate()).Message);

            // Reloads so the next check starts from a configuration that passed validation rather
            // than one with the cleared name.
            config = Load();
            config.GetDefaultResponse(config.Find("Add")).ResponseBehaviour = ResponseBehaviourType.Error;
            Assert.Contains("Operation Name Add with Response Strategy Default has ResponseBehavior set to Error but ErrorType is None",
                Assert.Throws<HandlerConfigurationException>(() => config.Validate()).Message);
        }
    }
}
