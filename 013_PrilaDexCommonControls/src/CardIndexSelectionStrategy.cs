/*
 * Extends the checkbox-row selection strategy so that every selection change is also recorded, by
 * row id, in a CardIndexSelectionState shared with the owning view. Single-row, range, select-all
 * and clear operations first update that state and then let the base class update the grid. Status
 * queries are answered from the state whenever a row handle maps to an id. RestoreSelectedItems
 * works the other way: it re-applies the stored state to the grid under the state's lock, so grid
 * changes made during the restore cannot rewrite the state. It is driven by the selection helper
 * after reloads and by the view when a saved selection is restored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Common.Controls
{
    public class CardIndexSelectionStrategy : SelectionStrategyCheckBoxRow, IClosingFrame, IDisposable
    {
        /// <summary>
        /// Mouse clicks whose hit row handle equals this value are not processed by the fallback
        /// left-click rule below.
        /// </summary>
        private const int IgnoredRowHandle = -2147483645;

        public CardIndexSelectionStrategy(TableView view, CardIndexSelectionState state) : base(view)
        {
            state_ = state;
        }

        private BaseGridControl CustomGrid
        {
            get { return Grid as BaseGridControl; }
        }

        /// <summary>
        /// This is null when the grid is not a BaseGridControl or the handle has no id. Such rows
        /// are never recorded in the state.
        /// </summary>
        private int? GetRowId(int rowHandle)
        {
            return CustomGrid?.GetRowIdFromHandle(rowHandle);
        }

        private void ResetSelection(bool status)
        {
            state_.ResetSelection(status);
        }

        private void ResetSelection(int rowHandle, bool status)
        {
            var id = GetRowId(rowHandle);
            if (id.HasValue)
            {
                state_.ResetSelection(id.Value, status);
            }
        }

        public override bool IsRowSelected(int rowHandle)
        {
            return GetSelectionStatus(rowHandle);
        }

        public override void SelectAll()
        {
            try
            {
                // BeginSelection and EndSelection bracket the state update and the grid update,
                // and EndSelection runs even on failure.
                BeginSelection();
                ResetSelection(true);
                base.SelectAll();
            }
            catch (OutOfMemoryException)
            {
                MemoryCleanupHelper.Collect(true);
                ClearSelection();
            }
            finally
            {
                EndSelection();
            }
        }

        public override void ClearSelection()
        {
            try
            {
                BeginSelection();
                ResetSelection(false);
                base.ClearSelection();
            }
            finally
            {
                EndSelection();
            }
        }

        public override void SelectRow(int rowHandle)
        {
            // The state is updated before the base call, so status queries made while the grid
            // processes the change already see the new status.
            ResetSelection(rowHandle, true);
            base.SelectRow(rowHandle);
        }

        public override void UnselectRow(int rowHandle)
        {
            ResetSelection(rowHandle, false);
            base.UnselectRow(rowHandle);
        }

        public override bool? GetAllItemsSelected()
        {
            return state_.GetAllRowsSelected(TotalRowCount);
        }

        public override bool? GetAllItemsSelected(out bool isSelectedEnabled, out bool isUnselectEnabled)
        {
            isSelectedEnabled = true;
            isUnselectEnabled = true;
            return GetAllItemsSelected();
        }

        protected override void SetIsRowSelectedInternal(int rowHandle, bool isSelected)
        {
            ResetSelection(rowHandle, isSelected);
            base.SetIsRowSelectedInternal(rowHandle, isSelected);
        }

        protected bool IsLeftMouseButtonPressed { get { return System.Windows.Input.Mouse.LeftButton == MouseButtonState.Pressed; } }

        protected override bool ShouldProcessMouseClick(IDataViewHitInfo hitInfo)
        {
            if (base.ShouldProcessMouseClick(hitInfo))
                return true;
            // This point is reached only when the base class declined the click. The click is then
            // handled only for a left-button press inside a row.
            if (hitInfo.RowHandle == IgnoredRowHandle)
                return false;
            return IsLeftMouseButtonPressed && hitInfo.InRow;
        }

        public override void SelectRange(int startRowHandle, int endRowHandle)
        {
            // The whole range operation is skipped while the state is locked, for example during
            // RestoreSelectedItems.
            state_.DoIfNotLocked(() =>
            {
                // The range is put in ascending order so the loop runs for inverted drags too. For
                // example, 8..3 becomes 3..8.
                NormalizeRange(ref startRowHandle, ref endRowHandle);
                for (int i = startRowHandle; i <= endRowHandle; i++)
                    ResetSelection(i, true);
                base.SelectRange(startRowHandle, endRowHandle);
            });
        }

        public override void SelectOnlyThisRange(int startRowHandle, int endRowHandle)
        {
            state_.DoIfNotLocked(() =>
            {
                NormalizeRange(ref startRowHandle, ref endRowHandle);
                // The state is reset to nothing selected before the base selects only the range,
                // so the state drops the earlier selection first.
                ResetSelection(false);
                base.SelectOnlyThisRange(startRowHandle, endRowHandle);
            });
        }

        public override void OnFocusedRowHandleChanged(int oldRowHandle)
        {
            // The focused row's id is stored in the shared state, so it is kept along with the
            // selection rather than as a row handle that can change.
            CurrentRowId = GetRowId(GridView.FocusedRowHandle);
            base.OnFocusedRowHandleChanged(oldRowHandle);
        }

        public SelectionType SelectionType { get { return state_.SelectionType; } }

        public int? CurrentRowId
        {
            get { return state_.CurrentRowId; }
            private set { state_.CurrentRowId = value; }
        }

        public int GetSelectedRowsCount()
        {
            return state_.GetSelectedRowsCount(TotalRowCount);
        }

        public int GetTotalRowsCount()
        {
            return TotalRowCount;
        }

        public bool GetSelectionStatusById(int id)
        {
            return state_.GetSelectionStatusById(id);
        }

        public bool GetSelectionStatus(int rowHandle)
        {
            var id = GetRowId(rowHandle);
            if (id.HasValue)
            {
                return GetSelectionStatusById(id.Value);
            }
            // Rows without an id fall back to the base class's own selection flag.
            return base.IsRowSelected(rowHandle);
        }

        public string GetSelectionFilter()
        {
            return state_.GetSelectionFilter();
        }

        public List<int> GetSimpleSelection(IEnumerable<int> ids = null)
        {
            return state_.GetSimpleSelection(ids);
        }

        public void SelectFirstRow()
        {
            try
            {
                BeginSelection();
                // When the grid has rows, row 0 is focused after the selection is cleared. It is
                // selected only if SelectFirstRowPolicy is set; otherwise the selection is just
                // marked as changed.
                ClearSelection();
                if (0 < Grid.VisibleRowCount)
                {
                    this.Grid.View.FocusedView.FocusedRowHandle = 0;
                    if (state_.SelectFirstRowPolicy)
                        SelectRow(0);
                    else
                        SetActuallyChanged();
                }
            }
            finally
            {
                EndSelection();
            }
        }

        public void ReverseSelection()
        {
            // The reversal happens in the state in constant time, and then RestoreSelectedItems
            // pushes the result onto the grid.
            state_.DoIfNotLocked(() =>
            {
                state_.ReverseSelection();
                RestoreSelectedItems();
            });
        }
        public bool FilterChanged { get; set; }

        public void PrepareToHardReset()
        {
            int sc = GetSelectedRowsCount();
            // When sorting starts, a selection of more than 100000 rows is cleared outright.
            if (100000 < sc)
                ClearSelection();
        }

        public void RestoreSelectedItems()
        {
            // With no visible rows nothing is restored, and a pending FilterChanged flag stays
            // set.
            if (0 < Grid.VisibleRowCount)
            {
                try
                {
                    BeginSelection();
                    // After a filter change the old selection is dropped and the first row is
                    // selected or focused instead. The flag is reset first so this happens only
                    // once.
                    if (FilterChanged)
                    {
                        FilterChanged = false;
                        SelectFirstRow();
                    }
                    else
                    {
                        state_.DoLockedActionIfNotLocked(() =>
                        {
                            var grid = CustomGrid;
                            if (null != grid)
                            {
                                var selc = GetSelectedRowsCount();
                                // The grid is re-synced when its selected count differs from the
                                // state's count, or when it equals half the visible rows with
                                // integer division (7 visible rows give 3).
                                if (selc != SelectedRowCount || SelectedRowCount == Grid.VisibleRowCount / 2)
                                {
                                    // With default selected, all rows are selected and then the
                                    // exception rows are unselected; otherwise it is the reverse.
                                    // This way only the exceptions are handled one by one.
                                    if (state_.DefaultSelectionStatus)
                                    {
                                        grid.SelectAll();
                                        foreach (var rh in GetInconsistentRowHanldes())
                                            grid.UnselectItem(rh);
                                    }
                                    else
                                    {
                                        grid.UnselectAll();
                                        foreach (var rh in GetInconsistentRowHanldes())
                                            grid.SelectItem(rh);
                                    }
                                }
                            }
                        });
                    }
                }
                finally
                {
                    EndSelection();
                }
            }
        }

        private void SetActuallyChanged()
        {
            DataProviderBase.Selection.SetActuallyChanged();
        }
        
        /// <summary>
        /// This returns the row handles whose id status differs from the default, and it is never
        /// null. With no exceptions or no BaseGridControl the list is empty.
        /// </summary>
        private IList<int> GetInconsistentRowHanldes()
        {
            List<int> rows = null;
            if (0 != state_.InconsistentRowsCount)
            {
                var grid = CustomGrid;
                if (null != grid)
                {
                    rows = grid.GetRowHandles((rh) =>
                    {
                        var id = grid.GetRowIdFromHandle(rh);
                        if (id.HasValue)
                        {
                            if (state_.DefaultSelectionStatus != state_.GetSelectionStatusById(id.Value))
                                return true;
                        }
                        return false;
                    }, false);
                }
            }
            if (null == rows)
                rows = new List<int>();
            return rows;
        }

        private void NormalizeRange(ref int start, ref int end)
        {
            if (end < start)
            {
                var temp = end;
                end = start;
                start = temp;
            }
        }

        public void ClosingFrame()
        {
            // The selection is cleared and the cached selection is updated when the frame closes.
            ClearSelection();
            UpdateCachedSelection();
        }

        public bool SelectFirstRowPolicy
        {
            get { return state_.SelectFirstRowPolicy; }
            set { state_.SelectFirstRowPolicy = value; }
        }

        private CardIndexSelectionState state_;

        #region IDisposable Support

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // This state is shared with the CardIndexTableView, which also disposes it.
                    // The state's own disposed flag makes the second call do nothing.
                    state_?.Dispose();
                }
                state_ = null;
                view = null;
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
