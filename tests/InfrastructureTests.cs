/*
 * Tests two infrastructure pieces. SystemConfigurationManager reads a named section from a
 * mockingbird.config file placed beside the running program's config file. SoapHttpRequestBuilder
 * posts a SOAP envelope around a body file to a local HttpListener. The listener's task answers
 * exactly two requests, the first with status 200 and the second with 500, so the two dispatches
 * have to happen in that order.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using MockingBird.Common.Infrastructure.Configuration;
using MockingBird.Common.Infrastructure.Soap;
using Xunit;

namespace MockingBird.Tests
{
    public class InfrastructureTests
    {
        [Fact]
        public void SystemConfigurationManagerReadsSectionOfSiblingMockingBirdConfig()
        {
            string path = ConfigurationUtils.GetSiblingConfigFilePath("mockingbird.config");
            // The file declares a Global section read as raw XML and holds one Setting,
            // EndpointsRoot = config.
            File.WriteAllText(path, "<configuration><configSections><section name=\"Global\" type=\"MockingBird.Common.Infrastructure.Configuration.RawXmlSection, MockingBird.Common.Infrastructure\"/></configSections>"
                + "<Global><Setting name=\"EndpointsRoot\" value=\"config\"/></Global></configuration>");
            try
            {
                string xml = new SystemConfigurationManager().GetSectionXml("Global");
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                Assert.Equal("config", ConfigurationUtils.LoadDictionaryFromNameValueSettings(doc, "Setting", "name", "value")["EndpointsRoot"]);
            }
            finally
            {
                // The file is deleted in finally so no later code sees it, and the next assertion
                // expects FileNotFoundException once it is gone.
                File.Delete(path);
            }
            Assert.Throws<FileNotFoundException>(() => new SystemConfigurationManager().GetSectionXml("Global"));
        }
    
        [Fact]
        public void DispatchSoapRequestPostsEnvelopeAroundBodyFileAndReturnsReplyOrThrowsOnErrorStatus()
        {
            string bodyFile = Path.GetTempFileName();
            // The XML declaration and comment must not reach the envelope: the Body check below
            // expects only the Add element.
            File.WriteAllText(bodyFile, "<?xml version=\"1.0\"?><!-- comment --><Add xmlns=\"urn:calc\"><a>1</a></Add>");
            int port = TestSupport.FreePort();
            string url = $"http://127.0.0.1:{port}/Calculator.asmx";
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                // The server task sets these before it answers, and they are checked after the
                // first dispatch returns.
                string receivedAction = null, receivedBody = null;
                Task server = Task.Run(() =>
                {
                    // Runs twice: status 200, then 200 + 300 = 500; the next value, 800, ends the
                    // loop.
                    for (int status = 200; status <= 500; status += 300)
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        receivedAction = ctx.Request.Headers["SOAPAction"];
                        receivedBody = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        ctx.Response.StatusCode = status;
                        byte[] reply = Encoding.UTF8.GetBytes("<AddResponse>2</AddResponse>");
                        ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                        ctx.Response.Close();
                    }
                });

                // With status 200 the raw reply text is returned.
                string result = new SoapHttpRequestBuilder().DispatchSoapRequest(url, "urn:calc/Add", bodyFile);

                Assert.Equal("<AddResponse>2</AddResponse>", result);
                Assert.Equal("urn:calc/Add", receivedAction);
                XmlDocument envelope = new XmlDocument();
                envelope.LoadXml(receivedBody);
                Assert.Equal("Envelope", envelope.DocumentElement.LocalName);
                Assert.Equal("http://schemas.xmlsoap.org/soap/envelope/", envelope.DocumentElement.NamespaceURI);
                // The envelope has no Header, so Body is its first child.
                XmlNode body = envelope.DocumentElement.FirstChild;
                Assert.Equal("Body", body.LocalName);
                Assert.Equal("<Add xmlns=\"urn:calc\"><a>1</a></Add>", body.InnerXml);

                // The second request gets status 500, which surfaces as a WebException.
                Assert.Throws<WebException>(() => new SoapHttpRequestBuilder().DispatchSoapRequest(url, "urn:calc/Add", bodyFile));
                // The server task is allowed to finish before the listener is disposed.
                server.Wait();
            }
        }
    }
}
