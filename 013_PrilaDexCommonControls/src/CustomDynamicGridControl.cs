/*
 * Grid for in-memory data that gets its rows by binding ItemsSource asynchronously to its own
 * QueryableSource through a converter. On top of the base grid it serves current-row, selection
 * and id-based navigation interfaces. Once a non-null ItemsSource arrives, it reports
 * LoadingCollectionCompleted to the base. The ItemsSourceChanged subscription made in the
 * constructor is dropped in ClosingFrame. Row ids come from the base class members GetRowId and
 * CurrentItemId.
 */
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.SQL.DAL.DynamicDataAccess;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace PrilaDex.Common.Controls
{
    public class CustomDynamicGridControl : BaseGridControl, ICurrentRowProvider, ISelectedRowsProvider, ISelectedRowsIterator, IIdListNavigator, IListRefresh
    {

        public override bool ServerMode => false;

        public CustomDynamicGridControl() : base()
        {
            // Columns are generated only for fields without one, with cell-level multi-selection
            // and row-based keyboard navigation in a table view that shows a fixed total summary.
            AutoGenerateColumns = AutoGenerateColumnsMode.AddNew;
            SelectionMode = MultiSelectMode.Cell;
            View = new TableView
            {
                ShowGroupedColumns = true,
                NavigationStyle = GridViewNavigationStyle.Row,
                ShowFixedTotalSummary = true
            };
            SubscribeEvents();
        }

        public override void ClosingFrame()
        {
            base.ClosingFrame();
            UnsubscribeEvents();
        }

        private void SubscribeEvents()
        {
            ItemsSourceChanged += CustomDynamicGridControl_ItemsSourceChanged;
        }
        private void UnsubscribeEvents()
        {
            ItemsSourceChanged -= CustomDynamicGridControl_ItemsSourceChanged;
        }

        protected override void InitializeGridControlBinding()
        {
            // IsAsync reads QueryableSource off the UI thread, so a slow query does not freeze the
            // window while rows load.
            Binding b = new Binding("QueryableSource")
            {
                IsAsync = true,
                Source = this,
                Converter = new QueryableToListConverter()
            };
            SetBinding(ItemsSourceProperty, b);
        }

        private void CustomDynamicGridControl_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            if (e.NewItemsSource != null)
            {
                LoadingCollectionCompleted();
            }
        }

        #region ICurrentRowProvider
        /// <summary>
        /// 0 stands for no current row.
        /// </summary>
        public int CurrentRowId => CurrentItemId ?? 0;

        public object CurrentRow => CurrentItem;
        #endregion
        #region ISelectedRowsIterator
        /// <summary>
        /// Lazy: each enumeration reads the selection at that moment, unlike GetSelectedRowsId,
        /// which copies it into a list.
        /// </summary>
        public IEnumerable<int> GetSelectedRowsIterator()
        {
            return SelectedRowsId;
        }

        public List<int> GetSelectedRowsId()
        {
            return SelectedRowsId.ToList();
        }
        #endregion
        #region ISelectedRowsProvider       
        public IEnumerable<object> SelectedRows
        {
            get
            {
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    foreach (var item in SelectedItems)
                    {
                        yield return item;
                    }
                }
            }
        }

        public IEnumerable<int> SelectedRowsId
        {
            get
            {
                // Rows for which GetRowId returns null are skipped, so this can yield fewer ids
                // than SelectedRowsCount.
                foreach (var selectedRow in SelectedRows)
                {
                    var id = GetRowId(selectedRow);
                    if (id != null)
                    {
                        yield return id.Value;
                    }
                }
            }
        }

        public IEnumerable<int> SelectedItemsId => SelectedRowsId;

        public int SelectedRowsCount => SelectedItemsCount;
        #endregion
        #region IIdListNavigator
        public int? MoveFirst()
        {
            var index = FirstVisibleRowHandle();
            return MoveToRow(index);
        }

        public int? MoveNext()
        {
            var index = NextVisibleRowHandle(View.FocusedRowHandle);

            return MoveToRow(index);
        }

        public int? MovePrevious()
        {
            var index = PreviousVisibleRowHandle(View.FocusedRowHandle);
            return MoveToRow(index);
        }

        public int? MoveLast()
        {
            var index = LastVisibleRowHandle();
            return MoveToRow(index);
        }

        /// <summary>
        /// Clears the selection first, then focuses the row whose identifier column equals rowId.
        /// Returns null when there is no identifier column or no such row.
        /// </summary>
        public int? Move(int rowId)
        {
            var column = GetIdentifierColumn();
            if (column != null)
            {
                SelectedItems.Clear();
                var index = FindRowByValue(column, rowId);
                return MoveToRow(index);
            }
            return null;
        }

        /// <summary>
        /// Focuses a valid handle and returns the id of the row that is now current. The invalid
        /// handle, as from a search that finds nothing, returns null and leaves focus as it was.
        /// </summary>
        private int? MoveToRow(int rowHandle)
        {
            if (rowHandle != DevExpress.Xpf.Grid.DataControlBase.InvalidRowHandle)
            {
                View.FocusedRowHandle = rowHandle;
                return CurrentItemId;
            }

            return null;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override bool IsRowLoaded(int rowHandle)
        {
            // Group rows, and any row before the collection is ready, count as not loaded.
            return CollectionReady && IsDataRowHandle(rowHandle);
        }

        public override void ClearSelection()
        {
            SelectedItems.Clear();
        }
        public override int GetSelectedItemsCount()
        {
            return SelectedItems?.Count ?? 0;
        }
    }
}
