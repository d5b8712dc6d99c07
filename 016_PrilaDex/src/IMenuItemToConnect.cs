using System;
using System.Windows.Forms;

namespace PrilaDex
{
    /// <summary>
    /// A menu item to insert into an existing menu.
    /// </summary>
    public interface IMenuItemToConnect
    {
        /// <summary>
        /// Identyfikator lokalizacji menu. Jeżeli nie jest podany, wtedy używana jest domyśla, dostępna dla każdego nowoutworzonego menu (dodajemy element w głownym menu, bez customowej kategorii).
        /// </summary>
        Guid CustomLocationIdentifier { get; }

        /// <summary>
        /// Element menu do dodania.
        /// </summary>
        ToolStripItem MenuItem { get; }

        /// <summary>
        /// Sztywna lokalizacja, w którą ma być wpięty element menu.
        /// </summary>
        PredefinedMenuItemLocation Location { get; }

        /// <summary>
        /// Pozycja elementu w menu (pierwszy elem, ostatni elem lub default).
        /// </summary>
        MenuItemInsertOrder Order { get; }

        /// <summary>
        /// Wskaźnik do metody wyłączającej/włączającej opcję menu.
        /// </summary>
        ReturnEventHandler<bool> EnableHandler { get; }
    }
}
