/*
 * Produces sample XML documents for WCF message descriptions: each message's qualified name is
 * resolved through ServiceDefinition, and a schema-driven instance generator builds a document for
 * it from the supplied schema set. GenerateInstances applies GenerateInstance to each message in
 * turn.
 */
using System.Xml;
using System.ServiceModel.Description;
using System.Xml.Schema;
using System.Collections.Generic;
using MockingBird.Xml.XIG;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;

namespace MockingBird.Studio.UI.Helpers
{
    static class MessageHelper
    {
        internal static XmlDocument GenerateInstance(MessageDescription message, XmlSchemaSet schemaSet)
        {
            XmlQualifiedName qName = ServiceDefinition.GetMessageQName(message);
            IXmlInstanceGenerator generator = new SimpleXmlInstanceGenerator();
            return generator.GenerateInstance(schemaSet, qName);
        }

        internal static List<XmlDocument> GenerateInstances(List<MessageDescription> messages, XmlSchemaSet schemaSet)
        {
            List<XmlDocument> results = new List<XmlDocument>();
            // Results keep the input order, so index i of the returned list belongs to
            // messages[i].
            foreach (MessageDescription m in messages)
            {
                results.Add(GenerateInstance(m, schemaSet));
            }
            return results;
        }
    }
}
