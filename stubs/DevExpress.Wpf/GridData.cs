// Stand-in for the data layer under the DevExpress WPF grid (DevExpress.Xpf.Data, .Grid.Native,
// .Core.ServerMode): the data provider that a grid creates for its rows, the selection strategy of a
// view, and the server-mode sources that hand a grid an IQueryable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DevExpress.Xpf.Data
{
    /// <summary>Reads the rows of the grid it serves; every row of the grid is in memory.</summary>
    public class BaseGridController
    {
        public Grid.DataControlBase Owner { get; set; }
        public int VisibleCount => Owner?.VisibleRowCount ?? 0;
        public object GetRow(int rowHandle) => Owner?.GetRow(rowHandle);
        public bool IsRowLoaded(int rowHandle) => Owner?.IsValidRowHandle(rowHandle) ?? false;

        /// <summary>Reads the rows again from the grid's source, and has the shown view sort and group them again.</summary>
        public void DoRefresh()
        {
            if (Owner == null) return;
            Owner.RefreshData();
            if (Owner.ItemsSource is IEnumerable source) System.Windows.Data.CollectionViewSource.GetDefaultView(source)?.Refresh();
        }
    }

    public abstract class DataProviderBase
    {
        public virtual BaseGridController DataController { get; protected set; }
        public SelectionController Selection { get; } = new SelectionController();
    }

    /// <summary>The selected row handles of a grid.</summary>
    public class SelectionController
    {
        private readonly List<int> rows = new List<int>();
        public event EventHandler Changed;

        public IReadOnlyList<int> Rows => rows;
        public void SetSelected(int rowHandle, bool selected)
        {
            if (selected && !rows.Contains(rowHandle)) rows.Add(rowHandle);
            else if (!selected) rows.Remove(rowHandle);
            SetActuallyChanged();
        }
        public void Clear() { rows.Clear(); SetActuallyChanged(); }
        public void SetActuallyChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
}

namespace DevExpress.Xpf.Grid.Native
{
    using DevExpress.Xpf.Data;

    public interface IDataProviderOwner
    {
    }

    public class GridDataProvider : DataProviderBase
    {
        public GridDataProvider(IDataProviderOwner owner) { Owner = owner; }
        public IDataProviderOwner Owner { get; }

        public override BaseGridController DataController
        {
            get => base.DataController ?? (base.DataController = CreateDataController());
            protected set => base.DataController = value;
        }

        protected virtual BaseGridController CreateDataController() => new BaseGridController { Owner = Owner as DataControlBase };
    }

    /// <summary>How a view selects rows: it keeps the selected items of the grid in step with the row handles it is told of.</summary>
    public abstract class SelectionStrategyBase
    {
        private int selectionDepth;

        protected SelectionStrategyBase(DataViewBase view) { View = view; }

        protected DataViewBase View { get; }
        protected DataControlBase Grid => View?.DataControl;
        protected TableView GridView => View as TableView;
        protected DataProviderBase DataProviderBase => (Grid as GridControl)?.DataProvider;
        protected bool IsSelectionLocked => selectionDepth > 0;

        public void BeginSelection() => selectionDepth++;

        public void EndSelection()
        {
            if (--selectionDepth == 0) DataProviderBase?.Selection.SetActuallyChanged();
        }

        public virtual bool IsRowSelected(int rowHandle) => Grid != null && Grid.SelectedItems.Contains(Grid.GetRow(rowHandle));

        protected virtual void SetIsRowSelectedInternal(int rowHandle, bool isSelected)
        {
            if (Grid == null) return;
            if (isSelected) Grid.SelectItem(rowHandle); else Grid.UnselectItem(rowHandle);
            DataProviderBase?.Selection.SetSelected(rowHandle, isSelected);
        }

        public virtual void SelectRow(int rowHandle) => SetIsRowSelectedInternal(rowHandle, true);
        public virtual void UnselectRow(int rowHandle) => SetIsRowSelectedInternal(rowHandle, false);

        public virtual void SelectAll()
        {
            for (int i = 0; i < (Grid?.VisibleRowCount ?? 0); i++) SetIsRowSelectedInternal(Grid.GetRowHandleByVisibleIndex(i), true);
        }

        public virtual void ClearSelection()
        {
            foreach (var h in Grid?.GetSelectedRowHandles() ?? new int[0]) SetIsRowSelectedInternal(h, false);
        }

        public virtual void SelectRange(int startRowHandle, int endRowHandle)
        {
            for (int h = Math.Min(startRowHandle, endRowHandle); h <= Math.Max(startRowHandle, endRowHandle); h++) SetIsRowSelectedInternal(h, true);
        }

        public virtual void SelectOnlyThisRange(int startRowHandle, int endRowHandle)
        {
            ClearSelection();
            SelectRange(startRowHandle, endRowHandle);
        }

        /// <summary>True when every row is selected, false when none, null when some.</summary>
        public virtual bool? GetAllItemsSelected()
        {
            int count = Grid?.GetSelectedRowHandles().Length ?? 0, total = Grid?.VisibleRowCount ?? 0;
            return count == 0 ? false : count == total ? true : (bool?)null;
        }

        public virtual bool? GetAllItemsSelected(out bool isSelectedEnabled, out bool isUnselectEnabled)
        {
            var all = GetAllItemsSelected();
            isSelectedEnabled = all != true;
            isUnselectEnabled = all != false;
            return all;
        }

        public virtual void OnFocusedRowHandleChanged(int oldRowHandle)
        {
        }

        protected virtual bool ShouldProcessMouseClick(IDataViewHitInfo hitInfo) => hitInfo != null && Grid != null && Grid.IsValidRowHandle(hitInfo.RowHandle);
    }

    public class SelectionStrategyRowBase : SelectionStrategyBase
    {
        public SelectionStrategyRowBase(DataViewBase view) : base(view) { }
    }

    public class SelectionStrategyCheckBoxRow : SelectionStrategyRowBase
    {
        protected TableView view;

        public SelectionStrategyCheckBoxRow(TableView view) : base(view) { this.view = view; }

        /// <summary>The rows the grid shows.</summary>
        protected int TotalRowCount => Grid?.VisibleRowCount ?? 0;

        /// <summary>The count of selected rows as last cached.</summary>
        protected int SelectedRowCount { get; private set; }

        /// <summary>Counts the selected rows again.</summary>
        protected void UpdateCachedSelection() => SelectedRowCount = Grid?.GetSelectedRowHandles().Length ?? 0;

        protected override void SetIsRowSelectedInternal(int rowHandle, bool isSelected)
        {
            base.SetIsRowSelectedInternal(rowHandle, isSelected);
            UpdateCachedSelection();
        }
    }
}

namespace DevExpress.Xpf.Core.ServerMode
{
    public class GetQueryableEventArgs : EventArgs
    {
        public IQueryable QueryableSource { get; set; }
        public string KeyExpression { get; set; }
    }

    /// <summary>Hands the grid the IQueryable that its QueryableSource names.</summary>
    public class EntityServerModeDataSource : DependencyObject
    {
        public static readonly DependencyProperty QueryableSourceProperty = DependencyProperty.Register(nameof(QueryableSource), typeof(IQueryable), typeof(EntityServerModeDataSource));
        public IQueryable QueryableSource { get => (IQueryable)GetValue(QueryableSourceProperty); set => SetValue(QueryableSourceProperty, value); }
        public string KeyExpression { get; set; }
        /// <summary>The rows of the queryable, read each time the list is asked for (null when there is no queryable).</summary>
        public System.ComponentModel.IListSource Data => QueryableSource == null ? null : new QueryableListSource(QueryableSource);

        private sealed class QueryableListSource : System.ComponentModel.IListSource
        {
            private readonly IQueryable queryable;
            public QueryableListSource(IQueryable queryable) { this.queryable = queryable; }
            public bool ContainsListCollection => false;
            public IList GetList() => queryable.Cast<object>().ToList();
        }
    }

    /// <summary>
    /// Hands the grid the rows of an IQueryable, read when Data is first asked for (the grid binds it
    /// asynchronously) and again after Refresh. Before each read, GetQueryable lets handlers put
    /// another queryable or key expression in place.
    /// </summary>
    public class EntityInstantFeedbackDataSource : DependencyObject, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        public static readonly DependencyProperty QueryableSourceProperty = DependencyProperty.Register(nameof(QueryableSource), typeof(IQueryable), typeof(EntityInstantFeedbackDataSource),
            new PropertyMetadata(null, (d, e) => ((EntityInstantFeedbackDataSource)d).OnQueryableSourceChanged((IQueryable)e.NewValue)));

        private readonly object sync = new object();
        // Kept apart from the dependency property: Data is read off the UI thread.
        private IQueryable queryable;
        private IList rows;
        private bool disposed;

        public IQueryable QueryableSource { get => (IQueryable)GetValue(QueryableSourceProperty); set => SetValue(QueryableSourceProperty, value); }
        public string KeyExpression { get; set; }

        /// <summary>The rows of the queryable (null when there is none or the source is disposed).</summary>
        public object Data
        {
            get
            {
                lock (sync)
                {
                    if (rows == null && !disposed) rows = Load();
                    return rows;
                }
            }
        }

        public event EventHandler<GetQueryableEventArgs> GetQueryable;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private IList Load()
        {
            var e = new GetQueryableEventArgs { QueryableSource = queryable, KeyExpression = KeyExpression };
            GetQueryable?.Invoke(this, e);
            KeyExpression = e.KeyExpression;
            return e.QueryableSource?.Cast<object>().ToList();
        }

        private void OnQueryableSourceChanged(IQueryable value)
        {
            lock (sync) queryable = value;
            Refresh();
        }

        /// <summary>Drops the rows read, so that the grid reads them again.</summary>
        public void Refresh()
        {
            lock (sync) rows = null;
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Data)));
        }

        public BindingExpressionBase SetBinding(DependencyProperty dp, BindingBase binding) => BindingOperations.SetBinding(this, dp, binding);

        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
            lock (sync) { disposed = true; rows = null; queryable = null; }
            GetQueryable = null;
        }
    }
}
