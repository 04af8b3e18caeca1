/*
 * Declares how to build a sample XmlDocument for a named root element from a schema, a schema set
 * or a schema file, plus a list of schema errors.
 */
using System.Collections.Generic;
using Microsoft.Xml.XMLGen;
using System.Xml;
using System.Xml.Schema;

namespace MockingBird.Xml.XIG
{
	public interface IXmlInstanceGenerator
	{
		List<string> SchemaValidationErrors { get; }

		XmlDocument GenerateInstance (XmlSchema schema, XmlQualifiedName rootElement);

		XmlDocument GenerateInstance(string schemaFileUrl, XmlQualifiedName rootElement);

		XmlDocument GenerateInstance (XmlSchemaSet schemaSet, XmlQualifiedName rootElementQName);
	}
}
