using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Prism.Events;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Company.Interfaces.Services;

namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// The view model of a card index (a list screen): its data source and the filter in force, the
    /// parameters it was opened with, its side bars and context menu, and the change notifications
    /// of its table, handed on to the grid.
    /// </summary>
    public class CardIndexViewModel : ViewModelBase
    {
        private readonly IBasUpdateSubscription basUpdateSubscription;
        private readonly Dictionary<string, object> openParams = new Dictionary<string, object>();
        private string basUpdateTableName;
        private string activeFilterString;
        private decimal pushLinkCount = decimal.One;

        /// <summary>Company data printed in the header of a printed list; null prints none.</summary>
        public IPrintContextDataSource printContextDataSource;

        /// <summary>Plug-ins that prepare the grid columns whose cell template names them.</summary>
        public IColumnSettingsPlugin[] columnsSettingsPlugins;

        public CardIndexViewModel(ICardIndexQueryableSource source, IApplicationInfo applicationInfo,
            IEventAggregator eventAggregator, IBasUpdateSubscription basUpdateSubscription)
        {
            Source = source;
            ApplicationInfo = applicationInfo;
            this.basUpdateSubscription = basUpdateSubscription;
            SignalManager = EventPubSubManager.Create(eventAggregator);

            if (Source != null)
            {
                Source.QueryChanged += Source_QueryChanged;
            }

            SideBars.CollectionChanged += SideBars_CollectionChanged;
        }

        /// <summary>A change of a row of the card index's table (BasUpdateTableName).</summary>
        public event Action<BasUpdateInfoEx> BasUpdateDataChanged;

        /// <summary>The source's query was replaced; the grid reloads (true: the change is local).</summary>
        public event Action<bool> QueryableDataChanged;

        /// <summary>The signals of the card index's tab (grid, side bars, details).</summary>
        public EventPubSubManager SignalManager { get; }

        public ICardIndexQueryableSource Source { get; }

        public IQueryable Queryable => Source?.Query;

        public IApplicationInfo ApplicationInfo { get; }

        /// <summary>The card index's title; also the key of its saved layouts and viewed items.</summary>
        public string HeaderInfo { get; set; }

        /// <summary>The name under which rows of this card index are dragged.</summary>
        public string DragDropTag { get; set; }

        /// <summary>The grid whose selection the card index works on.</summary>
        public ICardIndexGrid SelectionViewModel { get; set; }

        public ObservableCollection<object> SideBars { get; } = new ObservableCollection<object>();

        public IList<CardIndexMenuOperation> ContextMenuItems { get; } = new List<CardIndexMenuOperation>();

        /// <summary>The keys that run a context menu command (the key gestures of its routed commands).</summary>
        public IEnumerable<KeyGesture> SpecialKeyGestures =>
            ContextMenuItems.Select(o => o.Command).OfType<RoutedCommand>()
                .SelectMany(c => c.InputGestures.OfType<KeyGesture>());

        public IDictionary<string, object> OpenParams => openParams;

        /// <summary>The amount a push link hands over with each row.</summary>
        public decimal PushLinkCount
        {
            get { return pushLinkCount; }
            set
            {
                if (pushLinkCount != value)
                {
                    pushLinkCount = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>The filter in force, as criteria text.</summary>
        public string ActiveFilterString
        {
            get { return activeFilterString; }
            set
            {
                if (activeFilterString != value)
                {
                    activeFilterString = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>The table whose change notifications the card index follows.</summary>
        public string BasUpdateTableName
        {
            get { return basUpdateTableName; }
            set
            {
                if (basUpdateTableName == value)
                {
                    return;
                }

                basUpdateSubscription?.Unsubscribe(OnBasUpdate);
                basUpdateTableName = value;
                if (!string.IsNullOrEmpty(value))
                {
                    basUpdateSubscription?.Subscribe(OnBasUpdate, value);
                }
            }
        }

        public void SetParams(IDictionary<string, object> dictParams)
        {
            if (dictParams == null)
            {
                return;
            }

            foreach (var param in dictParams)
            {
                openParams[param.Key] = param.Value;
            }
        }

        public object GetOpenParam(string name)
        {
            return name != null && openParams.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>The filter the source holds becomes the one in force.</summary>
        public void SetDefaultFilter()
        {
            ActiveFilterString = Source?.FilterString;
        }

        /// <summary>The grid's filter changed: the source and the filter in force follow it.</summary>
        public void OnFilterStringChanged(string filterString)
        {
            if (Source != null)
            {
                Source.FilterString = filterString;
                Source.OnFilterStringChanged();
            }

            ActiveFilterString = filterString;
        }

        /// <summary>The context menu command that the pressed keys run; null when none.</summary>
        public ICommand FindCommand(KeyEventArgs e)
        {
            return ContextMenuItems.Select(o => o.Command).OfType<RoutedCommand>()
                .FirstOrDefault(c => c.InputGestures.OfType<KeyGesture>()
                    .Any(g => g.Key == e.Key && g.Modifiers == e.KeyboardDevice.Modifiers));
        }

        /// <summary>
        /// A side bar added to the card index shares its tab signals and drag name; the filter chosen
        /// in a filters side bar becomes the active filter of the other side bars.
        /// </summary>
        private void SideBars_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var sideBar in e.NewItems?.OfType<SideBarViewModel>() ?? Enumerable.Empty<SideBarViewModel>())
            {
                sideBar.SignalManager = sideBar.SignalManager ?? SignalManager;
                sideBar.DragDropTag = sideBar.DragDropTag ?? DragDropTag;
                if (sideBar is SideBarFiltersViewModel filters)
                {
                    filters.PropertyChanged += FiltersSideBar_PropertyChanged;
                }
            }

            foreach (var filters in e.OldItems?.OfType<SideBarFiltersViewModel>() ?? Enumerable.Empty<SideBarFiltersViewModel>())
            {
                filters.PropertyChanged -= FiltersSideBar_PropertyChanged;
            }
        }

        private void FiltersSideBar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is SideBarFiltersViewModel filters && e.PropertyName == nameof(SideBarFiltersViewModel.SelectedFilter))
            {
                foreach (var sideBar in SideBars.OfType<SideBarViewModel>().Where(s => !ReferenceEquals(s, filters)))
                {
                    sideBar.ActiveFilter = filters.SelectedFilter;
                }
            }
        }

        private void OnBasUpdate(BasUpdateInfoEx info)
        {
            BasUpdateDataChanged?.Invoke(info);
        }

        private void Source_QueryChanged(object sender, EventArgs e)
        {
            QueryableDataChanged?.Invoke(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                basUpdateSubscription?.Unsubscribe(OnBasUpdate);
                if (Source != null)
                {
                    Source.QueryChanged -= Source_QueryChanged;
                }

                foreach (var sideBar in SideBars.OfType<IDisposable>().ToList())
                {
                    sideBar.Dispose();
                }

                SignalManager.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
