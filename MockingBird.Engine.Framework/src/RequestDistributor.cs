/*
 * Routes one request to a message handler. The constructor requires a context and a logger, and
 * ProcessRequest obtains a handler for the request URI from a dispenser, hands it the logger and
 * lets it process the context. The dispenser and the handler can be injected beforehand; otherwise
 * they are created on first use and reused by later calls on the same instance. An
 * ApplicationConfigurationException from the handler is logged as fatal and rethrown, while other
 * exceptions pass through without being logged here.
 */
using System;
using MockingBird.Engine.Framework.Core;
using MockingBird.Engine.Framework.Handlers;
using MockingBird.Common.Infrastructure.Logging;
using MockingBird.Engine.Framework.Exceptions;

namespace MockingBird.Engine.Framework
{
    public class RequestDistributor : IRequestDistributor
    {
        #region Private Fields

        private OperationContext context;
        private ILogger logger;
        private IMessageHandler messageHandler;
        private IHandlerDispenser dispenser;

        #endregion

        #region Public Properties

        public OperationContext Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <summary>
        /// Write-only, so a handler can be injected in place of the one the dispenser would pick.
        /// </summary>
        public IMessageHandler MessageHandler
        {
            set { messageHandler = value; }
        }

        public IHandlerDispenser Dispenser
        {
            get { return dispenser; }
            set { dispenser = value; }
        }


        public virtual ILogger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        #endregion


        #region Construction & Initialization

        public RequestDistributor(OperationContext context, ILogger logger)
        {
            if (context == null)
            {
                String message = "OperationContext Is Null";
                ArgumentNullException argEx = new ArgumentNullException(message);
                // This runs before the logger null check below, so it logs only where a logger
                // was supplied.
                logger?.LogError(message,argEx);
                throw argEx;
            }

            if (logger == null)
            {
                String message = "Logger Is Null";
                ArgumentNullException argEx = new ArgumentNullException(message);
                throw argEx;
            }

            this.context = context; 
            this.logger = logger;
        }
        #endregion

        #region Public Methods

        public void ProcessRequest()
        {
            
                String uri = context.Uri.AbsoluteUri;
                logger.Log("RequestDistributor:Process Request");
                logger.Log(uri);

                if (dispenser == null)//where a dispenser has been injected, keep it.
                {
                    // The dispenser is built from the context current at this first call and kept
                    // afterwards, even if Context is later replaced.
                    dispenser = new HandlerDispenser(context);
                }

                if (messageHandler==null)
                {
                    MessageHandler = dispenser.GetHandler(uri);
                }

                // The logger is assigned on every call before HandleMessage, which logs from its
                // first step; a handler made without a logger relies on this.
                messageHandler.Logger = Logger;

                try
                {
                    
                    messageHandler.HandleMessage(context);
                    
                }
                catch(ApplicationConfigurationException ex)
                {
                    LogException(ex);
                    throw;
                }

            

        }

        #endregion


        private void LogException(Exception e)
        {
            Logger.LogFatal("Request Distributor: An exception occurred in your application", e);
        }
    }
}
