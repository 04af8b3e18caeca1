using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace MockingBird.Common.Infrastructure.Configuration
{
    /// <summary>
    /// Helpers for locating and reading MockingBird's own configuration files.
    /// </summary>
    public static class ConfigurationUtils
    {
        /// <summary>
        /// The path of fileName in the folder of the running program's own configuration file
        /// (an exe's .config or a web application's Web.config).
        /// </summary>
        public static string GetSiblingConfigFilePath(string fileName)
        {
            string ownConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            return Path.Combine(Path.GetDirectoryName(ownConfigFile), fileName);
        }

        /// <summary>
        /// The raw XML of the top-level section sectionName of the given configuration file.
        /// </summary>
        public static string GetConfigSectionXml(string configFilePath, string sectionName)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.Load(configFilePath);
            XmlNode section = xDoc.DocumentElement.SelectSingleNode(sectionName);
            if (section == null)
            {
                throw new InvalidOperationException($"Section {sectionName} not found in {configFilePath}");
            }
            return section.OuterXml;
        }

        /// <summary>
        /// Every element named elementName becomes one entry, keyed by its key attribute.
        /// </summary>
        public static Dictionary<string, string> LoadDictionaryFromNameValueSettings(XmlDocument xDoc, string elementName, string keyAttributeName, string valueAttributeName)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (XmlElement element in xDoc.GetElementsByTagName(elementName))
            {
                result[element.GetAttribute(keyAttributeName)] = element.GetAttribute(valueAttributeName);
            }
            return result;
        }
    }
}
