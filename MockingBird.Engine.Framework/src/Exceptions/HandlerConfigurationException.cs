/*
 * Exception raised by HandlerConfiguration.Validate for schema or business errors. It handles
 * messages the same way as the application configuration exception: Message returns a privately
 * held string, formatted from a template and arguments when they are given, and ToString lists the
 * type, the message and the nested inner exceptions.
 */
using System;
using System.Text;

namespace MockingBird.Engine.Framework.Exceptions
{
    public class HandlerConfigurationException : Exception
    {
        private string message;

        public HandlerConfigurationException(string message)
        {
            this.message = message;
        }

        /// <summary>
        /// HandlerConfiguration.Validate uses this form with the joined error list as the single
        /// argument, so {0} in the template receives it; braces inside that argument are not parsed
        /// again.
        /// </summary>
        public HandlerConfigurationException(string message, params string[] args)
        {
            this.message = string.Format(message, args);
        }

        public HandlerConfigurationException(Exception innerException, string message)
            : base(message, innerException)
        {
            this.message = message;
        }

        public HandlerConfigurationException(Exception innerException, string message, params string[] args)
            : base(message, innerException)
        {
            this.message = string.Format(message, args);
        }

        public override string Message
        {
            get { return message; }
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Exception type: " + this.GetType());
            sb.AppendLine("Message: " + message);
            if (InnerException != null)
                sb.AppendLine(GetInnerExceptionMessage(InnerException, 1));
            return sb.ToString();
        }
        private string GetInnerExceptionMessage(Exception ex, int nestingLevel)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("There was an inner exception of type: " + ex.GetType());
            sb.AppendLine("Message: " + ex.Message);
            if (ex.InnerException != null)
            {
                // Recursion stops after nine nested inner exceptions, which bounds the output for
                // a very deep chain.
                if (nestingLevel < 9) //Avoid loop, exception count limitation
                {
                    sb.AppendLine(GetInnerExceptionMessage(ex.InnerException, nestingLevel + 1));
                }
                else
                {
                    sb.AppendLine("Limit of inner exception reporting reached.");
                }
            }
            return sb.ToString();
        }
      
    }
}
