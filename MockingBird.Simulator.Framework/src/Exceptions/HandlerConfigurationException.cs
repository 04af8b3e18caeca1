using System;

namespace MockingBird.Simulator.Framework.Exceptions
{
    /// <summary>
    /// An endpoint configuration that cannot be loaded or fails validation.
    /// </summary>
    public class HandlerConfigurationException : Exception
    {
        public HandlerConfigurationException(string message)
            : base(message)
        {
        }
    }
}
