/*
 * Holds what WsdlDocumentBuilder produces: the service summary, one entry per operation, and the
 * service definition's schema set.
 */
using System.Collections.Generic;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;
using System.Xml.Schema;

namespace MockingBird.Studio.UI.UserControls.Model
{
    public class WsdlDocument
    {
        public WsdlService Service { get; set; }
        public List<WsdlOperation> Operations { get; set; }

        public XmlSchemaSet WsdlSchemaSet { get; set; }

    }
}
