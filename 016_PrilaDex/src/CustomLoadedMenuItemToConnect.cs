/*
 * Menu entry for the custom-loaded location, tied to a custom location Guid. It is built as a
 * clickable ToolStripMenuItem from text, image, click handler and shortcut keys, and it carries an
 * enable handler.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex
{
    public class CustomLoadedMenuItemToConnect : BaseMenuItemToConnect
    {
        public CustomLoadedMenuItemToConnect(Guid customLocationIdentifier, string menuItemText, Image menuItemImage, EventHandler clickHandler, Keys shortcutKey, MenuItemInsertOrder order, ReturnEventHandler<bool> enableHandler)
            : base(customLocationIdentifier, new ToolStripMenuItem(menuItemText, menuItemImage, clickHandler, shortcutKey), PredefinedMenuItemLocation.CustomLoaded, order, enableHandler) { }
    }
}
