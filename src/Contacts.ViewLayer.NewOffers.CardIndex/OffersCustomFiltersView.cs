using System.Windows.Controls;
using Contacts.Interfaces.DTO;
using Contacts.Interfaces.Managers;

namespace Contacts.ViewLayer.NewOffers.CardIndex
{
    /// <summary>
    /// The offers list's article filter dialog: accepting it with an article narrows the list to the offers holding it.
    /// </summary>
    public class OffersCustomFiltersView : UserControl
    {
        private readonly IOffersCardIndexCustomFiltersService filtersService;

        public OffersCustomFiltersView(IOffersCardIndexCustomFiltersService filtersService)
        {
            this.filtersService = filtersService;
        }

        /// <summary>The article chosen in the dialog.</summary>
        public int? ArticleId { get; set; }

        public void Accept()
        {
            filtersService.ActiveFilter = ArticleId.HasValue ? new OfferProductFilter { ArticleId = ArticleId } : OfferProductFilter.Empty;
        }
    }
}
