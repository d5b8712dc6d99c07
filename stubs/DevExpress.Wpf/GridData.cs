// Stand-in for the data layer under the DevExpress WPF grid (DevExpress.Xpf.Data, .Grid.Native,
// .Core.ServerMode): the data provider that a grid creates for its rows, the selection strategy of a
// view, and the server-mode sources that hand a grid an IQueryable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Data
{
    /// <summary>Keeps the rows of a grid as a list; row handles are list indexes.</summary>
    public class BaseGridController
    {
        public IList List { get; set; }
        public int VisibleCount => List?.Count ?? 0;
        public object GetRow(int rowHandle) => List != null && rowHandle >= 0 && rowHandle < List.Count ? List[rowHandle] : null;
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

        protected virtual BaseGridController CreateDataController() => new BaseGridController();
    }

    public abstract class SelectionStrategyBase
    {
        protected SelectionStrategyBase(DataViewBase view) { View = view; }
        protected DataViewBase View { get; }
        protected DataProviderBase DataProviderBase => (View?.DataControl as GridControl)?.DataProvider;
        protected virtual bool ShouldProcessMouseClick(IDataViewHitInfo hitInfo) => true;
    }

    public class SelectionStrategyRowBase : SelectionStrategyBase
    {
        public SelectionStrategyRowBase(DataViewBase view) : base(view) { }
    }

    public class SelectionStrategyCheckBoxRow : SelectionStrategyRowBase
    {
        public SelectionStrategyCheckBoxRow(DataViewBase view) : base(view) { }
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
        public object Data => QueryableSource;
    }

    public class EntityInstantFeedbackDataSource : DependencyObject
    {
        public static readonly DependencyProperty QueryableSourceProperty = DependencyProperty.Register(nameof(QueryableSource), typeof(IQueryable), typeof(EntityInstantFeedbackDataSource));
        public IQueryable QueryableSource { get => (IQueryable)GetValue(QueryableSourceProperty); set => SetValue(QueryableSourceProperty, value); }
        public string KeyExpression { get; set; }
        public object Data => QueryableSource;
    }
}
