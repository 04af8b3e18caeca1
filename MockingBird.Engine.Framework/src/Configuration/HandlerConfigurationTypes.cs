/*
 * XmlSerializer-mapped types for an endpoint's handler configuration, each placed in the
 * handlerconfiguration namespace so its names match the configuration XML. An operation pairs a
 * name with a strategy that decides which kind of Item it carries. A ResponseType names a file and
 * a behaviour, and ErrorType chooses between a fault and a timeout. The XPath strategy instead
 * lists candidates, each with an expression, an expected result and its own response.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MockingBird.Engine.Framework.Configuration
{
    // The parts of HandlerConfiguration, in the namespace of its XML.

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public class HandlerConfigurationControlSettings
    {
        /// <summary>
        /// Written in the XML as the text of an enum member name; XmlSerializer rejects text that
        /// is not one of the names.
        /// </summary>
        public HandlerConfigurationControlSettingsOperationNameInferenceStrategy OperationNameInferenceStrategy { get; set; }
    }

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public enum HandlerConfigurationControlSettingsOperationNameInferenceStrategy
    {
        SoapAction,
        QueryString
    }

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public class OperationType
    {
        public string Name { get; set; }

        public ResponseStrategyType ResponseStrategy { get; set; }

        /// <summary>
        /// A ResponseType (Default) or an XPathBasedResponsesType (XPath); None has no item.
        /// </summary>
        [XmlElement("Response", typeof(ResponseType))]
        [XmlElement("XPathBasedResponses", typeof(XPathBasedResponsesType))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public class ResponseType
    {
        public string FileName { get; set; }

        public ResponseBehaviourType ResponseBehaviour { get; set; }

        public ErrorType ErrorType { get; set; }
    }

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public class XPathBasedResponsesType
    {
        /// <summary>
        /// With XmlElement, each candidate appears as a repeated XPathBasedResponse element
        /// directly under XPathBasedResponses, rather than inside an extra wrapping element.
        /// </summary>
        [XmlElement("XPathBasedResponse")]
        public List<XPathBasedResponseType> XPathBasedResponse { get; set; }
    }

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public class XPathBasedResponseType
    {
        /// <summary>
        /// Expression and Result form the candidate's test; the handler evaluates the expression
        /// over the request Body, and the first candidate that matches supplies its Response.
        /// </summary>
        public string Expression { get; set; }

        public string Result { get; set; }

        public ResponseType Response { get; set; }
    }

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public enum ResponseStrategyType
    {
        /// <summary>
        /// Default has the value 0, so an operation whose ResponseStrategy element is missing
        /// deserializes as Default.
        /// </summary>
        Default,
        XPath,
        None
    }

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public enum ResponseBehaviourType
    {
        Standard,
        Error,
        Variable
    }

    [XmlType(Namespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration")]
    public enum ErrorType
    {
        /// <summary>
        /// None has the value 0, so a response without an ErrorType element gets None.
        /// </summary>
        None,
        SoapFault,
        Timeout
    }
}
