/*
 * Builds a SOAP fault envelope from an exception's message or from a given text, with the fault
 * code set to Server in both cases; the exception overload passes its message to the string
 * overload.
 */
using System;
using System.Xml;
using MockingBird.Common.Infrastructure.Helpers;
using MockingBird.Simulator.Framework.Interfaces;

namespace MockingBird.Simulator.Framework
{
    /// <summary>
    /// Builds SOAP 1.1 fault envelopes.
    /// </summary>
    public class SoapFaultBuilder : ISoapFaultBuilder
    {
        public XmlDocument BuildSoapFault(Exception exception)
        {
            return BuildSoapFault(exception.Message);
        }

        public XmlDocument BuildSoapFault(string faultString)
        {
            XmlDocument fault = new XmlDocument();
            XmlElement faultElement = fault.CreateElement("soap", "Fault", XmlHelper.SoapNamespace);
            // faultcode and faultstring are created with no namespace, so they are unqualified
            // children of the prefixed Fault element.
            faultElement.AppendChild(fault.CreateElement("faultcode")).InnerText = "soap:Server";
            faultElement.AppendChild(fault.CreateElement("faultstring")).InnerText = faultString;
            return XmlHelper.WrapInSoapEnvelope(faultElement);
        }
    }
}
