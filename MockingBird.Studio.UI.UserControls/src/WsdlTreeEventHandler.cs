/*
 * Defines the event signature and arguments raised when a command is chosen on the WSDL tree's
 * context menu, carrying the tree level, the item name and the chosen CommandAction. Also declares
 * the menu item that remembers its CommandAction, and the enum of tree levels.
 */
using System;
using MockingBird.Studio.UI.UserControls.Model;
using System.Windows.Forms;
using System.ServiceModel.Description;
using System.ServiceModel;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;
using System.Drawing;

namespace MockingBird.Studio.UI.UserControls
{
    public delegate void WsdlTreeEventHandler(object sender, WsdlTreeEventArgs e);

    public class WsdlTreeEventArgs : EventArgs
    {
        /// <summary>
        /// Which wsdl level selected
        /// </summary>
        public WsdlLevel Level { get; set; }

        /// <summary>
        /// Which wsdl item selected / highlighted
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// Which action selected
        /// </summary>
        public CommandAction Command { get; set; }
    }

    //Inherits from System.Windows.Forms.ToolStripMenuItem
    internal class WsdlContextMenuItem : ToolStripMenuItem
    {
        internal WsdlContextMenuItem()
            : base()
        {

        }

        /// <summary>
        /// The setter is private, so the command fixed at construction is the one a click maps back
        /// to.
        /// </summary>
        internal CommandAction Command { get; private set; }

        internal WsdlContextMenuItem(CommandAction sourceCommand, Size controlSize)
            : this()
        {
            Command = sourceCommand;
            // Name takes CommandName and Text takes DisplayName; the command's Action is not used
            // by the item.
            this.Name = sourceCommand.CommandName;
            this.Text = sourceCommand.DisplayName;
            this.Size = controlSize;
        }
    }
}

namespace MockingBird.Studio.UI.UserControls.Model
{
    /// <summary>
    /// Values run from Service at 0 to MessagePartItem at 4, in the same order as the command lists
    /// in WsdlDocumentCommands.
    /// </summary>
    public enum WsdlLevel
    {
        Service = 0,
        Operation = 1,
        Message = 2,
        MessagePart = 3,
        MessagePartItem = 4
    }
}
