using System.Configuration;
using System.Xml;

namespace MockingBird.Common.Infrastructure.Configuration
{
    /// <summary>
    /// The section type that mockingbird.config declares for its own sections: it keeps the
    /// section's XML as its raw XML, which SystemConfigurationManager.GetSectionXml hands out
    /// (Mono's DefaultSection and IgnoreSection give none).
    /// </summary>
    public class RawXmlSection : ConfigurationSection
    {
        private bool settingRawXml;

        protected override void DeserializeSection(XmlReader reader)
        {
            reader.MoveToContent();
            string xml = reader.ReadOuterXml();
            // SetRawXml deserializes again; the flag stops that second pass from recursing.
            if (!settingRawXml)
            {
                settingRawXml = true;
                SectionInformation.SetRawXml(xml);
                settingRawXml = false;
            }
        }
    }
}
