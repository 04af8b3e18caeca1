/*
 * Object model that XmlSerializer maps to and from one endpoint's configuration file. The root
 * holds the WSDL reference, the control settings that pick an operation inference strategy, two
 * key-to-operation maps, and the list of operations. Every type here is placed in one XML
 * namespace, so elements in the file must carry that namespace to bind. Each operation has a
 * response strategy and a single response item, and the XML element name of that item decides its
 * concrete type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MockingBird.Simulator.Framework.Configuration
{
    /// <summary>
    /// One endpoint's configuration file, as HandlerConfiguration.xsd describes it.
    /// </summary>
    [XmlRoot(Namespace = HandlerConfiguration.XmlNamespace, IsNullable = false)]
    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public class HandlerConfiguration
    {
        /// <summary>
        /// Shared by every XmlRoot and XmlType attribute in this file; the serializer rejects a
        /// root element in any other namespace.
        /// </summary>
        public const string XmlNamespace = "urn:mockingbird.engine.business.configuration:handlerconfiguration";

        public string Wsdl { get; set; }

        public HandlerConfigurationControlSettings ControlSettings { get; set; }

        /// <summary>
        /// Each map is written as a wrapper element named after the property, holding Entry
        /// children; a null list writes no wrapper.
        /// </summary>
        [XmlArrayItem("Entry", IsNullable = false)]
        public List<OperationMapEntryType> SoapActionOperationMap { get; set; }

        [XmlArrayItem("Entry", IsNullable = false)]
        public List<OperationMapEntryType> RequestRootElementOperationMap { get; set; }

        [XmlArrayItem("Operation", IsNullable = false)]
        public List<OperationType> Operations { get; set; }
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public class HandlerConfigurationControlSettings
    {
        public OperationInferenceStrategy OperationInferenceStrategy { get; set; }
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public class OperationMapEntryType
    {
        public string Key { get; set; }

        public string OperationName { get; set; }
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public class OperationType
    {
        public string Name { get; set; }

        public string SoapAction { get; set; }

        public ResponseStrategyType ResponseStrategy { get; set; }

        /// <summary>
        /// A ResponseType (Default, Xslt) or an XPathBasedResponsesType (XPath); None has no item.
        /// </summary>
        [XmlElement("Static", typeof(ResponseType))]
        [XmlElement("XPathBasedResponses", typeof(XPathBasedResponsesType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        /// <summary>
        /// Never written as an element of its own; on read the serializer sets it to the element
        /// name found for Item, and on write it uses it to choose that name, so code that builds an
        /// operation must set it to match Item's type.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public class ResponseType
    {
        public string FileName { get; set; }

        public ResponseBehaviourType ResponseBehaviour { get; set; }

        public ErrorType ErrorType { get; set; }
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public class XPathBasedResponsesType
    {
        /// <summary>
        /// With XmlElement and no XmlArray, each XPathBasedResponse element repeats directly inside
        /// XPathBasedResponses, with no extra wrapper.
        /// </summary>
        [XmlElement("XPathBasedResponse")]
        public List<XPathBasedResponseType> XPathBasedResponse { get; set; }
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public class XPathBasedResponseType
    {
        public string Expression { get; set; }

        public string Result { get; set; }

        /// <summary>
        /// Holds the response that belongs to this expression and its Result value.
        /// </summary>
        public ResponseType Response { get; set; }
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public enum OperationInferenceStrategy
    {
        SoapAction,
        QueryString,
        SoapActionOperationMap,
        RequestRootElementOperationMap
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public enum ResponseStrategyType
    {
        Default,
        XPath,
        Xslt,
        None
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public enum ResponseBehaviourType
    {
        Static,
        Error
    }

    [XmlType(Namespace = HandlerConfiguration.XmlNamespace)]
    public enum ErrorType
    {
        None,
        SoapFault,
        Timeout,
        UndefinedOperation
    }

    /// <summary>
    /// IncludeInSchema false keeps this helper enum out of generated schemas; its two values name
    /// the two element choices declared on Item.
    /// </summary>
    [XmlType(Namespace = HandlerConfiguration.XmlNamespace, IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        Static,
        XPathBasedResponses
    }
}
