using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Engine.Framework.Core;

namespace MockingBird.Engine.Framework.Handlers
{
    public interface IMessageHandler
    {
        ILogger Logger { get; set; }
        void HandleMessage(OperationContext context);
    }

    public interface IHandlerDispenser
    {
        IMessageHandler GetHandler(string uri);
    }

    /// <summary>
    /// This engine generation has one handler, BasicSoapMessageHandler, for every endpoint.
    /// </summary>
    public class HandlerDispenser : IHandlerDispenser
    {
        private readonly OperationContext context;

        public HandlerDispenser(OperationContext context)
        {
            this.context = context;
        }

        public IMessageHandler GetHandler(string uri)
        {
            // The logger constructor also gives the handler its empty request and response
            // documents, which a one-way operation writes back as they are.
            return new BasicSoapMessageHandler(new BasicLogger(context.PhysicalApplicationPath));
        }
    }
}
