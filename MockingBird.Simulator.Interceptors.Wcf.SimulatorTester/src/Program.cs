/*
 * Console entry point that runs each binding test in turn and keeps the window open at the end.
 * Main wraps the whole run in one try block, so an exception from any test is printed and ends the
 * run. The finally block then waits for a line of input, whether or not the tests passed.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

using MockingBird.Simulator.Interceptors.Wcf.Contracts;
using MockingBird.Simulator.Interceptors.Wcf.Contracts.Clients;

namespace MockingBird.Simulator.Interceptors.Wcf.SimulatorTester
{
	class Program
	{
		static void Main(string[] args)
		{
			Console.Title = "MockingBird SimulatorHost Test Application";
			Console.WriteLine("**********************************************************");
			Console.WriteLine("Starting  MockingBird SimulatorHost Test Application");
			Console.WriteLine("**********************************************************");
			Console.WriteLine(Environment.NewLine);
			Console.WriteLine("NOTE: This will test all the currently available bindings");

			try
			{
				ExecuteTests();
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception encountered");
				Console.WriteLine(e.ToString());
			}
			finally
			{
				Console.WriteLine("Press any key to exit...");
				Console.ReadLine();
			}
		}

		/// <summary>
		/// Tests share one SimulatorTester and run in this fixed order; because nothing here
		/// catches per test, the first one that throws skips all later ones.
		/// </summary>
		static private void ExecuteTests()
		{
			SimulatorTester test = new SimulatorTester();

			test.TestIOneWay();
			Console.WriteLine("----------------------------------------");

			test.TestITwoWay();
			Console.WriteLine("----------------------------------------");

			test.TestITwoWay_netNamedPipe();
			Console.WriteLine("----------------------------------------");

			test.TestITwoWay_netTcp();
			Console.WriteLine("----------------------------------------");

			test.TestITwoWayVoid();
			Console.WriteLine("----------------------------------------");
		}

	}
}
