/*
 * Tests the WCF simulator service end to end across application domains. The first test instance
 * creates two domains and keeps them for the whole run: a host domain configured from the host's
 * app.config, which opens the service, and a tester domain configured from the tester's
 * app.config, which makes the client calls. Every call crosses into these domains through
 * WcfDomain proxies. Inside a domain, assert failures sent to trace listeners are recorded and
 * returned as strings, so an empty array means every check passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using MockingBird.Simulator.Interceptors.Wcf.Contracts;
using MockingBird.Simulator.Interceptors.Wcf.Contracts.Clients;
using MockingBird.Simulator.Interceptors.Wcf.SimulatorTester;
using Xunit;

namespace MockingBird.Tests
{
    /// <summary>
    /// SimulatorService hosted from SimulatorHost's app.config, called from SimulatorTester's
    /// app.config, each in an application domain of its own.
    /// </summary>
    public class WcfSimulatorTests
    {
        /// <summary>
        /// Static because xUnit creates a new instance for each test; tests run one at a time, as
        /// the assembly attribute disables parallelization, so the null check needs no lock.
        /// </summary>
        private static WcfDomain host;
        private static WcfDomain tester;

        public WcfSimulatorTests()
        {
            if (host == null)
            {
                // Also sets RepositoryRoot, which WcfDomain.Create needs to find the config files.
                TestSupport.UseWorkingCopy();
                host = WcfDomain.Create("MockingBird.Simulator.Interceptors.Wcf.SimulatorHost/app.config");
                // The service is opened before the tester domain exists, so the tester's calls
                // find it listening.
                host.OpenHost();
                tester = WcfDomain.Create("MockingBird.Simulator.Interceptors.Wcf.SimulatorTester/app.config");
            }
        }

        [Fact]
        public void OneWayTesterCallsLeaveTheirRequestsInTheEndpointLog()
        {
            // Request log of the SimulatorTest endpoint inside the working copy.
            string requests = Path.Combine(TestSupport.UseWorkingCopy(), "config/SimulatorTest/logs/requests");
            // Counts logged request files that mention IOneWay; a log folder that does not exist
            // yet counts as zero.
            Func<int> oneWayRequests = () => !Directory.Exists(requests) ? 0
                : Directory.GetFiles(requests, "*.xml", SearchOption.AllDirectories).Count(f => File.ReadAllText(f).Contains(">IOneWay<"));
            int before = oneWayRequests();
            // One-way calls return before the service logs them, so the test polls for up to 30
            // seconds for the two new requests this tester method produces.
            Assert.Empty(tester.RunTesterMethod("TestIOneWay"));
            for (DateTime deadline = DateTime.Now.AddSeconds(30); oneWayRequests() < before + 2 && DateTime.Now < deadline;)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(before + 2, oneWayRequests());
        }

        [Theory]
        [InlineData("TestITwoWay")]
        [InlineData("TestITwoWay_netTcp")]
        [InlineData("TestITwoWayVoid")]
        public void SimulatorTesterPassesOnBindingsMonoCarries(string testMethod)
        {
            Assert.Empty(tester.RunTesterMethod(testMethod));
        }

        [Fact]
        public void DuplexCallDeliversTheReplyToTheCallbackHandler()
        {
            Assert.Empty(tester.CallDuplex());
        }

        [Fact]
        public void UnmappedActionReachesTheClientAsAFault()
        {
            // Compared by type name, so a subclass of FaultException would not match.
            Assert.Equal(typeof(FaultException).Name, tester.CallTwoWayWithUnmappedAction());
        }
    }

    public class WcfDomain : MarshalByRefObject
    {
        private ServiceHost serviceHost;
        private readonly List<string> failedAsserts = new List<string>();

        /// <summary>
        /// Creates a domain that loads types from the test folder but reads its configuration from
        /// the repository's own app.config; the domain's constructor runs inside it and the caller
        /// gets back a proxy.
        /// </summary>
        internal static WcfDomain Create(string configFile)
        {
            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = Path.Combine(TestSupport.RepositoryRoot, configFile)
            };
            AppDomain domain = AppDomain.CreateDomain(configFile, null, setup);
            return (WcfDomain)domain.CreateInstanceAndUnwrap(typeof(WcfDomain).Assembly.FullName, typeof(WcfDomain).FullName);
        }

        public WcfDomain()
        {
            // Replaces every existing listener, so assert failures reach only the recorder.
            Trace.Listeners.Clear();
            Trace.Listeners.Add(new AssertRecorder(failedAsserts));
        }

        public void OpenHost()
        {
            // The service's endpoints come from this domain's configuration file.
            serviceHost = new ServiceHost(typeof(MockingBird.Simulator.Interceptors.Wcf.SimulatorService.SimulatorService));
            serviceHost.Open();
        }

        public string[] RunTesterMethod(string name)
        {
            // Cleared first, so each call reports only the failures it caused.
            failedAsserts.Clear();
            // Runs the named public tester method on a fresh SimulatorTester; an exception it
            // throws reaches the test wrapped in TargetInvocationException.
            typeof(SimulatorTester).GetMethod(name).Invoke(new SimulatorTester(), null);
            return failedAsserts.ToArray();
        }

        public string[] CallDuplex()
        {
            failedAsserts.Clear();
            DuplexCallbackHandler handler = new DuplexCallbackHandler("Action2");
            // Address and binding must match the host's net.tcp endpoint for IOneWayDuplex.
            DuplexChannelFactory<IOneWayDuplex> factory = new DuplexChannelFactory<IOneWayDuplex>(new InstanceContext(handler),
                new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:8092/MockingBird/IOneWayDuplex/SimulatorTest.svc");
            IOneWayDuplex channel = factory.CreateChannel();
            channel.ProcessMessage(Message.CreateMessage(MessageVersion.Default, SimulatorTester.Action2, new DummyMessage("Action2", "IOneWayDuplex")));
            // Waits up to 30 seconds for the callback handler's signal; a timeout is reported as a
            // failure string rather than an exception.
            if (!handler.ReceivedEvent.WaitOne(TimeSpan.FromSeconds(30)))
            {
                failedAsserts.Add("no reply reached the callback");
            }
            ((IClientChannel)channel).Abort();
            return failedAsserts.ToArray();
        }

        public string CallTwoWayWithUnmappedAction()
        {
            // Uses the tester configuration's client endpoint named "ITwoWay".
            ITwoWayChannel channel = new ChannelFactory<ITwoWayChannel>("ITwoWay").CreateChannel();
            try
            {
                channel.ProcessMessage(Message.CreateMessage(MessageVersion.Soap11, "urn:unmapped", new DummyMessage("Action3", "ITwoWay")));
                return "no exception";
            }
            catch (Exception e)
            {
                // Only the type name crosses back into the test domain.
                return e.GetType().Name;
            }
        }

        public override object InitializeLifetimeService() => null;

        /// <summary>
        /// Records the message of each failed assert; the detail message and ordinary trace output
        /// are discarded.
        /// </summary>
        private class AssertRecorder : TraceListener
        {
            private readonly List<string> failures;

            public AssertRecorder(List<string> failures)
            {
                this.failures = failures;
            }

            public override void Fail(string message) => failures.Add(message);
            public override void Fail(string message, string detailMessage) => failures.Add(message);
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
        }
    }
}
