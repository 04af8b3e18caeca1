/*
 * Reads named sections from a file called mockingbird.config, whose path comes from
 * ConfigurationUtils.GetSiblingConfigFilePath, and reopens that file on every GetSection call.
 * GetSectionXml builds on GetSection to return a section's raw XML.
 */
using System.Configuration;
using System.IO;

namespace MockingBird.Common.Infrastructure.Configuration {

    public class SystemConfigurationManager
    {
        public ConfigurationSectionGroup MockingBirdConfiguration { get; private set; }
        public SystemConfigurationManager()
        {
            
        }

        public object GetSection(string sectionName)
        {
            var fileMap = new ExeConfigurationFileMap();

            fileMap.ExeConfigFilename = ConfigurationUtils.GetSiblingConfigFilePath("mockingbird.config");

            // The existence check comes first, so a missing file fails with the full path in the
            // message.
            if (!File.Exists(fileMap.ExeConfigFilename))
            {
                throw new FileNotFoundException("Could not locate MockingBird config file in the path :" + fileMap.ExeConfigFilename);
            }

            //get the mockingbird configuration
            System.Configuration.Configuration mockingBirdConfig = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            if (mockingBirdConfig == null)
            {
                throw new ConfigurationErrorsException(string.Format("The specified MockingBird config file {0} does not have any unity related config sections", fileMap.ExeConfigFilename));
            }

            // Returns null when the file declares no section of this name.
            return mockingBirdConfig.GetSection(sectionName);

        }

        public virtual string GetSectionXml(string sectionName) 
        {
            ConfigurationSection section = (ConfigurationSection)GetSection(sectionName);
            return section.SectionInformation.GetRawXml();
        }
    }
    
}
