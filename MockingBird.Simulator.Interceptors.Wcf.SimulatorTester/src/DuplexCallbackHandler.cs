/*
 * Receives messages as an IOneWay service. Each message's body is read as a DummyMessage and
 * checked, and ReceivedEvent is then signalled so a thread waiting on it can go on.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;

using MockingBird.Simulator.Interceptors.Wcf.Contracts;
using MockingBird.Simulator.Interceptors.Wcf.SimulatorTester;

namespace MockingBird.Simulator.Interceptors.Wcf.SimulatorTester
{
	public class DuplexCallbackHandler : IOneWay
	{
		/// <summary>
		/// Starts unsignalled; each Set releases one waiting thread and then resets on its own.
		/// </summary>
		internal AutoResetEvent ReceivedEvent = new AutoResetEvent(false);
		internal string ActionToVerify { get; set; }

		public DuplexCallbackHandler(string actionToVerify)
		{
			this.ActionToVerify = actionToVerify;
		}

		public void ProcessMessage(Message message)
		{
			DummyMessage replyDummyMessage = message.GetBody<DummyMessage>();
			Trace.Assert(null != replyDummyMessage, "DummyMessage was null.");
			// A null ActionToVerify accepts a reply with any Action, so only the body's presence
			// is asserted.
			if (ActionToVerify != null)
			{
				Trace.Assert(ActionToVerify.Equals(replyDummyMessage.Action), "Incorrect DummyMessage.Action");
			}
			ReceivedEvent.Set();
		}
	}
}
