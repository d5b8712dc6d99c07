/*
 * Menu entry for the firm-loaded location with no custom location (Guid.Empty), built as a
 * clickable ToolStripMenuItem that carries an enable handler.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex
{
    public class FirmLoadedMenuItemToConnect : BaseMenuItemToConnect
    {
        public FirmLoadedMenuItemToConnect(string menuItemText, Image menuItemImage, EventHandler clickHandler, Keys shortcutKey, MenuItemInsertOrder order, ReturnEventHandler<bool> enableHandler)
            : base(Guid.Empty, new ToolStripMenuItem(menuItemText, menuItemImage, clickHandler, shortcutKey), PredefinedMenuItemLocation.FirmLoaded, order, enableHandler) { }
    }
}
