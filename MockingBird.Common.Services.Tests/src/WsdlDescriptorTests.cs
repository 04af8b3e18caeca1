/*
 * Checks that WsdlDescriptor reads a WSDL document supplied through an IWsdlRetriever and exposes
 * its service name, endpoints, bindings, interfaces, operations and schemas. Each positive test
 * first calls SetupValidDescriptor, which loads the WSDL file named in app settings and hands it
 * to the descriptor through a Moq retriever. Expected values also come from app settings, so the
 * config file and the WSDL must agree. The schema test writes sample request and response
 * instances to disk from the descriptor's schema set.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using MbUnit.Framework;
using Moq;
using MockingBird.Common.Services.Wsdl;
using XmlTools.InstanceGenerator.Engine;

namespace MockingBird.Common.Services.Tests
{
  [TestFixture]
  public class WsdlDescriptorTests
  {
    [Test]
    public void ShouldReturnExceptionIfRetrieverIsNull()
    {
      Assert.Throws<ArgumentNullException>(() => new WsdlDescriptor(null));
    }

    [Test]
    public void ShouldReturnExceptionIfWsdlIsNull()
    {
      var mockRetriever = new Mock<IWsdlRetriever>();
      // The lambda form of Returns makes GetWsdl yield null, which the constructor must reject;
      // VerifyAll then confirms the constructor actually called GetWsdl.
      mockRetriever.Expect(x => x.GetWsdl()).Returns(() => null);
      Assert.Throws<InvalidDataException>(() => new WsdlDescriptor(mockRetriever.Object));
      mockRetriever.VerifyAll();
    }

    [Test]
    public void ShouldReturnServiceName()
    {
      SetupValidDescriptor();
      string expectedServiceName = ConfigurationManager.AppSettings["exp_service_name"];
      Assert.AreEqual(expectedServiceName, descriptor.ServiceName);
    }

    [Test]
    public void ShouldReturnEndpointInfo()
    {
      SetupValidDescriptor();
      // The configured WSDL must declare exactly one endpoint for the index-0 lookups below to
      // mean anything.
      Assert.AreEqual(1, descriptor.Endpoints.Count);
      Assert.AreEqual(expEndpointName, descriptor.Endpoints[0].Name);
      Assert.AreEqual(expEndpointBindingName, descriptor.Endpoints[0].BindingName);
      Assert.AreEqual(expEndpointAddress, descriptor.Endpoints[0].Address);
    }

    [Test]
    public void ShouldReturnBindingInfo()
    {
      SetupValidDescriptor();
      Assert.IsNotNull(descriptor.Bindings[expEndpointBindingName]);
    }

    [Test]
    public void ShouldReturnInterfaceNames()
    {
      SetupValidDescriptor();
      Assert.AreEqual(1, descriptor.InterfaceNames.Count);
      Assert.AreEqual(expInterfaceName, descriptor.InterfaceNames[0]);
    }

    [Test]
    public void ShouldReturnCorrectNumberOfOperations()
    {
      SetupValidDescriptor();
      Assert.AreEqual(expNumOperations, descriptor.Operations.Count);
    }

    [Test]
    public void ShouldReturnListOfOperations()
    {
      SetupValidDescriptor();
      // Only presence is checked, so extra operations still pass; the count test covers the total.
      Assert.IsTrue(descriptor.OperationNames.Contains("Add"));
      Assert.IsTrue(descriptor.OperationNames.Contains("Subtract"));
      Assert.IsTrue(descriptor.OperationNames.Contains("Multiply"));
      Assert.IsTrue(descriptor.OperationNames.Contains("Divide"));
    }

    [Test]
    public void ShouldReturnCorrectMessagesForSpecifiedOperation()
    {
      SetupValidDescriptor();
      var operation = descriptor.GetOperation("Add");
      Assert.IsNotNull(operation);
      Assert.AreEqual("Add", operation.Name);
      Assert.AreEqual("AddMessage", operation.InputMessage.Name);
      Assert.AreEqual("AddResponseMessage", operation.OutputMessage.Name);
    }

    [Test]
    public void ShouldReturnCorrectPartElementNameForGivenOperationMessage()
    {
      SetupValidDescriptor();
      var operation = descriptor.GetOperation("Add");
      // The first part of the input message must name the element Add, the root later used to
      // build request instances.
      Assert.AreEqual("Add", operation.InputMessage.Parts[0].ElementName);
    }

    [Test]
    public void ShouldReturnCorrectSchemaForMessage()
    {
      SetupValidDescriptor();

      var operation = descriptor.GetOperation("Add");
      var addRequestElem = operation.InputMessage.Parts[0].ElementName;
      var addResponseElem = operation.OutputMessage.Parts[0].ElementName;
      var requestNamespace = operation.InputMessage.Parts[0].ElementNamespace;
      var responseNamespace = operation.OutputMessage.Parts[0].ElementNamespace;
      
      // No assertion follows: the test passes when generation for both elements succeeds, and it
      // needs a writable c:\temp folder because the files are written there.
      var writer = new XmlTextWriter(@"c:\temp\add.xml", Encoding.UTF8);
      var qname = new XmlQualifiedName(addRequestElem, requestNamespace);
      var generator = new XmlInstanceGenerator(descriptor.SchemaSet, qname);
      generator.WriteXml(writer);
      writer.Close();

      // The writer is reassigned, so the first one must already be closed to flush add.xml.
      writer = new XmlTextWriter(@"c:\temp\addresponse.xml", Encoding.UTF8);
      qname = new XmlQualifiedName(addResponseElem, responseNamespace);
      generator = new XmlInstanceGenerator(descriptor.SchemaSet, qname);
      generator.WriteXml(writer);
      writer.Close();
    }

    /// <summary>
    /// Each call builds a fresh descriptor, so no test depends on state parsed by another.
    /// </summary>
    void SetupValidDescriptor()
    {
      wsdlDoc = XDocument.Load(wsdlFile);
      var mockRetriever = new Mock<IWsdlRetriever>();
      mockRetriever.Expect(x => x.GetWsdl()).Returns(wsdlDoc);
      descriptor = new WsdlDescriptor(mockRetriever.Object);
    }

    /// <summary>
    /// These initializers read app settings when the fixture is created; a missing
    /// exp_num_operations makes int.Parse throw at that point.
    /// </summary>
    string wsdlFile = ConfigurationManager.AppSettings["wsdl_monolithic_file"];
    string expEndpointName = ConfigurationManager.AppSettings["exp_endpoint_name"];
    string expEndpointBindingName = ConfigurationManager.AppSettings["exp_endpointbinding_name"];
    string expEndpointAddress = ConfigurationManager.AppSettings["exp_endpoint_address"];
    string expInterfaceName = ConfigurationManager.AppSettings["exp_interface_name"];
    int expNumOperations = int.Parse(ConfigurationManager.AppSettings["exp_num_operations"]);

    XDocument wsdlDoc;
    WsdlDescriptor descriptor;
  }
}
