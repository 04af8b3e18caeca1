/*
 * Data contract carried as the body of every test message; the tests read Action back from replies
 * to check which request was answered.
 */
using System.Runtime.Serialization;

namespace MockingBird.Simulator.Interceptors.Wcf.SimulatorTester
{
    [DataContract(Namespace = "urn:mockingbird.simulator.interceptors.wcf.simulatorservice.test:dummymessage")]
    public class DummyMessage
    {
	public DummyMessage()
	{
	}

	public DummyMessage(string action, string someText)
	{
		this.Action = action;
		this.SomeText = someText;
	}

	[DataMember] public string Action { get; set; }

	[DataMember] public string SomeText { get; set; }
    }
}
