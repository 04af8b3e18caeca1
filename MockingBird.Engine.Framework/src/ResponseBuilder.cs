/*
 * The file name is checked at construction. BuildResponse loads the file again on every call, so
 * changes to the file show in the next response without a new builder.
 */
using System;
using System.Xml;
using MockingBird.Common.Infrastructure.Helpers;
using MockingBird.Common.Infrastructure.Logging;

namespace MockingBird.Engine.Framework
{
    /// <summary>
    /// Builds a SOAP 1.1 envelope around the body element held in a response file.
    /// </summary>
    public class ResponseBuilder : IResponseBuilder
    {
        private readonly string responseFileName;
        private readonly ILogger logger;

        public ResponseBuilder(string responseFile, ILogger logger)
        {
            if (String.IsNullOrEmpty(responseFile))
            {
                String message = "responseFile is null or empty.";
                ArgumentNullException argEx = new ArgumentNullException(message);
                // The error is logged before it is thrown, so a missing file name shows in the log
                // even when a caller catches the exception.
                logger.LogError(message, argEx);
                throw argEx;
            }
            responseFileName = responseFile;
            this.logger = logger;
        }

        public XmlDocument BuildResponse()
        {
            logger.Log("ResponseBuilder:BuildResponse() from " + responseFileName);
            XmlDocument body = new XmlDocument();
            // With no resolver, external DTDs and entities that the file refers to are not
            // fetched.
            body.XmlResolver = null;
            body.Load(responseFileName);
            // The file's root element becomes the only child of soap:Body.
            return XmlHelper.WrapInSoapEnvelope(body.DocumentElement);
        }
    }
}
