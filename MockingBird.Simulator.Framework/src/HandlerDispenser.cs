using System;
using MockingBird.Common.Infrastructure.DependencyResolution;
using MockingBird.Simulator.Framework.Exceptions;
using MockingBird.Simulator.Framework.Interfaces;
using Unity;

namespace MockingBird.Simulator.Framework
{
    /// <summary>
    /// Looks up the endpoint's handler name in the handler map and its type in the handler
    /// registrations, and creates it through the container.
    /// </summary>
    public class HandlerDispenser : IHandlerDispenser
    {
        public IMessageHandler GetHandler(IExecutionContext executionContext)
        {
            string handlerName = executionContext.AppConfig.GetHandlerName(executionContext.EndpointName);
            if (handlerName == null)
            {
                throw new ApplicationConfigurationException("No handler is mapped to the endpoint : " + executionContext.EndpointName);
            }
            string typeName = executionContext.AppConfig.GetHandlerTypeName(handlerName);
            if (typeName == null)
            {
                throw new ApplicationConfigurationException("No handler type is registered under the name : " + handlerName);
            }
            return (IMessageHandler)DependencyResolver.DefaultContainer.Resolve(Type.GetType(typeName, true));
        }
    }
}
