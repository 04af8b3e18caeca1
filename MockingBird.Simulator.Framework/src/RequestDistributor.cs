using System.Xml;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Simulator.Framework.Interfaces;

namespace MockingBird.Simulator.Framework
{
    /// <summary>
    /// Runs one request through the handler that the dispenser picks for its endpoint.
    /// </summary>
    public class RequestDistributor : IRequestDistributor
    {
        private readonly ILogger logger;
        private readonly IHandlerDispenser dispenser;

        /// <summary>
        /// The context given here is not kept: a distributor outlives requests, so ProcessRequest
        /// works on the context it is handed.
        /// </summary>
        public RequestDistributor(IExecutionContext executionContext, ILogger logger, IHandlerDispenser dispenser)
        {
            this.logger = logger;
            this.dispenser = dispenser;
        }

        public XmlDocument ProcessRequest(IExecutionContext executionContext)
        {
            logger.Log("RequestDistributor:ProcessRequest " + executionContext.Uri);
            IMessageHandler handler = dispenser.GetHandler(executionContext);
            handler.HandleMessage(executionContext);
            return executionContext.ResponseMessage;
        }
    }
}
