/*
 * Starts the WCF simulator service in a console window, prints each address it listens on and
 * keeps it running until Enter is pressed. Main reports any failure from hosting on the console
 * instead of letting the process end, and it always waits for a final Enter before exiting.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Diagnostics;

namespace MockingBird.Simulator.Interceptors.Wcf.SimulatorHost
{
    public class Program
    {
        static void Main(string[] args)
        {
            Trace.WriteLine("Loading the Host application");

            Console.Title = "MockingBird Simulator Service";
            Console.WriteLine("------------------------------------------------------");
            Console.WriteLine("Initializing the MockingBird SimulatorService...");
            Console.WriteLine("------------------------------------------------------");
            Console.WriteLine("NOTE: If the ASMX/WCF service is active in a virtual dir on port 80, you can expect to see exceptions here");
            Console.WriteLine(Environment.NewLine);

            // Failures from opening the host, including a port conflict, land in the catch blocks
            // below, so the window stays open long enough to read them.
            try {
                RunServiceHost();
            }
            catch (AddressAlreadyInUseException exAddressInUse) {
                Console.WriteLine("ADDRESS/PORT SHARING EXCEPTION ENCOUNTERED");
                Console.WriteLine("Please stop the MockingBird IIS website and try again.");
                Console.WriteLine(exAddressInUse.Message);
            }
            catch (Exception ex) {
                Console.WriteLine("EXCEPTION ENCOUNTERED");
                Console.WriteLine(ex.ToString());
            }
            finally {
                Console.WriteLine("Press <ENTER> to terminate service.");
                Console.WriteLine();
                Console.ReadLine();
            }
        }

        private static RemoteCertificateValidationCallback TrustAllCertificatesCallback = (sender, certificate, chain, sslPolicyErrors) => true; 

        private static void RunServiceHost()
        {
            Trace.WriteLine("Running the service host");

            // Only the service type is given, so the endpoints and bindings come from the
            // application configuration.
            var serviceHost = new ServiceHost(typeof(MockingBird.Simulator.Interceptors.Wcf.SimulatorService.SimulatorService));
            // Binding to an address happens here, and a port that is already taken raises the
            // AddressAlreadyInUseException handled in Main.
            serviceHost.Open();

            var msg = "The MockingBird SimulatorService is listening on the following addresses:";
            Trace.WriteLine(msg);
            Console.WriteLine(msg);

            foreach (ServiceEndpoint endpoint in serviceHost.Description.Endpoints) {
                Console.WriteLine(endpoint.Address.Uri.AbsoluteUri);
                Trace.WriteLine(endpoint.Address.Uri.AbsoluteUri);
            }

            Console.WriteLine("Press <ENTER> to terminate service.");
            Console.WriteLine();
            Console.ReadLine();

            // Reached only after Enter is pressed, and it stops the host's listeners.
            serviceHost.Close();
        }
    }
}
