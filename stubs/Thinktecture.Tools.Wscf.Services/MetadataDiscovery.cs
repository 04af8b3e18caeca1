// Stand-in for the WSCF service description library (Thinktecture.Tools.Wscf.Services), which no
// package registry serves: the members that the Studio UI calls, written for this project.
using System.Xml;
using WebServices = System.Web.Services.Description;

namespace Thinktecture.Tools.Wscf.Services.ServiceDescription.Metadata
{
    public interface IMetadataDiscovery
    {
        WebServices.ServiceDescription Discover(string url);
    }

    /// <summary>
    /// Reads a WSDL from a file path or an http URL.
    /// </summary>
    public class MetadataDiscovery : IMetadataDiscovery
    {
        public WebServices.ServiceDescription Discover(string url)
        {
            using (XmlReader reader = XmlReader.Create(url))
            {
                return WebServices.ServiceDescription.Read(reader);
            }
        }
    }
}
