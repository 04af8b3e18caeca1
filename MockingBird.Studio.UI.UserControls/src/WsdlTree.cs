/*
 * Shows a service description as a Windows Forms tree, with the service at the root, one child per
 * operation, and under each operation its input message and, unless the operation is one-way, its
 * output message. LoadTree turns a ServiceDefinition into a WsdlDocument, stores it with the
 * command sets, removes any previously shown service, builds the nodes, then adds and expands
 * them. Right-clicking a node maps its depth to a WsdlLevel and fills the shared context menu with
 * that level's commands. Picking a menu item is converted into WsdlTreeEventArgs and raised
 * through WsdlMenuClicked.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MockingBird.Studio.UI.UserControls.Model;
using MockingBird.Studio.UI.UserControls.ModelBuilders;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;

#endregion

namespace MockingBird.Studio.UI.UserControls
{
    public class WsdlTree : UserControl
    {
        private List<TreeNode> operationNodes;
        private TreeNode serviceNode;
        /// <summary>
        /// Becomes true once a service node has been displayed, so only later loads clear the tree.
        /// </summary>
        private bool wsdlTreeContainsService;
        /// <summary>
        /// Per-level command lists stored by the last load and read on each right-click to fill the
        /// context menu.
        /// </summary>
        private MockingBird.Studio.UI.UserControls.Model.WsdlDocumentCommands wsdlDocumentCommands;
        /// <summary>
        /// Document from the last load; the message-name getters read it, so they need LoadTree to
        /// have run first.
        /// </summary>
        private MockingBird.Studio.UI.UserControls.Model.WsdlDocument wsdlDocument;
        private IContainer components;
        private ToolStripMenuItem mnuGenerateSample;
        private WsdlContextMenu wsdlContextMenu;
        private TreeView tvwWsdl;
        public event WsdlTreeEventHandler WsdlMenuClicked;

        public WsdlTree()
        {
            InitializeComponent();
            wsdlTreeContainsService = false;
        }

        /// <summary>
        /// Exposes the TreeView itself, so callers can change nodes or selection directly.
        /// </summary>
        public TreeView InnerTree
        {
            get { return tvwWsdl; }
        }

        /// <summary>
        /// Can be called again with another definition; each call replaces the displayed service
        /// rather than adding a second root.
        /// </summary>
        public void LoadTree(ServiceDefinition serviceDefinition, WsdlDocumentCommands documentCommands)
        {
            var builder = new WsdlDocumentBuilder();
            var wsdlDocument = builder.BuildWsdlFromServiceDefinition(serviceDefinition);
            LoadTreeWithWsdl(wsdlDocument, documentCommands);
        }


        /// <summary>
        /// Yields one name per operation in document order, including one-way operations, which
        /// still have an input.
        /// </summary>
        public List<string> GetRequestMessageNames()
        {
            var requestMessageNames = new List<string>();
            foreach (var wsdlOperation in wsdlDocument.Operations)
            {
                requestMessageNames.Add(wsdlOperation.InputMessage.MessageName);
            }

            return requestMessageNames;
        }

        /// <summary>
        /// One-way operations are skipped, so three operations with one one-way give two names.
        /// </summary>
        public List<string> GetResponseMessageNames()
        {
            var responseMessageNames = new List<string>();
            foreach (var wsdlOperation in wsdlDocument.Operations)
            {
                if (!wsdlOperation.IsOneWay)
                {
                    responseMessageNames.Add(wsdlOperation.OutputMessage.MessageName);
                }
            }

            return responseMessageNames;
        }


        #region Private methods

        /// <summary>
        /// The fields must be set before building, because the build methods read wsdlDocument.
        /// Clearing must come before DisplayTree so the old service node is gone before the new one
        /// is added.
        /// </summary>
        private void LoadTreeWithWsdl(WsdlDocument targetWsdlDocument, WsdlDocumentCommands documentCommands)
        {
            wsdlDocument = targetWsdlDocument;
            wsdlDocumentCommands = documentCommands;
            ClearTree();
            BuildServiceNode();
            BuildOperationNodes();
            DisplayTree();
        }

        private void ClearTree()
        {
            if (wsdlTreeContainsService)
                tvwWsdl.Nodes.Clear();
        }

        /// <summary>
        /// Raises the event only when a handler is attached. Subclasses can override this to react
        /// before or instead of raising it.
        /// </summary>
        protected virtual void OnWsdlMenuClicked(WsdlTreeEventArgs e)
        {
            if (WsdlMenuClicked != null)
                WsdlMenuClicked(this, e);
        }

        private void BuildServiceNode()
        {
            serviceNode = new TreeNode();
            serviceNode.Name = wsdlDocument.Service.ServiceName;
            serviceNode.Text = wsdlDocument.Service.ServiceName;
        }

        private void BuildOperationNodes()
        {
            foreach (var wsdlOp in wsdlDocument.Operations)
            {
                var opNode = BuildOperationNode(wsdlOp);
                serviceNode.Nodes.Add(opNode);
            }
        }

        /// <summary>
        /// Parent.Refresh requires the control to already sit inside a container when LoadTree is
        /// called. The flag set here lets the next load clear this node.
        /// </summary>
        private void DisplayTree()
        {
            tvwWsdl.Nodes.Add(serviceNode);
            tvwWsdl.ExpandAll();
            wsdlTreeContainsService = true;

            Parent.Refresh();
        }

        /// <summary>
        /// The input message is always the first child. The output message becomes the second child
        /// only for two-way operations.
        /// </summary>
        private TreeNode BuildOperationNode(WsdlOperation wsdlOp)
        {
            var operationNode = new TreeNode();
            operationNode.Name = wsdlOp.OperationName;
            operationNode.Text = wsdlOp.OperationName;
            var inputMessageNode = BuildMessageNode(wsdlOp.InputMessage);
            operationNode.Nodes.Add(inputMessageNode);

            if (!wsdlOp.IsOneWay)
            {
                var outputMessageNode = BuildMessageNode(wsdlOp.OutputMessage);
                operationNode.Nodes.Add(outputMessageNode);
            }

            return operationNode;
        }

        private TreeNode BuildMessageNode(WsdlMessage msg)
        {
            var messageNode = new TreeNode();
            messageNode.Name = msg.MessageName;
            messageNode.Text = msg.MessageName;

            return messageNode;
        }

        /// <summary>
        /// TreeNode.Level is 0 for the service, 1 for an operation and 2 for a message. It is cast
        /// straight to WsdlLevel, so the menu chosen depends on that enum's numeric values.
        /// </summary>
        private void HandleWsdlNodeSelection(TreeNode selectedNode, int nodeLevel, Point menuDisplayPoint)
        {
            var wsdlNodeLevel = (WsdlLevel) nodeLevel;

            ShowMenuForWsdlNode(selectedNode.Name, wsdlNodeLevel, menuDisplayPoint);
        }

        /// <summary>
        /// The menu is emptied first so items from the previously clicked node never linger. A
        /// level whose command list is empty, or a value matching no case, shows no menu at all.
        /// </summary>
        private void ShowMenuForWsdlNode(string itemName, WsdlLevel level, Point menuDisplayPoint)
        {
            wsdlContextMenu.Clear();

            switch (level)
            {
                case WsdlLevel.Service:

                    if (wsdlDocumentCommands.ServiceCommands.Count > 0)
                    {
                        wsdlContextMenu.BuildUp(level, itemName, wsdlDocumentCommands.ServiceCommands);
                        wsdlContextMenu.Show(tvwWsdl, menuDisplayPoint);
                    }

                    break;


                case WsdlLevel.Operation:

                    if (wsdlDocumentCommands.OperationCommands.Count > 0)
                    {
                        wsdlContextMenu.BuildUp(level, itemName, wsdlDocumentCommands.OperationCommands);
                        wsdlContextMenu.Show(tvwWsdl, menuDisplayPoint);
                    }

                    break;

                case WsdlLevel.Message:

                    if (wsdlDocumentCommands.MessageCommands.Count > 0)
                    {
                        wsdlContextMenu.BuildUp(level, itemName, wsdlDocumentCommands.MessageCommands);
                        wsdlContextMenu.Show(tvwWsdl, menuDisplayPoint);
                    }

                    break;

                case WsdlLevel.MessagePart:

                    if (wsdlDocumentCommands.MessagePartCommands.Count > 0)
                    {
                        wsdlContextMenu.BuildUp(level, itemName, wsdlDocumentCommands.MessagePartCommands);
                        wsdlContextMenu.Show(tvwWsdl, menuDisplayPoint);
                    }

                    break;

                case WsdlLevel.MessagePartItem:

                    if (wsdlDocumentCommands.MessagePartItemCommands.Count > 0)
                    {
                        wsdlContextMenu.BuildUp(level, itemName, wsdlDocumentCommands.MessagePartItemCommands);
                        wsdlContextMenu.Show(tvwWsdl, menuDisplayPoint);
                    }

                    break;
            }
        }

        /// <summary>
        /// WsdlContextMenu translates the clicked item, built for a level and item name in BuildUp,
        /// into event arguments for subscribers.
        /// </summary>
        private void HandleContextMenuClick(ToolStripItemClickedEventArgs e)
        {
            var args = wsdlContextMenu.ConvertItemClickEvent(e);
            OnWsdlMenuClicked(args);
        }

        #endregion

        #region CLick Events

        #region Wsdl Tree

        /// <summary>
        /// Disposes designer-created components along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvwWsdl = new System.Windows.Forms.TreeView();
            this.mnuGenerateSample = new System.Windows.Forms.ToolStripMenuItem();
            this.wsdlContextMenu = new MockingBird.Studio.UI.UserControls.WsdlContextMenu();
            this.SuspendLayout();
            // 
            // tvwWsdl
            // 
            this.tvwWsdl.ContextMenuStrip = this.wsdlContextMenu;
            this.tvwWsdl.Font = new System.Drawing.Font("MS Reference Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvwWsdl.Location = new System.Drawing.Point(8, 3);
            this.tvwWsdl.Name = "tvwWsdl";
            this.tvwWsdl.Size = new System.Drawing.Size(381, 492);
            this.tvwWsdl.TabIndex = 0;
            this.tvwWsdl.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwWsdl_NodeMouseClick);
            // 
            // wsdlContextMenu
            // 
            this.wsdlContextMenu.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.wsdlContextMenu.Name = "wsdlContextMenu";
            this.wsdlContextMenu.Size = new System.Drawing.Size(153, 26);
            this.wsdlContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.wsdlContextMenu_ItemClicked);
            this.wsdlContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.wsdlContextMenu_Opening);
            // 
            // mnuGenerateSample
            // 
            this.mnuGenerateSample.Name = "mnuGenerateSample";
            this.mnuGenerateSample.Size = new System.Drawing.Size(32, 19);
            // 
            // WsdlTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tvwWsdl);
            this.Name = "WsdlTree";
            this.Size = new System.Drawing.Size(396, 506);
            this.ResumeLayout(false);

        }

        #endregion



        #endregion Component Designer generated code

        #endregion CLick Events

        #region WsdlTree clickevents

        /// <summary>
        /// TreeNodeMouseClickEventArgs derives from MouseEventArgs, so node clicks reuse the
        /// mouse-up logic.
        /// </summary>
        private void tvwWsdl_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            tvwWsdl_MouseUp(sender, e);
        }

        private void tvwWsdl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Selecting the node under the pointer makes a right-click also change the
                // selection. The same coordinates, relative to the tree, place the menu, since it
                // is shown against tvwWsdl.
                tvwWsdl.SelectedNode = tvwWsdl.GetNodeAt(e.X, e.Y);

                if (tvwWsdl.SelectedNode != null)
                {
                    HandleWsdlNodeSelection(tvwWsdl.SelectedNode, tvwWsdl.SelectedNode.Level, e.Location);
                }
            }
        }

        #endregion WsdlTree clickevents

        private void wsdlContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            HandleContextMenuClick(e);
        }

        private void wsdlContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // The tree opens its menu on any right-click; off the nodes it would still hold the
            // last node's commands.
            e.Cancel = tvwWsdl.GetNodeAt(tvwWsdl.PointToClient(Cursor.Position)) == null;
        }
    }
}
