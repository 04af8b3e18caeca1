/*
 * Exception that stores its own message, plain or formatted with string.Format, and can wrap an
 * inner exception. Its ToString override prints the exception type and message followed by the
 * nested inner exceptions, at most nine deep. Stack traces are not included.
 */
using System;
using System.Text;

namespace MockingBird.Simulator.Framework.Exceptions
{
    public class ApplicationOperationException : Exception
    {
        /// <summary>
        /// Message reads this field. The constructors without an inner exception use the
        /// parameterless base constructor, so the base message text is not the one shown.
        /// </summary>
        string message;
        public ApplicationOperationException(string message)
        {
            this.message = message;
        }

        /// <summary>
        /// Formats numbered placeholders. For example, ("Endpoint {0} failed", "Orders") gives
        /// "Endpoint Orders failed". Too few arguments cause a FormatException.
        /// </summary>
        public ApplicationOperationException(string message, params string[] args)
        {
            this.message = string.Format(message, args);
        }

        public ApplicationOperationException(Exception innerException, string message)
            : base(message, innerException)
        {
            this.message = message;
        }

        public ApplicationOperationException(Exception innerException, string message, params string[] args)
            : base(message, innerException)
        {
            this.message = string.Format(message, args);
        }
        public override string Message
        {
            get
            {
                return this.message;
            }
        }

        /// <summary>
        /// The report gives the type, the message and the chain of inner exceptions.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("Exception type: " + GetType());
            builder.AppendLine("Message: " + this.message);

            if (InnerException != null)
            {
                builder.AppendLine(GetInnerExceptionMessage(InnerException, 1));
            }

            return builder.ToString();
        }

        private string GetInnerExceptionMessage(Exception ex, int nestingLevel)
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("There was an inner exception of type: " + ex.GetType());
            builder.AppendLine("Message: " + ex.Message);

            if (ex.InnerException != null)
            {
                // Called first with level 1 for the direct inner exception. Recursion continues
                // while the level is below 9, then writes the limit line in place of a tenth
                // entry.
                if (nestingLevel < 9)
                {
                    builder.AppendLine(GetInnerExceptionMessage(ex.InnerException, nestingLevel + 1));
                }
                else
                {
                    builder.AppendLine("Limit of inner exception reporting reached.");
                }
            }

            return builder.ToString();
        }
    }
}
