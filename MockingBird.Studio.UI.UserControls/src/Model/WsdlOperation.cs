/*
 * Models one WCF operation for the tree. Load copies its name and one-way flag and keeps the
 * source description; the messages are attached afterwards by WsdlDocumentBuilder.
 */
using System.ServiceModel.Description;
using System.ServiceModel;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;

namespace MockingBird.Studio.UI.UserControls.Model
{
    public class WsdlOperation
    {
        public string OperationName { get; set; }

        public bool IsOneWay { get; set; }

        public WsdlMessage InputMessage { get; set; }

        /// <summary>
        /// Stays null for one-way operations, because the builder only creates it when IsOneWay is
        /// false.
        /// </summary>
        public WsdlMessage OutputMessage { get; set; }

        public OperationDescription Operation { get; set; }

        public void Load(OperationDescription sourceOp)
        {
            OperationName = sourceOp.Name;
            IsOneWay = sourceOp.IsOneWay;
            Operation = sourceOp;
        }
    }

}
