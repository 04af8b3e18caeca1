/*
 * Defines an exception whose Message is a string kept in its own field, either given directly or
 * built with string.Format from a template and arguments. It can also wrap an inner exception.
 * ToString reports the type, that message, and a chain of inner exception types and messages built
 * by recursion through GetInnerExceptionMessage.
 */
using System;
using System.Text;

namespace MockingBird.Engine.Framework.Exceptions
{
    public class ApplicationConfigurationException : Exception
    {
        private string message;

        public ApplicationConfigurationException(string message)
        {
            this.message = message;
        }

        /// <summary>
        /// The template's placeholders must index into args or string.Format throws
        /// FormatException; a call with only a message picks the one-argument constructor, so
        /// braces in it stay literal.
        /// </summary>
        public ApplicationConfigurationException(string message, params string[] args)
        {
            this.message = string.Format(message, args);
        }

 

        public ApplicationConfigurationException(Exception innerException, string message)
            : base(message, innerException)
        {
            this.message = message;
        }

        public ApplicationConfigurationException(Exception innerException, string message, params string[] args)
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
                // Starting at level 1, inner exceptions at levels 1 to 9 are described; if the
                // ninth still has an inner exception, the limit line is written instead.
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
