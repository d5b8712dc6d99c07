/*
 * Help-menu entry built as a clickable ToolStripMenuItem, with no custom location and no enable
 * handler.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex
{
    public class HelpMenuItemToConnect : BaseMenuItemToConnect
    {
        public HelpMenuItemToConnect(string menuItemText, Image menuItemImage, EventHandler clickHandler, Keys shortcutKey, MenuItemInsertOrder order)
            : base(Guid.Empty, new ToolStripMenuItem(menuItemText, menuItemImage, clickHandler, shortcutKey), PredefinedMenuItemLocation.Help, order, null) { }
    }
}
