/*
 * Base for menu entries to be attached to host menus. It stores the custom location id, the item,
 * the predefined location, the insert order and the enable handler in the five-slot container and
 * maps them to IMenuItemToConnect. Subclasses use one of two constructors: one for a clickable
 * ToolStripMenuItem with an enable handler, the other for a separator with none.
 */
using System;

using System.Windows.Forms;

namespace PrilaDex
{
    public abstract class BaseMenuItemToConnect : FiveElementContainer<Guid, ToolStripItem, PredefinedMenuItemLocation, MenuItemInsertOrder, ReturnEventHandler<bool>>, IMenuItemToConnect
    {
        protected BaseMenuItemToConnect(Guid customMenuLocationIdentifier, ToolStripMenuItem menuItem, PredefinedMenuItemLocation location, MenuItemInsertOrder order, ReturnEventHandler<bool> enableHandler)
            : base(customMenuLocationIdentifier, menuItem, location, order, enableHandler) { }
        /// <summary>
        /// Separators always get a null EnableHandler.
        /// </summary>
        protected BaseMenuItemToConnect(Guid customMenuLocationIdentifier, ToolStripSeparator menuItem, PredefinedMenuItemLocation location, MenuItemInsertOrder order)
            : base(customMenuLocationIdentifier, menuItem, location, order, null) { }

        #region IMenuItemToConnect Members
        public Guid CustomLocationIdentifier { get { return this.Param1; } }
        public ToolStripItem MenuItem { get { return this.Param2; } }
        public PredefinedMenuItemLocation Location { get { return this.Param3; } }
        public MenuItemInsertOrder Order { get { return this.Param4; } }
        public ReturnEventHandler<bool> EnableHandler { get { return this.Param5; } }
        #endregion

        /// <summary>
        /// Null when MenuItem is a separator, because the as cast fails there.
        /// </summary>
        protected ToolStripMenuItem ContainerMenuItem { get { return this.MenuItem as ToolStripMenuItem; } }
    }
}
