/*
 * Moves data between objects and XML through XmlSerializer, converts LINQ to XML documents into
 * DOM documents, and puts a body element inside a SOAP 1.1 envelope. SerializeToXDocument and
 * Deserialize build their serializer from the same type and default namespace, so a document
 * written by one reads back through the other when both get the same pair. WrapInSoapEnvelope is
 * what ResponseBuilder uses to turn a response file into a full message.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace MockingBird.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Conversions between objects, XDocument and XmlDocument through XmlSerializer, and the
    /// SOAP 1.1 envelope around a body element.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Both Envelope and Body are created in this namespace with the prefix "soap".
        /// </summary>
        public const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        public static XDocument SerializeToXDocument(object source, Type type, string defaultNamespace)
        {
            XmlSerializer serializer = new XmlSerializer(type, defaultNamespace);
            XDocument xDoc = new XDocument();
            // The serialized content is flushed into xDoc when the writer is disposed at the end
            // of the using block, which happens before xDoc is returned.
            using (XmlWriter writer = xDoc.CreateWriter())
            {
                serializer.Serialize(writer, source);
            }
            return xDoc;
        }

        public static object Deserialize(XmlDocument xDoc, Type type, string defaultNamespace)
        {
            XmlSerializer serializer = new XmlSerializer(type, defaultNamespace);
            // XmlNodeReader reads the in-memory DOM directly, so the document is never turned back
            // into text first.
            using (XmlNodeReader reader = new XmlNodeReader(xDoc))
            {
                return serializer.Deserialize(reader);
            }
        }

        public static XmlDocument GetXmlDocFromXDoc(XDocument xDoc)
        {
            XmlDocument result = new XmlDocument();
            using (XmlReader reader = xDoc.CreateReader())
            {
                result.Load(reader);
            }
            return result;
        }

        public static XmlDocument WrapInSoapEnvelope(XmlElement bodyElement)
        {
            XmlDocument envelope = new XmlDocument();
            XmlElement root = envelope.CreateElement("soap", "Envelope", SoapNamespace);
            envelope.AppendChild(root);
            XmlElement body = envelope.CreateElement("soap", "Body", SoapNamespace);
            root.AppendChild(body);
            // A node owned by another XmlDocument cannot be appended as it is; ImportNode with
            // deep set to true copies the element and all its descendants into the envelope's
            // document. The result is soap:Envelope holding only soap:Body, with no Header.
            body.AppendChild(envelope.ImportNode(bodyElement, true));
            return envelope;
        }
    }
}
