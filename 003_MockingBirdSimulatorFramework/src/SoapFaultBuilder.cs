using System;
using System.Xml;
using MockingBird.Simulator.Framework.Interfaces;

namespace MockingBird.Simulator.Framework
{
    /// <summary>
    /// Builds SOAP 1.1 envelopes: faults, and the envelope around a response body.
    /// </summary>
    public class SoapFaultBuilder : ISoapFaultBuilder
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        public XmlDocument BuildSoapFault(Exception exception)
        {
            return BuildSoapFault(exception.Message);
        }

        public XmlDocument BuildSoapFault(string faultString)
        {
            XmlDocument fault = new XmlDocument();
            XmlElement faultElement = fault.CreateElement("soap", "Fault", SoapNamespace);
            faultElement.AppendChild(fault.CreateElement("faultcode")).InnerText = "soap:Server";
            faultElement.AppendChild(fault.CreateElement("faultstring")).InnerText = faultString;
            return WrapInEnvelope(faultElement);
        }

        public static XmlDocument WrapInEnvelope(XmlElement bodyElement)
        {
            XmlDocument envelope = new XmlDocument();
            XmlElement root = envelope.CreateElement("soap", "Envelope", SoapNamespace);
            envelope.AppendChild(root);
            XmlElement body = envelope.CreateElement("soap", "Body", SoapNamespace);
            root.AppendChild(body);
            body.AppendChild(envelope.ImportNode(bodyElement, true));
            return envelope;
        }
    }
}
