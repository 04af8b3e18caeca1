using System.ServiceModel;
using System.ServiceModel.Channels;

namespace MockingBird.Simulator.Interceptors.Wcf.Contracts
{
    // Untyped contracts: each ProcessMessage takes a message with any action, so the simulator
    // receives whatever a client sends and works out the operation itself.

    [ServiceContract]
    public interface IOneWay
    {
        [OperationContract(IsOneWay = true, Action = "*")]
        void ProcessMessage(Message message);
    }

    /// <summary>
    /// The reply goes back through the client's IOneWay callback.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IOneWay))]
    public interface IOneWayDuplex
    {
        [OperationContract(IsOneWay = true, Action = "*")]
        void ProcessMessage(Message message);
    }

    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IOneWaySession
    {
        [OperationContract(IsOneWay = true, Action = "*")]
        void ProcessMessage(Message message);
    }

    [ServiceContract]
    public interface ITwoWay
    {
        [OperationContract(Action = "*", ReplyAction = "*")]
        Message ProcessMessage(Message message);
    }

    [ServiceContract]
    public interface ITwoWayVoid
    {
        [OperationContract(Action = "*", ReplyAction = "*")]
        void ProcessMessage(Message message);
    }
}
