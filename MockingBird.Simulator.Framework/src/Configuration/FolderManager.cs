/*
 * Maps an endpoint name to its config, requests and responses folders under one data files root,
 * creates those folders, and writes message documents into them. CreateServiceFolders sets the
 * shared state that GetConfigRoot and both Save methods read: the current endpoint, and the root
 * when a SimulatorRoot is given. It must run before those methods. InitDataFilesRoot is the other
 * way to set the root. Every path is built by joining the root, the endpoint name and a folder
 * name.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace MockingBird.Simulator.Framework.Configuration
{
    public interface IFolderManager
    {
        string GetConfigRoot();
        void CreateServiceFolders(ServiceConfigurationSettings configSettings);
        void SaveRequestMessages(List<XmlDocument> instances);
        void SaveResponseMessages(List<XmlDocument> instances);
    }

    /// <summary>
    /// Knows the folders of the endpoints under the data files root:
    /// &lt;ep&gt;/config/&lt;ep&gt;.config, &lt;ep&gt;/requests/ and &lt;ep&gt;/responses/.
    /// CreateServiceFolders makes its endpoint the current service, which GetConfigRoot and the
    /// Save methods use.
    /// </summary>
    public class FolderManager : IFolderManager
    {
        /// <summary>
        /// Null until InitDataFilesRoot, or CreateServiceFolders with a SimulatorRoot, sets it;
        /// while it is null, Path.Combine in GetEndpointFolder throws ArgumentNullException.
        /// </summary>
        private string dataFilesRoot;
        private string currentEndpointName;

        public void InitDataFilesRoot(string dataFilesRoot)
        {
            this.dataFilesRoot = dataFilesRoot;
        }

        /// <summary>
        /// For root R and endpoint Orders this gives R\Orders\config\Orders.config, so the file
        /// name repeats the endpoint name.
        /// </summary>
        public string GetConfigFile(string endpointName)
        {
            return Path.Combine(GetEndpointFolder(endpointName, "config"), endpointName + ".config");
        }

        public string GetRequestRoot(string endpointName)
        {
            return GetEndpointFolder(endpointName, "requests");
        }

        public string GetResponseRoot(string endpointName)
        {
            return GetEndpointFolder(endpointName, "responses");
        }

        public string GetConfigRoot()
        {
            return GetEndpointFolder(currentEndpointName, "config");
        }

        /// <summary>
        /// A SimulatorRoot in the settings becomes the data files root.
        /// </summary>
        public void CreateServiceFolders(ServiceConfigurationSettings configSettings)
        {
            if (!string.IsNullOrEmpty(configSettings.SimulatorRoot))
            {
                InitDataFilesRoot(configSettings.SimulatorRoot);
            }
            // Set before the flag check, so the endpoint becomes current even when no folders are
            // created.
            currentEndpointName = configSettings.EndpointName;
            // Directory.CreateDirectory does nothing for a folder that already exists, so
            // repeating this for the same endpoint leaves existing files in place.
            if (configSettings.CreateServiceFolders)
            {
                Directory.CreateDirectory(GetConfigRoot());
                Directory.CreateDirectory(GetRequestRoot(currentEndpointName));
                Directory.CreateDirectory(GetResponseRoot(currentEndpointName));
            }
        }

        public void SaveRequestMessages(List<XmlDocument> instances)
        {
            SaveMessages(GetRequestRoot(currentEndpointName), instances);
        }

        public void SaveResponseMessages(List<XmlDocument> instances)
        {
            SaveMessages(GetResponseRoot(currentEndpointName), instances);
        }

        private string GetEndpointFolder(string endpointName, string folderName)
        {
            return Path.Combine(Path.Combine(dataFilesRoot, endpointName), folderName);
        }

        /// <summary>
        /// Each document goes to its own file, named after its root element's local name.
        /// </summary>
        private static void SaveMessages(string folder, List<XmlDocument> instances)
        {
            foreach (XmlDocument instance in instances)
            {
                // Two documents whose root elements share a local name map to one file, and the
                // later one overwrites the earlier.
                instance.Save(Path.Combine(folder, instance.DocumentElement.LocalName + ".xml"));
            }
        }
    }
}
