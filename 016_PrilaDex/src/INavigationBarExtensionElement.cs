using System;

namespace PrilaDex
{
    /// <summary>
    /// Rozszerzenie elementu szybkiej nawigacji.
    /// </summary>
    public interface INavigationBarExtensionElement
    {
        /// <summary>
        /// Identyfikator lokalizacji elementu. Jeżeli nie jest określona, to jest traktowana jako uniwersalna (można ją przerwać).
        /// </summary>
        Guid LocationIdentifier { get; }

        /// <summary>
        /// Element szybkiej nawigacji.
        /// </summary>
        INavigationBarElement Element { get; }
    }
}
