/*
 * Provides the card index of the users' operations history by passing a source typed to
 * UserOperationsHistoryCardIndexDTO rows to CardIndexViewModel, whose filter, side bars, open
 * parameters and change notifications it uses unchanged.
 */
using Prism.Events;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces.UserOperationsHistory;

namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// The card index of the history of the users' operations.
    /// </summary>
    public class UserOperationsHistoryCardIndexViewModel : CardIndexViewModel
    {
        /// <summary>
        /// Adds no behaviour, but accepts only a source of those DTO rows.
        /// </summary>
        public UserOperationsHistoryCardIndexViewModel(ICardIndexQueryableSource<UserOperationsHistoryCardIndexDTO> source,
            IApplicationInfo applicationInfo, IEventAggregator eventAggregator, IBasUpdateSubscription basUpdateSubscription)
            : base(source, applicationInfo, eventAggregator, basUpdateSubscription)
        {
        }
    }
}
