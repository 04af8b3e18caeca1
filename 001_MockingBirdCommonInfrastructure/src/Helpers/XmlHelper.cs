using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace MockingBird.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Conversions between objects, XDocument and XmlDocument through XmlSerializer.
    /// </summary>
    public static class XmlHelper
    {
        public static XDocument SerializeToXDocument(object source, Type type, string defaultNamespace)
        {
            XmlSerializer serializer = new XmlSerializer(type, defaultNamespace);
            XDocument xDoc = new XDocument();
            using (XmlWriter writer = xDoc.CreateWriter())
            {
                serializer.Serialize(writer, source);
            }
            return xDoc;
        }

        public static object Deserialize(XmlDocument xDoc, Type type, string defaultNamespace)
        {
            XmlSerializer serializer = new XmlSerializer(type, defaultNamespace);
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
    }
}
