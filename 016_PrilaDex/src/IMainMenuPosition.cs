using System;
using System.Collections.Generic;

namespace PrilaDex
{
    /// <summary>
    /// Pozycja głównego menu w szybkiej nawigacji.
    /// </summary>
    public interface IMainMenuPosition
    {
        /// <summary>
        /// Identyfikator lokalizacji przycisku. Jeżeli nie jest określona, to jest traktowana jako uniwersalna (można ją przerwac).
        /// </summary>
        Guid LocationIdentifier { get; }

        /// <summary>
        /// Predefiniowana lokalizacja.
        /// </summary>
        PredefinedMenuLocation Location { get; }
        
        /// <summary>
        /// Text and look of the menu button.
        /// </summary>
        IMenuPosition Definition { get; }

        /// <summary>
        /// Lista pozycji podmenu.
        /// </summary>
        IList<ISubMenuPosition> Positions { get; }
    }
}
