using System;
using System.Collections.Generic;

namespace MockingBird.Studio.UI.UserControls.Model
{
    /*
     * This is the command set/menu items for the Wsdl documents' tree nodes
     */

    public class WsdlDocumentCommands
    {
        //Name and Display name
        public List<CommandAction> ServiceCommands { get; set; }
        /// <summary>
        /// One command list per tree level; the constructor creates them all empty, so a level with
        /// no commands gives an empty menu rather than null.
        /// </summary>
        public List<CommandAction> OperationCommands { get; set; }
        public List<CommandAction> MessageCommands { get; set; }
        public List<CommandAction> MessagePartCommands { get; set; }
        public List<CommandAction> MessagePartItemCommands { get; set; }

        public WsdlDocumentCommands()
        {
            ServiceCommands = new List<CommandAction>();
            OperationCommands = new List<CommandAction>();
            MessageCommands = new List<CommandAction>();
            MessagePartCommands = new List<CommandAction>();
            MessagePartItemCommands = new List<CommandAction>();
        }
    }

    /// <summary>
    /// Command action as &lt;CommandName, DisplayName&gt;
    /// </summary>
    public class CommandAction
    {
        /// <summary>
        /// command name
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// command display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// command action
        /// </summary>
        public string Action { get; set; }
    }

}
