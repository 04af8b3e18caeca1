/*
 * Integration tests that post SOAP requests for calculator operations to the classic interceptor
 * hosted from its web folder. They check normal answers, faults, the timeout delay, a body that is
 * not XML, and the log files. Call builds a body with a fixed at 5 and the given b, and posts it
 * to /mb/{endpoint}.asmx with a quoted SOAPAction that names the operation. BodyContent and
 * FaultString take the first element under the envelope's Body.
 */
using System.IO;
using System.Threading;
using System.Xml;
using Xunit;

namespace MockingBird.Tests
{
    public class ClassicInterceptorTests
    {
        private readonly HostedWebApplication web = HostedWebApplication.For("MockingBird.Simulator.Interceptors.Classic/web");

        private string Call(string operation, string b, string endpoint = "Calculator")
        {
            // a is always 5, so Add with b=3 is expected to answer 8.
            string body = $"<{operation} xmlns=\"{TestSupport.CalculatorNs}\"><a>5</a><b>{b}</b></{operation}>";
            return web.Post($"/mb/{endpoint}.asmx", TestSupport.Envelope(body), $"\"http://mockingbird/calculator/{operation}\"");
        }

        private static XmlElement BodyContent(string response)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(response);
            Assert.Equal("Envelope", doc.DocumentElement.LocalName);
            return (XmlElement)doc.DocumentElement.SelectSingleNode("*[local-name()='Body']/*");
        }

        private static string FaultString(string response)
        {
            XmlElement fault = BodyContent(response);
            Assert.Equal("Fault", fault.LocalName);
            return fault.SelectSingleNode("faultstring").InnerText;
        }

        [Fact]
        public void AnswersEachResponseStrategy()
        {
            XmlElement add = BodyContent(Call("Add", "3"));
            Assert.Equal("AddResponse", add.LocalName);
            Assert.Equal("8", add.InnerText);
            // Subtract is answered by XPath matching on the request: b=3 and b=0 each select a
            // configured response, while b=4 in the next test selects none.
            Assert.Equal("2", BodyContent(Call("Subtract", "3")).InnerText);
            Assert.Equal("5", BodyContent(Call("Subtract", "0")).InnerText);
            // Trim strips the whitespace around the value in this response.
            Assert.Equal("35", BodyContent(Call("Multiply", "7")).InnerText.Trim());
            // Clear is configured one-way, so the reply has no body.
            Assert.Equal("", Call("Clear", "0"));
        }

        [Fact]
        public void AnswersFaultsForErrorsUnknownOperationsAndUnmatchedXPath()
        {
            Assert.Equal("Division is not available", FaultString(Call("Divide", "1")));
            // Power has no operation in the endpoint's configuration.
            Assert.Equal("No Operation could be found in configuration corresponding to operation name : Power", FaultString(Call("Power", "1")));
            Assert.Contains("No XPath based response", FaultString(Call("Subtract", "4")));
            // No handler is mapped to the Unmapped endpoint.
            Assert.Contains("No handler is mapped", FaultString(Call("Add", "1", "Unmapped")));
        }

        [Fact]
        public void TimeoutWaitsThenSendsNoBody()
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            Assert.Equal("", Call("Modulo", "2"));
            // The 2000 ms matches the TimeoutForce value asserted in SimulatorConfigurationTests.
            Assert.True(watch.ElapsedMilliseconds >= 2000);
        }

        [Fact]
        public void BodyThatIsNotXmlIsAnsweredWithTheExceptionText()
        {
            string response = web.Post("/mb/Calculator.asmx", "not xml", "\"http://mockingbird/calculator/Add\"");
            // The reply is the exception's text, which starts with its type name.
            Assert.StartsWith("System.Xml.XmlException", response);
        }

        [Fact]
        public void RequestAndResponseAreLoggedUnderTheEndpoint()
        {
            string logs = Path.Combine("config", "Calculator", "logs");
            // The requests are counted before and after the call, so files left by earlier runs do
            // not change the result; the count is 0 when the logs folder does not exist yet.
            int requestsBefore = Directory.Exists(logs) ? Directory.GetFiles(Path.Combine(logs, "requests", "Calculator")).Length : 0;
            Call("Add", "3");
            Assert.Equal(requestsBefore + 1, Directory.GetFiles(Path.Combine(logs, "requests", "Calculator")).Length);
            string[] responses = Directory.GetFiles(Path.Combine(logs, "responses", "Calculator"));
            // Any one response file is enough, since earlier runs may have left others.
            Assert.Contains(responses, f => File.ReadAllText(f).Contains("AddResponse"));
        }
    }
}
