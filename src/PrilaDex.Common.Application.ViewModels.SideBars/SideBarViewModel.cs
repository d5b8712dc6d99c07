using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PrilaDex.App.Interfaces.Navigation;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Application.ViewModels.SideBars
{
    /// <summary>
    /// A side bar of a card index: it shares the card index's tab signals and drag name, shows its
    /// commands as buttons, and disposes the views registered with it when it is disposed.
    /// </summary>
    public abstract class SideBarViewModel : ViewModelBase, IPluginNameProvider, ICardIndexPlugin
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        /// <summary>The name of the card index's panel that shows the side bar.</summary>
        public string Name { get; set; }

        /// <summary>The filter the card index is shown with; set by the card index when one is chosen in its filters side bar.</summary>
        public virtual IFilter ActiveFilter { get; set; }

        /// <summary>The signals of the card index's tab; set by the card index that shows the side bar.</summary>
        public EventPubSubManager SignalManager { get; set; }

        /// <summary>The name under which the card index's rows are dragged onto the side bar.</summary>
        public string DragDropTag { get; set; }

        public ObservableCollection<SideBarCommand> Commands { get; } = new ObservableCollection<SideBarCommand>();

        /// <summary>Disposed together with the side bar (its view).</summary>
        public void RegisterDisposable(IDisposable disposable)
        {
            if (disposable != null && !disposables.Contains(disposable))
            {
                disposables.Add(disposable);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var disposable in disposables)
                {
                    disposable.Dispose();
                }

                disposables.Clear();
            }

            base.Dispose(disposing);
        }
    }
}
