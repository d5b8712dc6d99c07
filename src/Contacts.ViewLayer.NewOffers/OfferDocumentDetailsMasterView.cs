using System.Windows.Controls;
using Contacts.ApplicationLayer.ViewModels.NewOffers;

namespace Contacts.ViewLayer.NewOffers
{
    /// <summary>
    /// The offer document form; its DataContext is its view model.
    /// </summary>
    public class OfferDocumentDetailsMasterView : UserControl
    {
        public OfferDocumentDetailsMasterView(OfferDocumentDetailsMasterViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
