// Stand-in for the XML sample generator library (Microsoft.Xml.XMLGen), which no package
// registry serves: the members that MockingBird.Xml.XIG calls, written for this project.
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace Microsoft.Xml.XMLGen
{
    /// <summary>
    /// Writes a sample instance of one global element of a schema set: sequences, choices (their
    /// first item) and alls, attributes, and a sample value of each simple type. A repeating
    /// element is written ListLength times; below MaxThreshold levels of nesting an element is
    /// written empty, which cuts recursive types.
    /// </summary>
    public class XmlSampleGenerator
    {
        private readonly XmlSchemaSet schemaSet;
        private readonly XmlQualifiedName rootElementName;

        public int ListLength { get; set; } = 3;
        public int MaxThreshold { get; set; } = 5;

        public XmlSampleGenerator(XmlSchemaSet schemaSet, XmlQualifiedName rootElementName)
        {
            this.schemaSet = schemaSet;
            this.rootElementName = rootElementName;
        }

        /// <summary>
        /// Writes nothing when the element is not a global element of the set.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (!schemaSet.IsCompiled)
            {
                schemaSet.Compile();
            }
            if (!(schemaSet.GlobalElements[rootElementName] is XmlSchemaElement root))
            {
                return;
            }
            writer.WriteStartDocument();
            WriteElement(writer, root, 0);
            writer.WriteEndDocument();
            writer.Flush();
        }

        private void WriteElement(XmlWriter writer, XmlSchemaElement element, int depth)
        {
            int count = element.MaxOccurs > 1 ? ListLength : 1;
            for (int i = 0; i < count; i++)
            {
                writer.WriteStartElement(element.QualifiedName.Name, element.QualifiedName.Namespace);
                if (element.ElementSchemaType is XmlSchemaComplexType complexType)
                {
                    foreach (XmlSchemaAttribute attribute in complexType.AttributeUses.Values)
                    {
                        if (attribute.Use != XmlSchemaUse.Prohibited)
                        {
                            writer.WriteAttributeString(attribute.QualifiedName.Name, attribute.QualifiedName.Namespace, SampleValue(attribute.AttributeSchemaType));
                        }
                    }
                    if (complexType.ContentType == XmlSchemaContentType.TextOnly)
                    {
                        writer.WriteString(SampleValue(complexType.Datatype, null));
                    }
                    else if (depth < MaxThreshold)
                    {
                        WriteParticle(writer, complexType.ContentTypeParticle, depth + 1);
                    }
                }
                else
                {
                    writer.WriteString(SampleValue(element.ElementSchemaType as XmlSchemaSimpleType));
                }
                writer.WriteEndElement();
            }
        }

        private void WriteParticle(XmlWriter writer, XmlSchemaParticle particle, int depth)
        {
            switch (particle)
            {
                case XmlSchemaElement element:
                    WriteElement(writer, element, depth);
                    break;
                case XmlSchemaChoice choice:
                    if (choice.Items.Count > 0)
                    {
                        WriteParticle(writer, (XmlSchemaParticle)choice.Items[0], depth);
                    }
                    break;
                case XmlSchemaGroupBase group:
                    foreach (XmlSchemaParticle item in group.Items)
                    {
                        WriteParticle(writer, item, depth);
                    }
                    break;
                case XmlSchemaGroupRef groupRef:
                    WriteParticle(writer, groupRef.Particle, depth);
                    break;
            }
        }

        private static string SampleValue(XmlSchemaSimpleType simpleType)
        {
            if (simpleType == null)
            {
                return "";
            }
            return SampleValue(simpleType.Datatype, simpleType.Content as XmlSchemaSimpleTypeRestriction);
        }

        /// <summary>
        /// The first enumeration value when the type has one, else a value of its built-in type.
        /// </summary>
        private static string SampleValue(XmlSchemaDatatype datatype, XmlSchemaSimpleTypeRestriction restriction)
        {
            XmlSchemaEnumerationFacet enumeration = restriction?.Facets.OfType<XmlSchemaEnumerationFacet>().FirstOrDefault();
            if (enumeration != null)
            {
                return enumeration.Value;
            }
            switch (datatype?.TypeCode ?? XmlTypeCode.String)
            {
                case XmlTypeCode.Boolean: return "true";
                case XmlTypeCode.Decimal:
                case XmlTypeCode.Float:
                case XmlTypeCode.Double: return "1.5";
                case XmlTypeCode.Integer:
                case XmlTypeCode.Int:
                case XmlTypeCode.Long:
                case XmlTypeCode.Short:
                case XmlTypeCode.Byte:
                case XmlTypeCode.NonNegativeInteger:
                case XmlTypeCode.PositiveInteger:
                case XmlTypeCode.UnsignedInt:
                case XmlTypeCode.UnsignedLong:
                case XmlTypeCode.UnsignedShort:
                case XmlTypeCode.UnsignedByte: return "1";
                case XmlTypeCode.NegativeInteger:
                case XmlTypeCode.NonPositiveInteger: return "-1";
                case XmlTypeCode.Date: return "2000-01-01";
                case XmlTypeCode.DateTime: return "2000-01-01T00:00:00";
                case XmlTypeCode.Time: return "00:00:00";
                case XmlTypeCode.Duration: return "P1D";
                case XmlTypeCode.AnyUri: return "http://example.org/";
                case XmlTypeCode.Base64Binary: return "AA==";
                case XmlTypeCode.HexBinary: return "00";
                default: return "string";
            }
        }
    }
}
