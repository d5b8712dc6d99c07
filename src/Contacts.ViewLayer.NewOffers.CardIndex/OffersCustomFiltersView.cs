using System.Windows.Controls;

namespace Contacts.ViewLayer.NewOffers.CardIndex
{
    /// <summary>
    /// The offers list's article filter.
    /// </summary>
    public class OffersCustomFiltersView : UserControl
    {
    }
}
