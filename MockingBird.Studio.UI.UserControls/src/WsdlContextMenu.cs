using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using MockingBird.Studio.UI.UserControls.Model;
using System.Drawing;

namespace MockingBird.Studio.UI.UserControls
{
    /// <summary>
    /// Right-click menu rebuilt for each tree node; it remembers the node's level and name so that
    /// a later click can be reported against them.
    /// </summary>
    internal class WsdlContextMenu : ContextMenuStrip
    {
        private WsdlLevel currentLevel;

        private string currentItemName;

        //Constructor
        internal WsdlContextMenu()
            : base()
        {

        }

        internal WsdlContextMenu(IContainer container)
            : base(container)
        {

        }

        #region By-level build up
        
        /// <summary>
        /// Holds the currently built menu items
        /// </summary>
        internal List<WsdlContextMenuItem> MenuItems { get; set; }

        /// <summary>
        /// Clears out the current right-click menu item collection
        /// </summary>
        internal void Clear()
        {
            // Empties only the visible items; MenuItems and the remembered level and name are
            // kept.
            this.Items.Clear();
        }

        /// <summary>
        /// Populates the context menu with dynamically loaded info
        /// as well as the appropriate connections for future actions
        /// </summary>
        /// <param name="level"></param>
        /// <param name="associatedItemName"></param>
        /// <param name="commands"></param>
        internal void BuildUp(WsdlLevel level, string associatedItemName, List<CommandAction> commands)
        {
            // The level and name stored here are what ConvertItemClickEvent reports, so they must
            // be set before the menu is shown.
            currentLevel = level;
            currentItemName = associatedItemName;

            MenuItems = new List<WsdlContextMenuItem>();
            WsdlContextMenuItem menuItem;
            //Load each command in the collection
            foreach(CommandAction command in commands)
            {
                // Every item gets the same fixed size of 220 by 26 pixels.
                menuItem = new WsdlContextMenuItem(command, new Size(220, 26));
                MenuItems.Add(menuItem);                
            }

            // The old items are removed before the new ones are added, so entries from the
            // previous node never remain.
            this.Items.Clear();
            this.Items.AddRange(MenuItems.ToArray());
        }
        #endregion
        #region Events
        #region Translate into publishable events
        
        internal WsdlTreeEventArgs ConvertItemClickEvent(ToolStripItemClickedEventArgs e)
        {
            // The cast throws if the menu holds an item that BuildUp did not create.
            WsdlContextMenuItem tsmi = (WsdlContextMenuItem)e.ClickedItem;
            CommandAction sourceCommand = tsmi.Command;

            WsdlTreeEventArgs convertedEventArgs = new WsdlTreeEventArgs();
            convertedEventArgs.Command = sourceCommand;
            // Level and name come from the last BuildUp call, not from the clicked item.
            convertedEventArgs.Level = this.currentLevel;
            convertedEventArgs.ItemName = this.currentItemName;

            return convertedEventArgs;
        }
        #endregion
        #endregion
    }
}
