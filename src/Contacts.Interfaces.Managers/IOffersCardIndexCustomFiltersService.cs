using System;
using Contacts.Interfaces.DTO;

namespace Contacts.Interfaces.Managers
{
    /// <summary>
    /// The article filter active on the offers card index, shared by the filter dialog and the card
    /// index source.
    /// </summary>
    public interface IOffersCardIndexCustomFiltersService
    {
        OfferProductFilter ActiveFilter { get; set; }

        /// <summary>Raised when <see cref="ActiveFilter"/> is set to another filter.</summary>
        event EventHandler ActiveFilterChanged;

        /// <summary>Sets the filter back to <see cref="OfferProductFilter.Empty"/>.</summary>
        void ResetFilter();
    }
}
