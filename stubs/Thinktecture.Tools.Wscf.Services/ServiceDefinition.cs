// Stand-in for the WSCF service description library (Thinktecture.Tools.Wscf.Services), which no
// package registry serves: the members that the Studio UI calls, written for this project.
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Description;
using System.Xml;
using System.Xml.Schema;

namespace Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract
{
    /// <summary>
    /// A service read from a WSDL: its operations as WCF descriptions, whose messages carry the
    /// name and namespace of their body element, and the schemas of its types.
    /// </summary>
    public class ServiceDefinition
    {
        public string Name { get; set; }
        public string Namespace { get; set; }
        public List<OperationDescription> Operations { get; } = new List<OperationDescription>();
        public XmlSchemaSet SchemaSet { get; set; }

        public MessageDescription FindMessage(string messageName)
        {
            return Operations.SelectMany(operation => operation.Messages).FirstOrDefault(message => GetMessageName(message) == messageName);
        }

        public static MessageDescription FindOperationMessage(OperationDescription operation, MessageDirection direction)
        {
            return operation.Messages.FirstOrDefault(message => message.Direction == direction);
        }

        public static string GetMessageName(MessageDescription message)
        {
            return message.Body.WrapperName;
        }

        public static string GetMessageNamespace(MessageDescription message)
        {
            return message.Body.WrapperNamespace;
        }

        public static XmlQualifiedName GetMessageQName(MessageDescription message)
        {
            return new XmlQualifiedName(GetMessageName(message), GetMessageNamespace(message));
        }
    }
}
