/*
 * Captures one incoming request, from an ASP.NET HttpContext or from a WCF Message, into a common
 * shape. That shape holds the URI, endpoint name, SOAP action, content type, request XML and the
 * name of the first element inside the SOAP body. Both constructors chain to the private one that
 * stores the application configuration, then fill the request data. The response document is
 * stored later through WriteResponse.
 */
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Framework.Interfaces;
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Collections.Specialized;
using System.ServiceModel.Channels;
using System.Net;
using System.Web;
using System.Text;

namespace MockingBird.Simulator.Framework
{
    public class ExecutionContext : IExecutionContext
    {
        public ApplicationConfiguration AppConfig { get; set; }
        public string PhysicalApplicationPath { get; set; }
        public Uri Uri { get; set; }
        public NameValueCollection HttpHeaders { get; set; }
        public XmlDocument ResponseMessage { get; set; }
        public string ContentType { get; set; }
        public string RequestMessage { get; set; }
        public string EndpointFullName { get; set; }
        /// <summary>
        /// Derived from the last URI segment without its extension. For example,
        /// ".../sim/Orders.svc" gives EndpointFullName "Orders.svc" and EndpointName "Orders".
        /// </summary>
        public string EndpointName { get; private set; }
        public string RequestRootElementName { get; private set; }
        public string Action { get; set; }
        public bool IsOneWay { get; set; }

        private ExecutionContext(ApplicationConfiguration appConfig)
        {
            AppConfig = appConfig;
        }

        public ExecutionContext(ApplicationConfiguration appConfig, HttpContext httpContext)
            :this(appConfig) 
        {
            InitializeWithHttpContext(httpContext);
        }

        public ExecutionContext(ApplicationConfiguration appConfig, Message message)
            :this(appConfig)
        {
            InitializeWithWcfMessage(message);
        }

        private void InitializeWithHttpContext(HttpContext context)
        {
            PhysicalApplicationPath = context.Request.PhysicalApplicationPath;
            Uri = context.Request.Url;
            EndpointFullName = Uri.Segments[Uri.Segments.Length-1];
            EndpointName = Path.GetFileNameWithoutExtension(EndpointFullName);
            HttpHeaders = new NameValueCollection();
            foreach (string key in context.Request.Headers.Keys)
            {
                HttpHeaders.Add(key, context.Request.Headers.Get(key));
            }
            // Null when the header is absent. The raw value keeps any surrounding quotes, which
            // the inference engine strips.
            Action = context.Request.Headers["SOAPAction"];
            ContentType = context.Request.ContentType;
            GetRequestMessage(context);
            GetRequestRootElement();
        }

        private void InitializeWithWcfMessage(Message msg)
        {
            // On the WCF path this holds an assembly code base URI, not a web application folder.
            PhysicalApplicationPath = Assembly.GetCallingAssembly().CodeBase;
            Uri = msg.Headers.To;
            EndpointFullName = Uri.Segments[Uri.Segments.Length - 1];
            EndpointName = Path.GetFileNameWithoutExtension(EndpointFullName);
            // Any failure reading the HTTP property is swallowed and leaves ContentType null.
            // HttpHeaders is never set on the WCF path.
            try
            {
                var httpProps = (HttpRequestMessageProperty)msg.Properties[HttpRequestMessageProperty.Name];
                if (httpProps != null)
                {
                    ContentType = httpProps.Headers[HttpRequestHeader.ContentType];
                }
            }
            catch { }
            Action = msg.Headers.Action;
            GetRequestMessageAndRootElement(msg);
        }

        private void GetRequestMessageAndRootElement(Message msg)
        {
            XmlDocument xDoc = new XmlDocument();
            // Reading the body consumes it, and a WCF Message body can be read only once, so this
            // is the only read. The root name is that of the body's first element.
            xDoc.Load(msg.GetReaderAtBodyContents());
            RequestMessage = xDoc.OuterXml;
            RequestRootElementName = xDoc.DocumentElement.Name;
        }

        // HTTP specific
        private void GetRequestMessage(HttpContext context)
        {
            // The body is decoded as UTF-8 regardless of any charset in the request's content
            // type.
            StreamReader sr = new StreamReader(context.Request.InputStream, Encoding.UTF8);
            RequestMessage = sr.ReadToEnd();
        }
        // HTTP specific

        private void GetRequestRootElement()
        {
            // An empty body leaves RequestRootElementName null.
            if (!string.IsNullOrEmpty(RequestMessage))
            {
                XmlDocument xDoc = new XmlDocument();
                // A null resolver stops XmlDocument from fetching external DTDs or entities while
                // parsing the request.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(RequestMessage);
                XmlDocument xDocOut = new XmlDocument();
                xDocOut.XmlResolver = null;
                // Matches a Body element in any namespace by local name. With no Body element,
                // nodeList[0] is null and the next line throws NullReferenceException.
                XmlNodeList nodeList = xDoc.SelectNodes("//*[local-name()='Body']");
                xDocOut.LoadXml(nodeList[0].InnerXml);
                // Name includes any prefix. For example, a body child "<ns:GetOrder>" gives
                // "ns:GetOrder".
                RequestRootElementName = xDocOut.DocumentElement.Name;
            }
        }

        public void WriteResponse(XmlDocument responseDoc)
        {
            this.ResponseMessage = responseDoc;
        }
    }
}
