/*
 * Writes each request or response XML message to its own file under the endpoint's log folder.
 * LogMessage runs a fixed sequence: store the context and message, resolve the application
 * configuration if none was set, let the subclass pick the folder category, create the folder, let
 * the subclass build the file name, then write the file. The two concrete loggers differ only in
 * the category folder, "requests" or "responses".
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using MockingBird.Common.Infrastructure.DependencyResolution;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Framework.Interfaces;
using Unity;

namespace MockingBird.Simulator.Framework.Persistence
{
    /// <summary>
    /// Per-call data is held in instance fields set by LogMessage, and the folder and file name
    /// steps read them in order.
    /// </summary>
    public abstract class MessageFileLoggerBase : IMessageLogger
    {
        protected ILogger logger;
        protected IExecutionContext context;
        protected string workingFolder;
        protected string workingFileName;
        protected XmlDocument message;
        protected string messageName;

        protected abstract void SetWorkingFolder();
        protected abstract void SetWorkingFileName();
        /// <summary>
        /// Set by the caller or resolved lazily from the default dependency container on first use.
        /// </summary>
        public ApplicationConfiguration AppConfig { get; set; }

        public MessageFileLoggerBase(ILogger logger)
        {
            this.logger = logger;
        }

        public void LogMessage(IExecutionContext executionContext, XmlDocument messageToLog)
        {
            context = executionContext; // context will know the endpoint name. This dictates the sub-folder for the message
            message = messageToLog;
            // Must run before SetWorkingFolder, because BuildWorkingFolder reads
            // AppConfig.EndpointsRoot.
            InitAppConfiguration();
            SetWorkingFolder();
            CreateWorkingFolder();
            SetWorkingFileName();
            PersistMessage();
        }

        protected void BuildWorkingFolder(string messageCategory)
        {
            // Path layout is EndpointsRoot/<Endpoint>/logs/<category>/<Endpoint>. For example,
            // endpoint "Orders" logging requests writes under ".../Orders/logs/requests/Orders".
            var endpointFolder = Path.Combine(AppConfig.EndpointsRoot, context.EndpointName);
            var logsFolder = Path.Combine(endpointFolder, "logs");
            workingFolder = Path.Combine(logsFolder, messageCategory);
            workingFolder = Path.Combine(workingFolder, context.EndpointName);
        }

        protected void BuildWorkingFileName(string prefix)
        {
            // Format "yyyyMMdd_hhmmssfff" uses "hh", the 12-hour clock, with milliseconds last.
            string dateTimeString = DateTime.Now.ToString("yyyyMMdd_hhmmssfff");
            // The GUID keeps names distinct when several messages are logged in the same
            // millisecond, e.g. "Orders_<timestamp>_<guid>.xml".
            string fileName = $"{context.EndpointName}_{dateTimeString}_{Guid.NewGuid()}.xml";
            workingFileName = Path.Combine(workingFolder, fileName);
        }

        private void InitAppConfiguration()
        {
            if (AppConfig is null)
            {
                AppConfig = DependencyResolver.DefaultContainer.Resolve<ApplicationConfiguration>();
            }
        }

        private void CreateWorkingFolder()
        {
            if (!Directory.Exists(workingFolder))
            {
                // CreateDirectory also creates any missing parent folders along the path.
                Directory.CreateDirectory(workingFolder);
            }
        }

        private void PersistMessage()
        {
            logger.Log("MessageFileLoggerBase : PersistMessage()");
            // This XmlTextWriter constructor creates the file or truncates an existing one, and
            // writes the document as UTF-8.
            XmlTextWriter textWriter = new XmlTextWriter(workingFileName, Encoding.UTF8);
            message.WriteTo(textWriter);
            textWriter.Close();
        }
    }

    public class ResponseMessageFileLogger : MessageFileLoggerBase, IResponseMessageLogger
    {
        public ResponseMessageFileLogger(ILogger logger)
            : base(logger) 
        {
            logger.LogInfo("ResponseMessageFileLogger : Constructor");
        }
        protected override void SetWorkingFolder()
        {
            BuildWorkingFolder("responses");
        }

        protected override void SetWorkingFileName()
        {
            BuildWorkingFileName(string.Empty);
        }
    }

    public class RequestMessageFileLogger : MessageFileLoggerBase, IRequestMessageLogger
    {
        public RequestMessageFileLogger(ILogger logger)
            : base(logger)
        {
            logger.LogInfo("RequestMessageFileLogger : Constructor");
        }
        protected override void SetWorkingFolder()
        {// based on endpoint
            BuildWorkingFolder("requests");
        }

        protected override void SetWorkingFileName()
        {
            BuildWorkingFileName(string.Empty);
        }
    }
}
