/*
 * Converts a ServiceDefinition into the WsdlDocument model. It fills the service summary first,
 * then adds one WsdlOperation per operation with its input message and, for two-way operations,
 * its output message, and finally attaches the schema set. The private steps share the
 * serviceDefinition and wsdlDoc fields instead of taking parameters, so they only work after
 * BuildWsdlFromServiceDefinition has stored the target definition.
 */
using System.Collections.Generic;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;
using System.ServiceModel.Description;
using MockingBird.Studio.UI.UserControls.Model;
using System.Xml.Schema;
using System.ServiceModel;

namespace MockingBird.Studio.UI.UserControls.ModelBuilders
{
    /// <summary>
    /// The following steps drill down the WCF service definition to create the parts of the WsdlDocument
    /// 
    /// 1. WsdlDocument
    /// 2. WsdlService
    /// 3. WsdlOperation
    /// 4. WsdlMessage
    /// </summary>
    public class WsdlDocumentBuilder
    {
        /// <summary>
        /// Created once per builder and returned by reference, so a second build on the same
        /// builder appends to the same Operations list and returns the same object.
        /// </summary>
        private WsdlDocument wsdlDoc;
        private ServiceDefinition serviceDefinition;

        public WsdlDocumentBuilder()
        {
            wsdlDoc = new WsdlDocument();
            wsdlDoc.Operations = new List<WsdlOperation>();
            // Replaced by the argument at the start of every build.
            serviceDefinition = new ServiceDefinition();
        }

        public WsdlDocument BuildWsdlFromServiceDefinition(ServiceDefinition targetServiceDefinition)
        {
            // Must come first, because BuildServiceElement and the loop read this field.
            serviceDefinition = targetServiceDefinition;

            //Build Service Element
            BuildServiceElement();

            //Create wsdl:operations
            foreach (OperationDescription operationDesc in serviceDefinition.Operations)
            {
                BuildOperationElement(operationDesc);

            }

            // Assigned last; the schema set is taken from the definition as it is, not built here.
            wsdlDoc.WsdlSchemaSet = serviceDefinition.SchemaSet;

            return wsdlDoc;
        }

        private void BuildServiceElement()
        {
            //2. Service Element
            wsdlDoc.Service = new WsdlService();
            wsdlDoc.Service.Load(serviceDefinition);
        }

        private void BuildOperationElement(OperationDescription sourceOp)
        {
            //3. Operation Element
            WsdlOperation wsdlOperation = new WsdlOperation();
            wsdlOperation.Load(sourceOp);

            // WCF Input message
            MessageDescription wcfInputMsg = ServiceDefinition.FindOperationMessage(sourceOp, MessageDirection.Input);
            wsdlOperation.InputMessage = new WsdlMessage();
            wsdlOperation.InputMessage.Load(wcfInputMsg);

            // Output Message (if any)
            MessageDescription wcfOutputMsg = null;
            // Only two-way operations get an output lookup. For example, a definition with three
            // operations, one of them one-way, gives three WsdlOperations but only two
            // OutputMessages.
            if (!wsdlOperation.IsOneWay)
            {
                wcfOutputMsg = ServiceDefinition.FindOperationMessage(sourceOp, MessageDirection.Output);
                wsdlOperation.OutputMessage = new WsdlMessage();
                wsdlOperation.OutputMessage.Load(wcfOutputMsg);
            }

            // Operations are added in the order the definition enumerates them.
            wsdlDoc.Operations.Add(wsdlOperation);

        }



    }
}
