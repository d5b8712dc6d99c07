/*
 * Menu separator placed at a given location and order, with no custom location and no enable
 * handler.
 */
using System;

using System.Windows.Forms;

namespace PrilaDex
{
    public class SeparatorMenuItemToConnect : BaseMenuItemToConnect
    {
        public SeparatorMenuItemToConnect(PredefinedMenuItemLocation location, MenuItemInsertOrder insertOrder)
            : base(Guid.Empty, new ToolStripSeparator(), location, insertOrder) { }
    }
}
