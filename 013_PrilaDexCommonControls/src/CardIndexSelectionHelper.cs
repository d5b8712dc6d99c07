/*
 * Wraps a grid control and passes selection queries and commands to the CardIndexSelectionStrategy
 * of its CardIndexTableView. If the grid, view or strategy is missing, each call returns a neutral
 * default. It also watches the grid's async loading so the stored selection is re-applied after a
 * reload. The first completed async operation only switches the helper from first-load handlers to
 * reload handlers. From then on, each started and completed reload sets up a single LayoutUpdated
 * callback, and that callback calls RestoreSelectedItems. ClosingFrame detaches every handler and
 * drops the grid, after which every member returns its default.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Common.Controls
{
    public class CardIndexSelectionHelper : IClosingFrame
    {
        public CardIndexSelectionHelper(BaseGridControl gridControl)
        {
            Grid = gridControl;
            SubscribeEvents();
        }

        public void ClosingFrame()
        {
            UnsubscribeEvents();
            Grid = null;
        }

        public BaseGridControl Grid { get; private set; }

        /// <summary>
        /// This is null when the grid's view is not a CardIndexTableView, and then every
        /// strategy-based member falls back to its default.
        /// </summary>
        public CardIndexTableView View { get { return Grid?.View as CardIndexTableView; } }

        public CardIndexSelectionStrategy SelectionStrategy { get { return View?.SelectionStrategy as CardIndexSelectionStrategy; } }

        public int? CurrentRowId { get { return SelectionStrategy?.CurrentRowId; } }

        public CardIndexSelectionState CloneSelection()
        {
            return View?.CloneSelection();
        }

        public bool GetSelectionStatusById(int id)
        {
            return SelectionStrategy?.GetSelectionStatusById(id) ?? false;
        }

        public bool GetSelectionStatus(int rowHandle)
        {
            return SelectionStrategy?.GetSelectionStatus(rowHandle) ?? false;
        }

        public int GetSelectedRowsCount()
        {
            return SelectionStrategy?.GetSelectedRowsCount() ?? 0;
        }

        public bool? GetAllRowsSelected()
        {
            // With no strategy this returns false rather than null, so callers never see the
            // indeterminate value for a missing strategy.
            return null == SelectionStrategy ? false : SelectionStrategy.GetAllItemsSelected();
        }

        public string GetSelectionFilter()
        {
            return SelectionStrategy?.GetSelectionFilter();
        }

        public void SelectAll()
        {
            SelectionStrategy?.SelectAll();
        }

        public void ClearSelection()
        {
            SelectionStrategy?.ClearSelection();
        }

        public void ReverseSelection()
        {
            SelectionStrategy?.ReverseSelection();
        }

        private void SubscribeEvents()
        {
            if (null != Grid)
            {
                // At construction only the first-load handler is attached. The reload handlers are
                // added after the first load completes, so the initial load never triggers a
                // restore.
                Grid.AsyncOperationCompleted += CustomDynamicGridControl_FirstLoadCompleted;
                Grid.FilterChanged += CustomDynamicGridControl_FilterChanged;
                Grid.StartSorting += CustomDynamicGridControl_StartSorting;
            }
        }

        private void UnsubscribeEvents()
        {
            if (null != Grid)
            {
                // This detaches every handler the class can attach, whatever phase the helper has
                // reached, including a pending one-shot LayoutUpdated callback.
                Grid.AsyncOperationCompleted -= CustomDynamicGridControl_FirstLoadCompleted;
                Grid.AsyncOperationCompleted -= CustomDynamicGridControl_ReloadCompleted;
                Grid.AsyncOperationStarted -= CustomDynamicGridControl_ReloadStarted;
                Grid.LayoutUpdated -= CustomDynamicGridControl_LayoutUpdateAfterReload;
                Grid.FilterChanged -= CustomDynamicGridControl_FilterChanged;
                Grid.StartSorting -= CustomDynamicGridControl_StartSorting;
            }
        }

        private void CustomDynamicGridControl_FirstLoadCompleted(object sender, RoutedEventArgs e)
        {
            // This handler runs once: it removes itself and attaches the reload pair for every
            // later async operation.
            Grid.AsyncOperationCompleted -= CustomDynamicGridControl_FirstLoadCompleted;
            Grid.AsyncOperationCompleted += CustomDynamicGridControl_ReloadCompleted;
            Grid.AsyncOperationStarted += CustomDynamicGridControl_ReloadStarted;
        }

        private void CustomDynamicGridControl_ReloadStarted(object sender, RoutedEventArgs e)
        {
            reloadaing_ = true;
        }

        private void CustomDynamicGridControl_FilterChanged(object sender, RoutedEventArgs e)
        {
            // The strategy reads this flag on its next restore, selecting the first row instead of
            // re-applying the old selection.
            if (null != SelectionStrategy)
                SelectionStrategy.FilterChanged = true;
        }

        private void CustomDynamicGridControl_StartSorting(object sender, RoutedEventArgs e)
        {
            // When sorting starts, the strategy clears the selection if more than 100000 rows are
            // selected.
            if (null != SelectionStrategy)
                SelectionStrategy.PrepareToHardReset();
        }

        private void CustomDynamicGridControl_ReloadCompleted(object sender, RoutedEventArgs e)
        {
            // Only a completion that follows a ReloadStarted counts. The restore is put off until
            // the next layout pass rather than run here.
            if (reloadaing_)
            {
                // The hasLayoutUpdateAfterReload_ check keeps two reloads that complete before a
                // layout pass from subscribing LayoutUpdated twice.
                if (!restoringSelection_ && !hasLayoutUpdateAfterReload_)
                {
                    Grid.LayoutUpdated += CustomDynamicGridControl_LayoutUpdateAfterReload;
                    hasLayoutUpdateAfterReload_ = true;
                }
                reloadaing_ = false;
            }
        }

        private void CustomDynamicGridControl_LayoutUpdateAfterReload(object sender, EventArgs e)
        {
            // The callback unsubscribes first, so exactly one layout pass triggers the restore.
            Grid.LayoutUpdated -= CustomDynamicGridControl_LayoutUpdateAfterReload;
            hasLayoutUpdateAfterReload_ = false;
            RestoreSelectedItems();
        }

        private bool restoringSelection_ = false;
        private bool hasLayoutUpdateAfterReload_ = false;
        private bool reloadaing_ = false;

        /// <summary>
        /// This is skipped while a restore is already running, which guards against re-entry from
        /// grid events raised by the restore itself, and while a reload is still in progress. The
        /// finally block resets the guard even if the strategy throws.
        /// </summary>
        public void RestoreSelectedItems()
        {
            if (!restoringSelection_ && !reloadaing_)
            {
                try
                {
                    restoringSelection_ = true;
                    SelectionStrategy?.RestoreSelectedItems();
                }
                finally { restoringSelection_ = false; }
            }
        }
    }
}
