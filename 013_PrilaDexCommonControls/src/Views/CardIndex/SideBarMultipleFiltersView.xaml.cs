/*
 * Code-behind for a side-bar filter grid that binds itself to a SideBarMultipleFiltersViewModel on
 * its first DataContext change. It registers itself with the view model for disposal, hands it the
 * grid of the enclosing CardIndexControl and subscribes to CollectionChanged. Each collection
 * change re-arms a one-shot timer, and when that timer fires it posts a grid refresh to the UI
 * dispatcher, so a burst of changes yields one refresh. Grid selection events are forwarded to the
 * view model. Custom sort and group comparisons look rows up in viewModel.Items. Dispose undoes
 * the subscription, the timer and the grid resources.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Wpf.Extensions;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
    /// <summary>
    /// Widok  zawierający filtry zaznaczenie   
    /// </summary>
    public partial class SideBarMultipleFiltersView: UserControl, IDisposable
    {
        #region Fields

        /// <summary>
        /// Used both as the timer's first due time and as the default delay in EnqueueRefreshing.
        /// </summary>
        private const           int                            DefaultDelayMs = 20;
        /// <summary>
        /// The timer is created only on first access to Value. Its infinite period makes it fire
        /// once per arming.
        /// </summary>
        private readonly        Lazy<Timer>                    timerLazy;
        private          SideBarMultipleFiltersViewModel viewModel;
        private bool disposedValue;

        #endregion

        #region Properties

        /// <summary>
        /// Null while no view model is attached, so callers use ?. on it.
        /// </summary>
        private EventPubSubManager SignalManager => this.viewModel?.SignalManager;

        #endregion Properties

        public SideBarMultipleFiltersView()
        {
            this.InitializeComponent();


            //Timer do odświeżenia gridu
            this.timerLazy = new Lazy<Timer>(valueFactory: () => new Timer(state => this.FiltersGridRefresh(),
                                                                           state: null,
                                                                           dueTime: DefaultDelayMs,
                                                                           period: Timeout.Infinite));

            this.DataContextChanged += this.OnDataContextChanged;
        }

        #region Events handlers

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any DataContext that is not a SideBarMultipleFiltersViewModel yields null, and the
            // view then attaches nothing.
            this.viewModel = e.NewValue as SideBarMultipleFiltersViewModel;

            if (this.viewModel != null)
            {
                this.viewModel.RegisterDisposable(this);

                // The view expects to sit inside a CardIndexControl, whose grid the view model
                // receives.
                CardIndexControl cardIndexControl = this.FindParent<CardIndexControl>();
                this.viewModel.GridControl = cardIndexControl.cardIndexGridControl;
                this.viewModel.CollectionChanged += this.ViewModelOnCollectionChanged;
            }

            // The handler unhooks itself after its first call, so only the first DataContext value
            // is ever inspected. Later changes are ignored.
            this.DataContextChanged -= this.OnDataContextChanged;
       }

        private void ViewModelOnCollectionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every change re-arms the timer rather than refreshing at once.
            this.EnqueueRefreshing();
        }
        #endregion Events handlers

        #region Base override
        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Tells subscribers that the grid is the last focused control. Nothing is published
            // when no view model is attached.
            this.SignalManager?.Publish(new LastFocusedControlEvent(this, this.FiltersGrid));

            // Wywołanie metody bazowej
            base.OnGotKeyboardFocus(e);
        }
        #endregion

        #region IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Usuń tylko to, co mogliśmy dodać do viewModel
                    this.viewModel.CollectionChanged -= this.ViewModelOnCollectionChanged;

                    this.timerLazy.TryDispose();

                    GridCleanupHelper.OnDispose(this.FiltersGrid);
                    GridCleanupHelper.OnDispose(this.FiltersTableView);
                }

                // These references are cleared even when disposing is false.
                this.viewModel = null;
                this.Style = null;
                this.Template = null;

                this.disposedValue = true;
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        private void EnqueueRefreshing(int dueTimeMs = DefaultDelayMs)
        {
            try
            {
                //DoRefresh
                this.timerLazy.Value.Change(dueTimeMs, Timeout.Infinite);
            }
            catch (ObjectDisposedException)
            {
                //Timer type must have been disposed - ignoring exception
            }
        }

        private void FiltersGridRefresh()
        {
            // BeginInvoke returns immediately. The refresh then runs on the UI thread at Render
            // priority.
            this.Dispatcher.BeginInvoke(new Action(() => { this.FiltersGrid.DataController.DoRefresh(); }),
                                        System.Windows.Threading.DispatcherPriority.Render);
        }               

        private void FiltersGrid_OnSelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
        {          
            // Uses the grid's focused row rather than the changed item, and returns early if there
            // is none.
            var rowData = e.Source?.FocusedRowData;
            if (rowData is null)
            {
                return;
            }

            // Add and Remove map to item selection and unselection. Refresh picks the group
            // handler from the row's IsSelected state. Any other action throws.
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                {
                    // The grid treats the event as handled whenever the view model returns true.
                    e.Handled = this.viewModel.OnItemSelected(rowData);
                    break;
                }

                case CollectionChangeAction.Remove:
                {
                    e.Handled = this.viewModel.OnItemUnselected(rowData);
                    break;
                }

                case CollectionChangeAction.Refresh:
                {
                    e.Handled = rowData.IsSelected ? this.viewModel.OnGroupItemSelected(rowData) : this.viewModel.OnGroupItemUnselected(rowData);
                    break;
                }

                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        
        private void FiltersGrid_OnCustomColumnGroup(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // The row indexes are used directly on viewModel.Items, so Items must match the grid's
            // source order.
            var visibleListSourceRow1 = this.viewModel.Items[e.ListSourceRowIndex1];
            var visibleListSourceRow2 = this.viewModel.Items[e.ListSourceRowIndex2];
            // Rows in the same FilterGroup compare equal and fall into one group. Otherwise they
            // are ordered by CompareTo.
            e.Result = visibleListSourceRow1.FilterGroup == visibleListSourceRow2.FilterGroup ? 0 : visibleListSourceRow1.CompareTo(visibleListSourceRow2);

            e.Handled = true;
        }

        private void FiltersGrid_OnCustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            var visibleListSourceRow1 = this.viewModel.Items[e.ListSourceRowIndex1];
            var visibleListSourceRow2 = this.viewModel.Items[e.ListSourceRowIndex2];

            switch (e.SortOrder)
            {
                case DevExpress.Data.ColumnSortOrder.None:
                // An unsorted column is ordered the same as ascending.
                case DevExpress.Data.ColumnSortOrder.Ascending:
                {
                    e.Result = visibleListSourceRow1.CompareTo(visibleListSourceRow2);
                    break;
                }

                case DevExpress.Data.ColumnSortOrder.Descending:
                {
                    // Descending order swaps the operands instead of negating the result.
                    e.Result = visibleListSourceRow2.CompareTo(visibleListSourceRow1);
                    break;
                }

                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }

            // Marking the event handled makes the grid use Result instead of its own comparison.
            e.Handled = true;
        }
    }
}
