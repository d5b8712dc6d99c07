/*
 * Base for a parent menu entry: a ToolStripMenuItem with no click handler, whose drop-down is
 * filled with clickable child items.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex
{
    public abstract class ParentMenuItemToConnect : BaseMenuItemToConnect
    {
        protected ParentMenuItemToConnect(string menuItemText, Image menuItemImage, Keys shortcutKey, PredefinedMenuItemLocation menuLocation, MenuItemInsertOrder order)
            : base(Guid.Empty, new ToolStripMenuItem(menuItemText, menuItemImage, (EventHandler)null, shortcutKey), menuLocation, order, null) { }
        /// <summary>
        /// The child's Tag holds the given value of any type. ContainerMenuItem is never null here,
        /// because the constructor always builds a ToolStripMenuItem.
        /// </summary>
        public void AddChildItem<T>(string menuItemText, Image menuItemImage, Keys shortcutKey, EventHandler clickHandler, T tag)
        { 
            ToolStripMenuItem item = new ToolStripMenuItem(menuItemText, menuItemImage, clickHandler, shortcutKey );
            item.Tag = tag;
            this.ContainerMenuItem.DropDownItems.Add(item);
        }
    }
}
