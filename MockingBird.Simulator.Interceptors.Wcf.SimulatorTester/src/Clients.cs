using System.ServiceModel;
using System.ServiceModel.Channels;

namespace MockingBird.Simulator.Interceptors.Wcf.Contracts.Clients
{
    /// <summary>
    /// A client of IOneWay built from the named client endpoint configuration; disposing closes it.
    /// </summary>
    public class IOneWayClient : ClientBase<IOneWay>, IOneWay
    {
        public IOneWayClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public void ProcessMessage(Message message)
        {
            Channel.ProcessMessage(message);
        }
    }

    public interface ITwoWayChannel : ITwoWay, IClientChannel
    {
    }

    public interface ITwoWayVoidChannel : ITwoWayVoid, IClientChannel
    {
    }
}
