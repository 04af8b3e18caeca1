/*
 * Imports a service description from a WSDL location: a metadata discovery object is handed to a
 * ServiceDefinitionImporter, which imports from the given url and returns the resulting
 * ServiceDefinition.
 */
using System.ServiceModel.Description;
using System.ServiceModel;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Metadata;

namespace MockingBird.Studio.UI.Helpers
{
    static class MetadataHelper
    {
              
        internal static ServiceDefinition ImportWsdl(string url)
        {
            IMetadataDiscovery metadata = new MetadataDiscovery();
            ServiceDefinitionImporter importer = new ServiceDefinitionImporter(metadata);
            return importer.Import(url);
        }

    }
}
