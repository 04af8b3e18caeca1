// Stand-in for the WSCF service description library (Thinktecture.Tools.Wscf.Services), which no
// package registry serves: the members that the Studio UI calls, written for this project.
using System;
using System.IO;
using System.ServiceModel.Description;
using System.Xml;
using System.Xml.Schema;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Metadata;
using WebServices = System.Web.Services.Description;

namespace Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract
{
    /// <summary>
    /// Describes the first port type of a WSDL: one operation per WSDL operation, one-way when it
    /// has no output.
    /// </summary>
    public class ServiceDefinitionImporter
    {
        private readonly IMetadataDiscovery metadataDiscovery;

        public ServiceDefinitionImporter(IMetadataDiscovery metadataDiscovery)
        {
            this.metadataDiscovery = metadataDiscovery;
        }

        public ServiceDefinition Import(string url)
        {
            WebServices.ServiceDescription wsdl = metadataDiscovery.Discover(url);
            WebServices.PortType portType = wsdl.PortTypes[0];
            ServiceDefinition definition = new ServiceDefinition
            {
                Name = wsdl.Services.Count > 0 ? wsdl.Services[0].Name : portType.Name,
                Namespace = wsdl.TargetNamespace,
                SchemaSet = new XmlSchemaSet { XmlResolver = new XmlUrlResolver() }
            };

            // Imported schemas are found relative to the WSDL's own location.
            string baseUri = Uri.IsWellFormedUriString(url, UriKind.Absolute) ? url : new Uri(Path.GetFullPath(url)).AbsoluteUri;
            foreach (XmlSchema schema in wsdl.Types.Schemas)
            {
                schema.SourceUri = baseUri;
                definition.SchemaSet.Add(schema);
            }
            definition.SchemaSet.Compile();

            ContractDescription contract = new ContractDescription(portType.Name, wsdl.TargetNamespace);
            foreach (WebServices.Operation wsdlOperation in portType.Operations)
            {
                OperationDescription operation = new OperationDescription(wsdlOperation.Name, contract);
                foreach (WebServices.OperationMessage wsdlMessage in wsdlOperation.Messages)
                {
                    MessageDirection direction = wsdlMessage is WebServices.OperationInput ? MessageDirection.Input : MessageDirection.Output;
                    MessageDescription message = new MessageDescription(null, direction);
                    XmlQualifiedName element = wsdl.Messages[wsdlMessage.Message.Name].Parts[0].Element;
                    message.Body.WrapperName = element.Name;
                    message.Body.WrapperNamespace = element.Namespace;
                    operation.Messages.Add(message);
                }
                // Mono's OperationDescription keeps IsOneWay as a flag of its own rather than
                // working it out from the messages; its setter is missing from the reference
                // assemblies, so it is set through reflection.
                if (operation.Messages.Count == 1)
                {
                    typeof(OperationDescription).GetProperty("IsOneWay").SetValue(operation, true);
                }
                definition.Operations.Add(operation);
            }
            return definition;
        }
    }
}
