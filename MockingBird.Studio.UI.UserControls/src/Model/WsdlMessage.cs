/*
 * Wraps a WCF MessageDescription for display. Load keeps the original description and fills the
 * name, namespace, qualified name and action through ServiceDefinition's static helpers and the
 * description itself.
 */
using System;
using System.Xml;
using System.ServiceModel.Description;
using System.ServiceModel;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;

namespace MockingBird.Studio.UI.UserControls.Model
{
    public class WsdlMessage
    {
        /// <summary>
        /// wsdl:message name attribute
        /// </summary>
        public string MessageName { get; set; }

        public string MessageNamespace { get; set; }
        public XmlQualifiedName MessageQName { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// Load never sets MessageType, so a message built by Load alone has it null.
        /// </summary>
        public Type MessageType { get; set; }
        public MessageDescription Message { get; set; }

        public void Load(MessageDescription sourceMsg)
        {
            Message = sourceMsg;
            MessageName = ServiceDefinition.GetMessageName(sourceMsg);
            MessageNamespace = ServiceDefinition.GetMessageNamespace(sourceMsg);
            MessageQName = ServiceDefinition.GetMessageQName(sourceMsg);
            // Action is read straight from sourceMsg, so a null description cannot be loaded.
            Action = sourceMsg.Action;
        }
    }
}
