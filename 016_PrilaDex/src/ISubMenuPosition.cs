using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrilaDex
{
    /// <summary>
    /// A submenu entry: where it is placed, how it is enabled and what it does on click.
    /// </summary>
    public interface ISubMenuPosition
    {
        /// <summary>
        /// Identyfikator lokalizacji podmenu.  Jeżeli nie jest określona, to jest traktowana jako uniwersalna (można ją przerwac).
        /// </summary>
        Guid CustomLocationIdentifier { get; }

        /// <summary>
        /// Sztywne podmenu predefiniowane.
        /// </summary>
        PredefinedMenuItemLocation Location { get; }

        /// <summary>
        /// Pozycja elementu po predefiniowanym.
        /// </summary>
        MenuItemInsertOrder Order { get; }

        IMenuPosition Definition { get; }

        /// <summary>
        /// Adds a separator before the item.
        /// </summary>
        bool RequireSeparator { get; }

        /// <summary>
        /// Lista pozycji podmenu.
        /// </summary>
        IList<ISubMenuPosition> Positions { get; }

        bool GetEnableState();

        void Click(Control parentControl);
    }
}
