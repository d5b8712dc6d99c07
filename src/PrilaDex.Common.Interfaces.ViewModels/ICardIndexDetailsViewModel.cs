using System;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.App.Interfaces.Services;

namespace PrilaDex.Common.Interfaces.ViewModels
{
    /// <summary>
    /// The view model of the details view of a card index item: its signals, the link client of its
    /// view and whether it may close.
    /// </summary>
    public interface ICardIndexDetailsViewModel : IDisposable
    {
        EventPubSubManager SignalManager { get; }

        /// <summary>Raised when the view model gets its signal hub.</summary>
        event Action<EventPubSubManager> SignalManagerReady;

        void RegisterLinkClient(ILinkClient client);

        bool CanClose();
    }
}
