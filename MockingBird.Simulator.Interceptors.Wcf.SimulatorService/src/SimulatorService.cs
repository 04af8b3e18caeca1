/*
 * Receives raw WCF messages over five contracts and passes each to FrameworkFacade.ProcessRequest,
 * whose boolean says whether a response message is wanted. Every operation traces its own name
 * and, on any exception, traces it and rethrows it. The duplex operation sends the response back
 * through the client's callback channel rather than returning it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace MockingBird.Simulator.Interceptors.Wcf.SimulatorService
{
    /// <summary>
    /// Any address filter accepts messages whatever their To header, PerSession keeps one instance
    /// per channel session, and ValidateMustUnderstand false stops mustUnderstand headers from
    /// being rejected before dispatch.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any,
        InstanceContextMode = InstanceContextMode.PerSession,
        UseSynchronizationContext = false, ValidateMustUnderstand = false)]
    public sealed class SimulatorService : Contracts.IOneWay, Contracts.IOneWayDuplex,
        Contracts.IOneWaySession, Contracts.ITwoWay, Contracts.ITwoWayVoid
    {
        /// <summary>
        /// One-way: passes false, so no response is requested and nothing reaches the client.
        /// </summary>
        void Contracts.IOneWay.ProcessMessage(Message message)
        {
            System.Diagnostics.Trace.WriteLine("IOneWay.ProcessMessage");
            try
            {
                Simulator.Framework.FrameworkFacade
                         .ProcessRequest(message, false);
                //no response
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                // A bare throw keeps the original stack trace and lets WCF fault the call.
                throw;
            }
        }

        void Contracts.IOneWayDuplex.ProcessMessage(Message message)
        {
            System.Diagnostics.Trace.WriteLine("IOneWayDuplex.ProcessMessage");
            try
            {
                //must always ask for response
                var responseMessage = Simulator.Framework.FrameworkFacade
                                .ProcessRequest(message, true);

                //invoked one way contract (IOneWay in this case) to send 
                //messages back to client
                System.Diagnostics.Trace.WriteLine("Getting current callback channel");
                // The callback channel belongs to the current operation's duplex session, so it
                // must be fetched inside this call. It is typed as IOneWay so the reply goes out
                // as a one-way message.
                var callback = OperationContext.Current
                    .GetCallbackChannel<Contracts.IOneWay>();
                System.Diagnostics.Trace.WriteLine("Invoking callback channel to process message");
                callback.ProcessMessage(responseMessage);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                throw;
            }
        }

        void Contracts.IOneWaySession.ProcessMessage(Message message)
        {
            System.Diagnostics.Trace.WriteLine("IOneWaySession.ProcessMessage");
            try
            {
                Simulator.Framework.FrameworkFacade
                        .ProcessRequest(message, false);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Request-reply: the facade's result is returned directly as the reply message.
        /// </summary>
        Message Contracts.ITwoWay.ProcessMessage(Message message)
        {
            System.Diagnostics.Trace.WriteLine("ITwoWay.ProcessMessage");
            try
            {
                return Simulator.Framework.FrameworkFacade
                         .ProcessRequest(message, true);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The client still waits for a reply, but false means the facade is asked for no response
        /// body.
        /// </summary>
        void Contracts.ITwoWayVoid.ProcessMessage(Message message)
        {
            System.Diagnostics.Trace.WriteLine("ITwoWayVoid.ProcessMessage");
            try
            {
                //if a two way void operation has response it will be faulted
                Simulator.Framework.FrameworkFacade
                         .ProcessRequest(message, false);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                throw;
            }
        }
    }
}
