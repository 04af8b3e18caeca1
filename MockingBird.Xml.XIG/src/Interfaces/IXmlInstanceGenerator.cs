/*
 * Declares one method that returns an XmlDocument, given a schema set and a qualified root element
 * name.
 */
using System.Xml;
using System.Xml.Schema;



namespace MockingBird.Xml.XIG.Interfaces
{
    public interface IXmlInstanceGenerator
    {
        XmlDocument GenerateInstance(XmlSchemaSet schemaSet, XmlQualifiedName rootElementQName);
    }
}
