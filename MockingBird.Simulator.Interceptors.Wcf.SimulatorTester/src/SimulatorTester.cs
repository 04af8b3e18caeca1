/*
 * Sends pairs of SOAP messages to the simulator over each configured client endpoint. Each test
 * opens a proxy or channel by endpoint configuration name and sends one message with Action1 and
 * one with Action2. The bodies carry the short names "Action1" and "Action2", which the two-way
 * tests assert are echoed in the replies. The one-way and void tests only check that the sends do
 * not throw. Each test creates and closes its own channel, so the tests share no connection state.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;

using MockingBird.Simulator.Interceptors.Wcf.Contracts;
using MockingBird.Simulator.Interceptors.Wcf.Contracts.Clients;

namespace MockingBird.Simulator.Interceptors.Wcf.SimulatorTester
{
	public class SimulatorTester
	{
		private static int loopCount = 100;
		/// <summary>
		/// These URNs go into the SOAP action header that routes each message, while the
		/// DummyMessage body holds the separate short name that replies are checked against.
		/// </summary>
		internal const string Action1 = "urn:mockingbird.simulator.interceptors.wcf.simulatorservice:action1";
		internal const string Action2 = "urn:mockingbird.simulator.interceptors.wcf.simulatorservice:action2";
		/// <summary>
		/// Static initializers run in textual order, so loopCount is already 100 here and this
		/// gives 200; moving this field above loopCount would make it 2 * 0 = 0.
		/// </summary>
		private static int threadCount = 2 * loopCount;

		public void TestIOneWay()
		{
			Console.WriteLine("Starting test TestIOneWay...");

			// Disposing the client at the end of the using block closes it after both one-way
			// sends.
			using (IOneWayClient client = new IOneWayClient("IOneWay"))
			{
				// Soap11 must match the message version of the binding behind the "IOneWay"
				// endpoint, or WCF refuses to send the message.
				var action1Message = Message.CreateMessage(MessageVersion.Soap11, Action1, new DummyMessage("Action1", "IOneWay"));
				var action2Message = Message.CreateMessage(MessageVersion.Soap11, Action2, new DummyMessage("Action2", "IOneWay"));

				// One-way calls return no reply, so nothing is asserted here.
				client.ProcessMessage(action1Message);
				client.ProcessMessage(action2Message);
			}
			Console.WriteLine("Done.");
		}

		public void TestITwoWay()
		{
			Console.WriteLine("Starting test TestITwoWay...");

			// The string names an endpoint in the application configuration, where its address and
			// binding are defined.
			ChannelFactory<ITwoWayChannel> factory = new ChannelFactory<ITwoWayChannel>("ITwoWay");
			ITwoWayChannel channel = factory.CreateChannel();

			var action1Message = Message.CreateMessage(MessageVersion.Soap11, Action1, new DummyMessage("Action1", "ITwoWay"));
			var replyMessage = channel.ProcessMessage(action1Message);
			// A Message body can be read only once, so the reply is deserialized into a local
			// before it is checked.
			DummyMessage replyDummyMessage = replyMessage.GetBody<DummyMessage>();
			Trace.Assert("Action1".Equals(replyDummyMessage.Action), "Incorrect DummyMessage.Action");

			var action2Message = Message.CreateMessage(MessageVersion.Soap11, Action2, new DummyMessage("Action2", "ITwoWay"));
			var replyMessage2 = channel.ProcessMessage(action2Message);
			replyDummyMessage = replyMessage2.GetBody<DummyMessage>();
			Trace.Assert("Action2".Equals(replyDummyMessage.Action), "Incorrect DummyMessage.Action");

			channel.Close();
			factory.Close();
			Console.WriteLine("Done.");
		}


		public void TestITwoWay_netNamedPipe()
		{
			Console.WriteLine("Starting test TestITwoWay_netNamedPipe...");

			ChannelFactory<ITwoWayChannel> factory = new ChannelFactory<ITwoWayChannel>("ITwoWay_netNamedPipe");
			ITwoWayChannel channel = factory.CreateChannel();

			// MessageVersion.Default is SOAP 1.2 with WS-Addressing 1.0, the version that net.pipe
			// and net.tcp bindings use by default, unlike the Soap11 used for the HTTP-style
			// tests.
			var action1Message = Message.CreateMessage(MessageVersion.Default, Action1, new DummyMessage("Action1", "ITwoWay_netNamedPipe"));
			var replyMessage = channel.ProcessMessage(action1Message);
			DummyMessage replyDummyMessage = replyMessage.GetBody<DummyMessage>();
			Trace.Assert("Action1".Equals(replyDummyMessage.Action), "Incorrect DummyMessage.Action");

			var action2Message = Message.CreateMessage(MessageVersion.Default, Action2, new DummyMessage("Action2", "ITwoWay_netNamedPipe"));
			var replyMessage2 = channel.ProcessMessage(action2Message);
			replyDummyMessage = replyMessage2.GetBody<DummyMessage>();
			Trace.Assert("Action2".Equals(replyDummyMessage.Action), "Incorrect DummyMessage.Action");

			// The channel is closed before the factory that created it.
			channel.Close();
			factory.Close();
			Console.WriteLine("Done.");
		}


		public void TestITwoWay_netTcp()
		{
			Console.WriteLine("Starting test TestITwoWay_netTcp...");

			ChannelFactory<ITwoWayChannel> factory = new ChannelFactory<ITwoWayChannel>("ITwoWay_netTcp");
			ITwoWayChannel channel = factory.CreateChannel();

			var action1Message = Message.CreateMessage(MessageVersion.Default, Action1, new DummyMessage("Action1", "ITwoWay_netTcp"));
			var replyMessage = channel.ProcessMessage(action1Message);
			DummyMessage replyDummyMessage = replyMessage.GetBody<DummyMessage>();
			Trace.Assert("Action1".Equals(replyDummyMessage.Action), "Incorrect DummyMessage.Action");

			var action2Message = Message.CreateMessage(MessageVersion.Default, Action2, new DummyMessage("Action2", "ITwoWay_netTcp"));
			var replyMessage2 = channel.ProcessMessage(action2Message);
			replyDummyMessage = replyMessage2.GetBody<DummyMessage>();
			Trace.Assert("Action2".Equals(replyDummyMessage.Action), "Incorrect DummyMessage.Action");

			channel.Close();
			factory.Close();
			Console.WriteLine("Done.");
		}

		public void TestITwoWayVoid()
		{
			Console.WriteLine("Starting test TestITwoWayVoid...");

			ChannelFactory<ITwoWayVoidChannel> factory = new ChannelFactory<ITwoWayVoidChannel>("ITwoWayVoid");
			ITwoWayVoidChannel channel = factory.CreateChannel();

			// The void contract returns nothing, so this test only confirms that both sends
			// complete without throwing.
			var action1Message = Message.CreateMessage(MessageVersion.Soap11, Action1, new DummyMessage("Action1", "ITwoWayVoid"));
			var action2Message = Message.CreateMessage(MessageVersion.Soap11, Action2, new DummyMessage("Action2", "ITwoWayVoid"));

			channel.ProcessMessage(action1Message);
			channel.ProcessMessage(action2Message);

			channel.Close();
			factory.Close();
			Console.WriteLine("Done.");
		}
	}
}
