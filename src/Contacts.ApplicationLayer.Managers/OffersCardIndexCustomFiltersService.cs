using System;
using Contacts.Interfaces.DTO;
using Contacts.Interfaces.Managers;

namespace Contacts.ApplicationLayer.Managers
{
    /// <summary>
    /// Keeps the article filter of the offers card index (one instance in the container) and tells
    /// the listeners when it changes.
    /// </summary>
    public class OffersCardIndexCustomFiltersService : IOffersCardIndexCustomFiltersService
    {
        private OfferProductFilter activeFilter = OfferProductFilter.Empty;

        public event EventHandler ActiveFilterChanged;

        public OfferProductFilter ActiveFilter
        {
            get { return activeFilter; }
            set
            {
                var filter = value ?? OfferProductFilter.Empty;
                if (ReferenceEquals(filter, activeFilter))
                {
                    return;
                }

                activeFilter = filter;
                ActiveFilterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void ResetFilter()
        {
            ActiveFilter = OfferProductFilter.Empty;
        }
    }
}
