/*
 * Parent menu entry with no click handler of its own, placed at the firm-loaded location. Its
 * children are added through AddChildItem.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex
{
    public class FirmLoadedParentMenuItemToConnect : ParentMenuItemToConnect
    {
        public FirmLoadedParentMenuItemToConnect(string menuItemText, Image menuItemImage, Keys shortcutKey, MenuItemInsertOrder order)
            : base(menuItemText, menuItemImage, shortcutKey, PredefinedMenuItemLocation.FirmLoaded, order) { }
    }
}
