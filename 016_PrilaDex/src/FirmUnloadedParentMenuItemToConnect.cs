/*
 * Parent menu entry with no click handler of its own, placed at the firm-unloaded location. Its
 * children are added through AddChildItem.
 */
using System.Drawing;
using System.Windows.Forms;


namespace PrilaDex
{
    public class FirmUnloadedParentMenuItemToConnect : ParentMenuItemToConnect
    {
        public FirmUnloadedParentMenuItemToConnect(string menuItemText, Image menuItemImage, Keys shortcutKey, MenuItemInsertOrder order)
            : base( menuItemText, menuItemImage, shortcutKey, PredefinedMenuItemLocation.FirmUnloaded, order) { }
    }
}
