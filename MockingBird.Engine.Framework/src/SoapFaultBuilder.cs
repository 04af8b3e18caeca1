/*
 * Builds SOAP 1.1 fault envelopes. An instance is set up with either a response file name or an
 * already loaded document. BuildSoapFault checks that one of them was given, loads the file when
 * needed, and places the text content of that document into the faultstring of a Server fault.
 * BuildSoapFaultFromException builds the same envelope from an exception's messages and needs
 * neither input.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Common.Infrastructure.Helpers;

namespace MockingBird.Engine.Framework
{
    public class SoapFaultBuilder : ISoapFaultBuilder
    {
        private XmlDocument responseBody;
        private Boolean loadFromFile;
        private string responseFileName;
        private ILogger logger;

        public SoapFaultBuilder(string responseFile,ILogger logger)
        {
            
            if (String.IsNullOrEmpty(responseFile))
            {
               String message =  "responseFile is null or empty.";
               ArgumentNullException argEx = new ArgumentNullException(message);
               logger.LogError(message,argEx);
               throw argEx;
            }

            responseFileName = responseFile;
            // loadFromFile records which constructor ran, so BuildSoapFault knows whether
            // responseBody still has to be loaded.
            loadFromFile = true;
        }

        public SoapFaultBuilder(XmlDocument xBody,ILogger logger)
        {
            if (xBody == null)
            {
                String message = "xBody is null.";
                ArgumentNullException argEx = new ArgumentNullException(message);
                logger.LogError(message,argEx);
                throw argEx;
            }

            responseBody = xBody;
            loadFromFile = false;
            
        }

        /// <summary>
        /// Leaves both inputs empty: BuildSoapFault then throws ArgumentNullException, while
        /// BuildSoapFaultFromException still works.
        /// </summary>
        public SoapFaultBuilder()
        {
            
        }

        public XmlDocument BuildSoapFault()
        {
            ValidateParameters(); //learnt - don't put these methods into constructors
            if (loadFromFile)
            {
                LoadFileIntoXmlDocument();
            }

            return BuildSoapFaultFromDocument();
        }

        private void ValidateParameters()
        {
            if (String.IsNullOrEmpty(responseFileName) && responseBody == null)
            {
                throw new ArgumentNullException("All parameters are null. Cannot proceed");
            }
        }

        private void LoadFileIntoXmlDocument()
        {
            //Extract response into an xml document and build the fault.

            responseBody = new XmlDocument();
            // The file is read again on each BuildSoapFault call, replacing any earlier document.
            responseBody.Load(responseFileName);

        }


        private XmlDocument BuildSoapFaultFromDocument()
        {
            // InnerText joins the text of every node and drops the markup: a file holding
            // <e><a>Bad</a><b>input</b></e> gives the faultstring Badinput.
            return ConstructSoapFaultEnvelope(responseBody.InnerText);
        }

        public XmlDocument BuildSoapFaultFromException(Exception e)
        {
            string message = e.Message;
            if (e.InnerException != null)
            {
                // Messages A and B combine to "AInner Exception Message : B"; only the first inner
                // exception is used.
                message = message + "Inner Exception Message : " + e.InnerException.Message;
            }

            return ConstructSoapFaultEnvelope(message);
        }


        private XmlDocument ConstructSoapFaultEnvelope(string faultDescription)
        {
            
            // This is the SOAP 1.1 envelope namespace. Envelope, Body and Fault are placed in it;
            // faultcode and faultstring are unqualified, as SOAP 1.1 has them.
            XNamespace xenv = XNamespace.Get("http://schemas.xmlsoap.org/soap/envelope/");
            
           // The value soap:Server relies on the soap prefix declared on the envelope below, so
           // the two must stay in step.
           var faultCode = new XElement("faultcode", "soap:Server");
           var faultXml = new XElement("faultstring", faultDescription);
            var fault = new XElement(xenv + "Fault");
            
           fault.Add(faultCode);
           fault.Add(faultXml);

           var body = new XElement(xenv + "Body");
           body.Add(fault);

           var envelope = new XElement(xenv+"Envelope", new XAttribute(XNamespace.Xmlns + "soap", xenv));
           envelope.Add(body);         

            var xDoc = new XDocument();
            xDoc.Add(envelope);

            // XmlHelper converts the XDocument so that callers receive an XmlDocument, the type
            // the message handler stores as its response.
            return XmlHelper.GetXmlDocFromXDoc(xDoc);

        }

     
  }
}
