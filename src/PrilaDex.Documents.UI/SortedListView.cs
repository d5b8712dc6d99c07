/*
 * Keeps a ListView sorted by one column using ColumnComparer. The sort is rebuilt whenever
 * SortColumn or SortColumnOrder is set, or when a header click changes them. Both start as column
 * 0 and None, which means unsorted.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// A ListView sorted by one column: SortColumn and SortColumnOrder choose it; with SortedColumns a
    /// click on a column header sorts by that column, a second click on it reverses the order.
    /// Cells compare as dates or numbers when both parse, else as text.
    /// </summary>
    public class SortedListView : ListView
    {
        private int _sortColumn;
        private SortOrder _sortOrder = SortOrder.None;

        /// <summary>Whether a click on a column header sorts by it.</summary>
        public bool SortedColumns { get; set; }

        public int SortColumn
        {
            get { return _sortColumn; }
            set
            {
                _sortColumn = value;
                // Setting the column sorts again at once with the current order. While the order
                // is None, nothing is sorted.
                ApplySort();
            }
        }

        public SortOrder SortColumnOrder
        {
            get { return _sortOrder; }
            set
            {
                _sortOrder = value;
                ApplySort();
            }
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            // Clicking the sorted column reverses its order; None also becomes Ascending. For
            // example, starting from column 0 with None, clicking column 0 gives Ascending,
            // clicking it again gives Descending, and clicking column 2 then gives column 2
            // Ascending.
            if (!SortedColumns)
                return;
            if (e.Column == _sortColumn)
                _sortOrder = _sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            else
            {
                _sortColumn = e.Column;
                _sortOrder = SortOrder.Ascending;
            }
            ApplySort();
        }

        private void ApplySort()
        {
            if (_sortOrder == SortOrder.None)
            {
                // Removing the sorter leaves the items in their current order; it does not restore
                // the order they were added in.
                ListViewItemSorter = null;
                return;
            }
            ListViewItemSorter = new ColumnComparer(_sortColumn, _sortOrder);
            Sort();
        }

        private sealed class ColumnComparer : IComparer
        {
            private readonly int _column;
            private readonly SortOrder _order;

            public ColumnComparer(int column, SortOrder order)
            {
                _column = column;
                _order = order;
            }

            public int Compare(object x, object y)
            {
                string a = CellText(x as ListViewItem);
                string b = CellText(y as ListViewItem);
                int result;
                DateTime da, db;
                decimal na, nb;
                // Date parsing is tried first, then decimal, both in the current culture. When
                // only one cell parses, the pair is compared as text, ignoring case.
                if (DateTime.TryParse(a, out da) && DateTime.TryParse(b, out db))
                    result = da.CompareTo(db);
                else if (decimal.TryParse(a, out na) && decimal.TryParse(b, out nb))
                    result = na.CompareTo(nb);
                else
                    result = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
                // Descending negates the result, so a 1 becomes -1.
                return _order == SortOrder.Descending ? -result : result;
            }

            private string CellText(ListViewItem item)
            {
                // A missing item or a column beyond the item's subitems counts as empty text.
                if (item == null || _column < 0 || _column >= item.SubItems.Count)
                    return string.Empty;
                return item.SubItems[_column].Text ?? string.Empty;
            }
        }
    }
}
