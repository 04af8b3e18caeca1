using System;
using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel.Channels;
using System.Xml;
using MockingBird.Common.Infrastructure.Logging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MockingBird.Tests
{
    internal static class TestSupport
    {
        internal const string Soap11 = "http://schemas.xmlsoap.org/soap/envelope/";
        internal const string CalculatorNs = "http://mockingbird/calculator";
        private static string workingRoot;

        internal static string RepositoryRoot { get; private set; }

        /// <summary>
        /// Runs the tests from a scratch copy of the repository's data folders, so that relative
        /// settings resolve as they do for a program started from the repository root, and
        /// nothing a test writes lands in the repository.
        /// </summary>
        internal static string UseWorkingCopy()
        {
            if (workingRoot == null)
            {
                string repositoryRoot = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(repositoryRoot, "MockingBird.slnx")))
                {
                    repositoryRoot = Path.GetDirectoryName(repositoryRoot.TrimEnd('/'));
                }
                RepositoryRoot = repositoryRoot;
                workingRoot = Path.Combine(Path.GetTempPath(), "mockingbird-tests-" + Guid.NewGuid().ToString("N"));
                foreach (string folder in new[] { "config", "MockingBird.Simulator.Interceptors.Classic/web", "MockingBird.Web.Application/web", "MockingBird.Web.Application/endpoints" })
                {
                    CopyFolder(Path.Combine(repositoryRoot, folder), Path.Combine(workingRoot, folder));
                }
                Directory.SetCurrentDirectory(workingRoot);
                KeepClientConfiguration();
            }
            return workingRoot;
        }

        /// <summary>
        /// Once System.Web starts (the WSDL reader starts it), Mono reads configuration as a web
        /// application's, which outside a web server finds only the entry program's own config file:
        /// the test host's here, not this assembly's. The client configuration is put back after
        /// System.Web has started, which it does once.
        /// </summary>
        private static void KeepClientConfiguration()
        {
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object clientConfigSystem = configSystem.GetValue(null);
            RuntimeHelpers.RunClassConstructor(typeof(System.Web.HttpRuntime).TypeHandle);
            configSystem.SetValue(null, clientConfigSystem);
        }

        internal static ILogger Logger()
        {
            return new BasicLogger(UseWorkingCopy());
        }

        internal static string Envelope(string body)
        {
            return $"<soap:Envelope xmlns:soap=\"{Soap11}\"><soap:Body>{body}</soap:Body></soap:Envelope>";
        }

        internal static Message WcfMessage(string action, string body, string to)
        {
            Message message = Message.CreateMessage(MessageVersion.Soap11WSAddressing10, action, XmlReader.Create(new StringReader(body)));
            message.Headers.To = new Uri(to);
            return message;
        }

        internal static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(source))
            {
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
            }
        }
    }
}
