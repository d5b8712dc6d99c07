using System.Windows.Controls;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.DTO;
using Prism.Events;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Interfaces.CardIndex;
using Unity;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// The offers list (navigation "Oferty"): the rows of the offers card index source, with the side bars of its saved
    /// filters and of the offer kinds that NewOfferSQLModule registers.
    /// </summary>
    public class OffersCardIndexView : UserControl
    {
        public OffersCardIndexView(ICardIndexQueryableSource<OfferCardIndexDTO> source, IApplicationInfo applicationInfo,
            IEventAggregator eventAggregator, IBasUpdateSubscription basUpdateSubscription, IUnityContainer container)
        {
            var viewModel = new CardIndexViewModel(source, applicationInfo, eventAggregator, basUpdateSubscription) { HeaderInfo = "Oferty" };
            viewModel.SideBars.Add(container.Resolve<SideBarFiltersViewModel>(nameof(OfferCardIndexDTO)));
            viewModel.SideBars.Add(container.Resolve<SideBarKindsViewModel<OfferKind>>("Offers"));
            DataContext = viewModel;
            Content = new DataGrid { ItemsSource = viewModel.Queryable, IsReadOnly = true };
        }
    }
}
