/*
 * Holds the name and namespace of a ServiceDefinition for display.
 */
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;

namespace MockingBird.Studio.UI.UserControls.Model
{
    public class WsdlService
    {
        public string ServiceName { get; set; }

        public string ServiceNamespace { get; set; }

        public string ServiceDescription { get; set; }

        public string Endpoint { get; set; }

        public void Load(ServiceDefinition serviceDefinition)
        {
            ServiceName = serviceDefinition.Name;
            ServiceNamespace = serviceDefinition.Namespace;
            // Description and endpoint are set to empty strings rather than left null, so each
            // Load also clears values from an earlier one.
            ServiceDescription = string.Empty;
            Endpoint = string.Empty;
        }

    }
}
