using System;
using System.IO;
using System.Xml;
using Unity;

namespace MockingBird.Common.Infrastructure.DependencyResolution
{
    /// <summary>
    /// Keeps one Unity container and applies to it the registrations of unity.config in the
    /// ConfigurationFolder: each &lt;container&gt; element (the one without a name is the
    /// default) lists &lt;register type=".." mapTo=".."/&gt; by assembly-qualified name.
    /// Instances registered on the container earlier stay.
    /// </summary>
    public static class DependencyResolver
    {
        private const string RegistrationsFileName = "unity.config";

        public static string ConfigurationFolder { get; set; }

        public static IUnityContainer DefaultContainer { get; } = new UnityContainer();

        public static void ConfigureDefaultContainer()
        {
            ConfigureDefaultContainer(string.Empty);
        }

        public static void ConfigureDefaultContainer(string containerName)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(Path.Combine(ConfigurationFolder, RegistrationsFileName));
            foreach (XmlElement container in xDoc.DocumentElement.SelectNodes("container"))
            {
                if (container.GetAttribute("name") != containerName)
                {
                    continue;
                }
                foreach (XmlElement registration in container.SelectNodes("register"))
                {
                    Type from = Type.GetType(registration.GetAttribute("type"), true);
                    Type to = Type.GetType(registration.GetAttribute("mapTo"), true);
                    DefaultContainer.RegisterType(from, to);
                }
            }
        }
    }
}
