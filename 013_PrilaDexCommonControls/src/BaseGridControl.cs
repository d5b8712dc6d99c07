/*
 * Extends the DevExpress WPF GridControl with the behaviour shared by the application's list
 * grids. It builds grid columns from a bindable set of column descriptions, reads integer row ids
 * from loaded or proxied row objects, walks visible data rows, and keeps rows current after BAS
 * update notifications. A subclass supplies the data binding and must call
 * LoadingCollectionCompleted when a load ends. While a reload runs or one is pending, single-row
 * refreshes are queued and replayed afterwards; otherwise a row is found asynchronously, reloaded
 * with a filtered query on QueryableSource and copied into the existing row object on the
 * dispatcher thread. A stamp incremented on each full reload lets stale background row work drop
 * its result.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.BindableProperties;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.QuerySources;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Controls.Converters;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Common.Styles.Generic.Behaviors;
using PrilaDex.Navigation.Interfaces;
using Symfonia.Common.Defs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    ///     Base class for all grids with built in DevExpress.Xpf.Grid control
    /// </summary>
    public abstract class BaseGridControl : DevExpress.Xpf.Grid.GridControl, IBindableProperiesSet, IVisibleRowsIterator, IListRefresh,
        IClosingFrame, IDisposableExt, IUniqueElement
    {
        #region Private variables

        /// <summary>
        /// Maps a record id to the refreshRowTimestamp value of its latest refresh request made
        /// while refreshing is locked. A repeated id keeps only its newest stamp, so
        /// DelayedRowsContentRefresh replays each record once.
        /// </summary>
        private Dictionary<int, int> updatedRecords = new Dictionary<int, int>(64);
        /// <summary>
        /// Holds the object returned by Clone() on the manager assigned through SignalManager;
        /// Dispose disposes this stored object, not the one that was assigned.
        /// </summary>
        private EventPubSubManager signalManager;
        /// <summary>
        /// Search text taken from the link filter criteria. RestoreTextFilterCriteria reapplies it,
        /// and LoadingCollectionCompleted and ClearLinkFilterCriteria set it to null.
        /// </summary>
        private string textFilterCriteria_;
        /// <summary>
        /// Criteria kept by SetupLinkFilterCriteria and returned by GetLinkFilterCriteria until
        /// ClearLinkFilterCriteria sets it to null.
        /// </summary>
        private LinkFilterCriteria linkFilterCriteria;
        /// <summary>
        /// Counts full-reload requests raised by update notifications; a nonzero count makes
        /// BasUpdateRefreshingCollection true, and LoadingCollectionCompleted resets it through
        /// that property's setter.
        /// </summary>
        private readonly RequestBuffer basUpdateRequests_ = new RequestBuffer();
        /// <summary>
        /// Increasing stamp given to queued row refreshes; it restarts at 0 each time
        /// DelayedRowsContentRefresh replays the queue.
        /// </summary>
        private int refreshRowTimestamp;
        // Used to disabling optimized grid row update when something fails while updating rows
        // Optimization = update only selected row content while something can/should call the grid to fully reload its rows.
        private bool refreshRowContentAfterException;
        // atomic counter of actually running content update threads
        private int asyncRowContentUpdates;
        // this threshold indicates when grid should avoid doing a partial row update and do a global update.
        // Partial row update should be then disabled for all next BAS updates (see `refreshRowContentAfterException`).
        private const int CollectionReloadThreshold = 16;
        // Allows to listen for appended columns.
        INotifyCollectionChanged notifyColumnsCollectionChanged;
        // Prevents infinite loop after OnLoaded override. Used internally.
        bool gridColumnsAddedFromColumnDescriptions = false;

        #endregion

        #region BindableProperties propeties

        public abstract bool ServerMode { get; }

        #endregion

        /// <summary>
        /// Sets up the grid's data binding. OnLoaded calls it after raising
        /// BeforeGridControlBinding and before AfterGridControlBinding is raised.
        /// </summary>
        protected abstract void InitializeGridControlBinding();

        public string UniqueId { get; set; }

        public EventPubSubManager SignalManager
        {
            get { return signalManager; }
            set
            {
                // Assigning a non-null manager stores its Clone() result and then calls the
                // SubscribeSignals hook, so overrides subscribe on the stored object. Assigning
                // null only drops the reference and does not call the hook.
                if (value != null)
                {
                    signalManager = value.Clone();
                    SubscribeSignals();
                    return;
                }
                signalManager = null;
            }
        }

        /// <summary>
        ///     BaseGridControl constructor
        /// </summary>
        public BaseGridControl()
            : base()
        {
            // The current-item and selection handlers attached here keep CurrentItemIdProperty,
            // SelectedItemsCount and their events in step with the grid until ClosingFrame
            // detaches them.
            SubscribeEvents();
        }

        /// <summary>
        ///     Implementation of IClosingFrame
        /// </summary>
        public virtual void ClosingFrame()
        {
            // After this call the grid no longer updates CurrentItemIdProperty or
            // SelectedItemsCount and no longer rebuilds columns when the description collection
            // changes.
            UnsubscribeEvents();
        }

        /// <summary>
        ///     Subscribe to all necessary events
        /// </summary>
        private void SubscribeEvents()
        {
            CurrentItemChanged += BaseGridControl_CurrentItemChanged;
            SelectionChanged += BaseGridControl_SelectionChanged;
        }

        /// <summary>
        ///     Unsubscribe to all events
        /// </summary>
        private void UnsubscribeEvents()
        {
            CurrentItemChanged -= BaseGridControl_CurrentItemChanged;
            SelectionChanged -= BaseGridControl_SelectionChanged;

            // The field is set only once a ColumnDescriptions value that raises collection-change
            // notifications has been assigned.
            if (notifyColumnsCollectionChanged != null)
            {
                notifyColumnsCollectionChanged.CollectionChanged -= ColumnsCollectionChanged;
            }
        }

        /// <summary>
        /// Hook run each time a non-null SignalManager is assigned; the base version does nothing.
        /// </summary>
        protected virtual void SubscribeSignals() 
        {
        
        }

        #region Object wise link filter criteria support

        public object GetOpenViewParameters()
        {
            // Looks for the hosting control through HostControlHelper and returns that control's
            // open-view parameters, or null when the grid has no host.
            Control hc = HostControlHelper.GetHostControl(this);
            if (hc != null)
            {
                return ViewHelper.GetOpenViewParameters(hc);
            }
            return null;
        }

        public bool HasLinkFilterCriteria
        {
            get
            {
                // True only when the host parameters are OpenViewParams carrying
                // LinkFilterCriteria that has search text or a filter criterion; every other case,
                // including no host, yields false.
                var par = GetOpenViewParameters() as OpenViewParams;
                if (par != null)
                {
                    var flc = par.FilterCriteria as LinkFilterCriteria;
                    if (flc != null)
                    {
                        return flc.HasSearchText || flc.HasFilterCriteria;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// OnLoaded calls this with true whenever row multi-selection is off. It stores the link
        /// criteria, moves their search text into textFilterCriteria_ and the view's search box,
        /// and clears the text on the shared parameters object, so a later call does not apply it
        /// again. A filter criterion is not applied here: it is published as a
        /// SideBarLinkFilterEvent, and only when a SignalManager is set.
        /// </summary>
        public virtual void SetupLinkFilterCriteria(bool selectSingleRow)
        {
            var par = GetOpenViewParameters() as OpenViewParams;
            if (par != null)
            {
                var flc = par.FilterCriteria as LinkFilterCriteria;
                if (flc != null)
                {
                    linkFilterCriteria = flc;
                    if (flc.HasSearchText)
                    {
                        textFilterCriteria_ = flc.SearchText;
                        flc.SearchText = null;
                        View.SearchString = textFilterCriteria_;
                    }
                    if (flc.HasFilterCriteria)
                    {
                        if (SignalManager != null)
                        {
                            SignalManager.Publish(new SideBarLinkFilterEvent(this, flc));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without a SignalManager. Otherwise it forgets the stored criteria, blanks
        /// the search text, filter name and filter string on the host parameters, empties a
        /// non-blank search box together with textFilterCriteria_, and publishes a
        /// SideBarLinkFilterEvent that carries no criteria.
        /// </summary>
        public virtual void ClearLinkFilterCriteria()
        {
            if (SignalManager != null)
            {
                linkFilterCriteria = null;

                var par = GetOpenViewParameters() as OpenViewParams;
                if (par != null)
                {
                    var flc = par.FilterCriteria as LinkFilterCriteria;
                    if (flc != null)
                    {
                        flc.SearchText = flc.FilterName = flc.FilterString = null;
                    }
                }

                if (!string.IsNullOrWhiteSpace(View.SearchString))
                {
                    View.SearchString = textFilterCriteria_ = null;
                }

                if (SignalManager != null)
                {
                    SignalManager.Publish(new SideBarLinkFilterEvent(this));
                }
            }
        }

        public virtual LinkFilterCriteria GetLinkFilterCriteria()
        {
            return linkFilterCriteria;
        }

        public void RestoreTextFilterCriteria(DevExpress.Data.SubstituteFilterEventArgs e)
        {
            // Acts as a filter-substitution handler. When the grid has no filter of its own but
            // saved link search text remains, it puts the text back into the search box and
            // substitutes the search control's criteria. LoadingCollectionCompleted sets the saved
            // text to null, so this takes effect only until the first load completes.
            if (e.Filter == null && !string.IsNullOrWhiteSpace(textFilterCriteria_))
            {
                View.SearchString = textFilterCriteria_;
                e.Filter = View.SearchControl?.FilterCriteria;
            }
        }

        #endregion

        /// <summary>
        /// Raised by OnLoaded just before InitializeGridControlBinding.
        /// </summary>
        public event Action BeforeGridControlBinding;

        /// <summary>
        /// Raised after binding, once columns have been built from ColumnDescriptions; it can
        /// arrive in a later dispatcher turn than OnLoaded.
        /// </summary>
        public event Action AfterGridControlBinding;

        /// <summary>
        /// Behavior which happens after page loads ... used to init binding after the page is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);

            // Subscribed on every load and removed by the handler itself, so one subscription is
            // live for each load and unload pair.
            Unloaded += BaseGridControl_Unloaded;

            // The argument is true whenever SelectionMode is anything other than row
            // multi-selection.
            SetupLinkFilterCriteria(SelectionMode != DevExpress.Xpf.Grid.MultiSelectMode.Row);

            BeforeGridControlBinding?.Invoke();

            InitializeGridControlBinding();

            // omit await for grid rows
            if (gridColumnsAddedFromColumnDescriptions)
            {
                AfterGridControlBinding?.Invoke();
            }
            else
            {
                // Columns are not built yet. A pool task checks the flag set at the end of
                // UpdateColumnDescriptions every 10 ms, and its continuation runs on the
                // synchronization context captured here, the UI thread on which OnLoaded runs, to
                // raise AfterGridControlBinding. The event therefore follows only once that flag
                // is set.
                Task.Run(
                    async () =>
                    {
                        while (!gridColumnsAddedFromColumnDescriptions)
                            await Task.Delay(10);
                        return;
                    }
                ).ContinueWith(
                    t =>
                    {
                        AfterGridControlBinding?.Invoke();
                    },
                    TaskScheduler.FromCurrentSynchronizationContext()
                );
            }
        }

        private void BaseGridControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= BaseGridControl_Unloaded;
            // Removing the ItemsSource binding stops an unloaded grid from following its source;
            // OnLoaded attaches this handler again on the next load.
            BindingOperations.ClearBinding(this, ItemsSourceProperty);
        }

        #region Visible rows iterator

        /// <summary>
        /// Returns false for three reserved negative handle values and true for every other value,
        /// group-row handles included.
        /// </summary>
        public static bool IsRowHandle(int rowHandle)
        {
            if (rowHandle == int.MinValue
                || rowHandle == int.MinValue + 1
                || rowHandle == int.MinValue + 3)
            {
                return false;
            }
            return true;
        }

        public bool IsDataRowHandle(int rowHandle)
        {
            // Abstarct class does not provide DataControlBase test method
            if (!IsRowHandle(rowHandle))
                return false;
            // Group rows are excluded as well, so only data-row handles pass.
            if (IsGroupRowHandle(rowHandle))
                return false;
            return true;
        }

        /// <summary>
        /// Walks visible indices in display order and applies pred only to data-row handles. Rows
        /// inside expanded groups already appear as visible rows. Rows inside a collapsed group are
        /// added only when traverseCollapsed is true, by descending into that group where it
        /// stands, so the result keeps display order. Example: row A, collapsed group G holding B
        /// and C, then row D gives A, D by default and A, B, C, D with traverseCollapsed.
        /// </summary>
        public List<int> GetRowHandles(Predicate<int> pred, bool traverseCollapsed = false)
        {
            List<int> result = new List<int>();
            for (int i = 0; i < VisibleRowCount; i++)
            {
                int handle = GetRowHandleByVisibleIndex(i);
                if (IsGroupRowHandle(handle))
                {
                    if (traverseCollapsed && !IsGroupRowExpanded(handle))
                    {
                        // Add row handles in collapsed group
                        result.AddRange(GetRowHandlesInGroup(handle, pred));
                    }
                }
                else
                {
                    if (pred(handle))
                        result.Add(handle);
                }
            }
            return result;
        }

        public List<int> GetRowHandles(bool traverseCollapsed = false)
        {
            // Shorthand whose predicate accepts every data row.
            return GetRowHandles(x => true, traverseCollapsed);
        }

        /// <summary>
        /// Return all row handles in collapsed group
        /// </summary>
        /// <param name="groupRowHandle">Row handle of collapsed group</param>
        /// <param name="pred">Predicate to indentify valid data row handle</param>
        /// <returns></returns>
        private List<int> GetRowHandlesInGroup(int groupRowHandle, Predicate<int> pred)
        {
            List<int> result = new List<int>();
            // Nested group rows are entered whether or not they are expanded, so every data row
            // under the collapsed group is reached and then filtered by pred.
            for (int i = 0; i < GetChildRowCount(groupRowHandle); i++)
            {
                int handle = GetChildRowHandle(groupRowHandle, i);
                if (IsGroupRowHandle(handle))
                {
                    result.AddRange(GetRowHandlesInGroup(handle, pred));
                }
                else
                {
                    if (pred(handle))
                        result.Add(handle);
                }
            }
            return result;
        }

        public int FirstVisibleRowHandle()
        {
            // Searches from visible index 0 onward, skipping group rows; the result is
            // int.MinValue when no data row is visible.
            return FindNextVisibleRow(0);
        }

        public int PreviousVisibleRowHandle(int rowHandle)
        {
            // int.MinValue is the no-row value used throughout these helpers. A row hidden inside
            // a collapsed group is first replaced by its nearest visible ancestor, and the search
            // starts one index before that row. Example: a handle inside collapsed group G at
            // visible index 4 resolves to G, and the result is the first data row found at index 3
            // or lower.
            if (int.MinValue != rowHandle)
            {
                rowHandle = EnsureVisibleRowHandle(rowHandle);
                if (int.MinValue != rowHandle)
                {
                    int index = GetRowVisibleIndexByHandle(rowHandle);
                    return FindPreviousVisibleRow(index - 1);
                }
            }
            // If a passed rowHandle is not in tree, start with the last visible row (like grid does).
            return LastVisibleRowHandle();
        }

        public int NextVisibleRowHandle(int rowHandle)
        {
            // Works like PreviousVisibleRowHandle but searches forward from one index after the
            // row or its visible ancestor. It skips group rows and yields int.MinValue once the
            // last data row has been passed.
            if (int.MinValue != rowHandle)
            {
                rowHandle = EnsureVisibleRowHandle(rowHandle);
                if (int.MinValue != rowHandle)
                {
                    int index = GetRowVisibleIndexByHandle(rowHandle);
                    return FindNextVisibleRow(index + 1);
                }
            }
            // If a passed rowHandle is not in tree start with the first visible row.
            return FirstVisibleRowHandle();
        }

        public int LastVisibleRowHandle()
        {
            // Searches backward from the last visible index. For an empty grid the start index is
            // -1, so the loop does not run and int.MinValue is returned.
            return FindPreviousVisibleRow(VisibleRowCount - 1);
        }

        /// <summary>
        /// If a passed rowHandle is not valid look for visible owner row
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <returns></returns>
        private int EnsureVisibleRowHandle(int rowHandle)
        {
            // Climbs GetParentRowHandle until a visible handle is reached. The loop also ends when
            // the chain yields int.MinValue, which callers treat as not found.
            while ((int.MinValue != rowHandle) && (!IsRowVisible(rowHandle)))
            {
                rowHandle = GetParentRowHandle(rowHandle);
            }
            return rowHandle;
        }

        /// <returns>int.MinValue for error</returns>
        private int FindNextVisibleRow(int rowIndex)
        {
            // Group rows found at a visible index are skipped; only handles that pass
            // IsDataRowHandle are returned.
            for (int i = rowIndex; i < VisibleRowCount; i++)
            {
                int result = GetRowHandleByVisibleIndex(i);
                if (IsDataRowHandle(result))
                {
                    return result;
                }
            }
            return int.MinValue;
        }

        /// <returns>int.MinValue for error</returns>
        private int FindPreviousVisibleRow(int rowIndex)
        {
            for (int i = rowIndex; -1 < i; i--)
            {
                int result = GetRowHandleByVisibleIndex(i);
                if (IsDataRowHandle(result))
                {
                    return result;
                }
            }
            return int.MinValue;
        }

        #endregion

        #region IListRefresh implementation

        /// <summary>
        /// Gets id data property value from collection
        /// </summary>
        /// <param name="rowData"></param>
        /// <returns></returns>
        public int? GetRowId(object rowData)
        {
            // Reads the property named by IdentifierColumnName from the row, unwrapping an async
            // proxy first, and converts it with Convert.ToInt32. A missing property, a null or
            // not-loaded value, or a failed conversion gives null, and any exception is swallowed.
            // Example: an Id of type long with value 42 gives 42, while a string "x" gives null.
            try
            {
                var idData = GetRowProperty(rowData, IdentifierColumnName);
                if (IsDataLoaded(idData))
                {
                    return Convert.ToInt32(idData);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Gets row id value form row with GridRowHandle = rowHandle
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <returns>Integer id of row or null</returns>
        public int? GetRowIdFromHandle(int rowHandle)
        {
            try
            {
                // IsRowLoaded is the subclass's check. GetCellValue is read only for loaded rows,
                // and the same null rules as in GetRowId apply.
                if (IsRowLoaded(rowHandle))
                {
                    var idData = GetCellValue(rowHandle, IdentifierColumnName);
                    if (IsDataLoaded(idData))
                    {
                        return Convert.ToInt32(idData);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Can be implemented with global async state if needed
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <returns></returns>
        public abstract bool IsRowLoaded(int rowHandle);
        /// <summary>
        /// Called by the selection handler to fill SelectedItemsCount.
        /// </summary>
        public abstract int GetSelectedItemsCount();
        /// <summary>
        /// Called by Refresh() before a full reload is started.
        /// </summary>
        public abstract void ClearSelection();

        /// <summary>
        /// Checks if value is laded or is not DevExpress null holder
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsDataLoaded(object value)
        {
            // False for null and for DevExpress.Data.NotLoadedObject values; true for anything
            // else.
            return null != value && (!(value is DevExpress.Data.NotLoadedObject));
        }

        protected object GetRowProperty(object rowData, string property)
        {
            // Reflection runs on the underlying row object rather than on the thread-safe proxy.
            // The lookup finds a public instance property by exact name, and a missing property
            // yields null.
            var idRowData = GetThreadSafeRowData(rowData);
            if (null != idRowData)
            {
                var propertyInfo = idRowData.GetType().GetProperty(property);
                if (propertyInfo != null)
                {
                    return propertyInfo.GetValue(idRowData, null);
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the predicate element.property == id over QueryableSource's element type,
        /// composes it as a where call on the source's expression, and returns the current element
        /// after one enumerator step. The constant is typed int, so id must be a boxed int and the
        /// property must be int-typed. Returns null after disposal or when no source is bound.
        /// </summary>
        protected virtual object LoadRowById(string property, object id)
        {
            var query = QueryableSource;
            if (IsDisposed || query == null)
                return null;
            var parameter = System.Linq.Expressions.Expression.Parameter(query.ElementType);
            var left = System.Linq.Expressions.Expression.Property(parameter, property);
            var right = System.Linq.Expressions.Expression.Constant(id, typeof(int));
            var expBody = System.Linq.Expressions.Expression.Equal(left, right);
            var compareExpression = System.Linq.Expressions.Expression.Lambda(expBody, parameter);
            var whereExpression = System.Linq.Expressions.Expression.Call(typeof(Queryable), "WHERE",
                new Type[] { query.ElementType }, query.Expression, compareExpression);
            var newQuery = query.Provider.CreateQuery(whereExpression);
            var rowsEnumerable = newQuery.GetEnumerator();
            // The query runs only when the enumerator advances, so that single step is wrapped in
            // a suppressing scope and the read is not enlisted in any ambient transaction of the
            // calling thread.
            using (new TransactionScope(TransactionScopeOption.Suppress))
            {
                rowsEnumerable.MoveNext();
            }
            return rowsEnumerable.Current;
        }

        protected object LoadRowById(DevExpress.Xpf.Grid.GridColumn column, object id)
        {
            // The column's FieldName, which AddColumnDescription has normalized, becomes the
            // property name in the query.
            if (column != null)
            {
                return LoadRowById(column.FieldName, id);                
            }
            return null;
        }

        protected object LoadRowById(int id)
        {
            return LoadRowById(IdentifierColumnName, id);
        }

        #region Refresh functions

        /// <summary>
        /// False from RefreshCollection until LoadingCollectionCompleted. Refresh(int) and
        /// Refresh(string, object) are ignored while it is false.
        /// </summary>
        public bool CollectionReady { get; private set; }

        /// <summary>
        /// True while a full reload started by RefreshCollection is in progress. It blocks new
        /// reloads and routes single-row refreshes into the updatedRecords queue.
        /// </summary>
        public bool RefreshingCollection { get; private set; }

        public event Action AfterCollectionLoaded;

        /// <summary>
        /// API consumer can check this timestamp to see if collection was refreshed
        /// </summary>
        protected long CollectionRefreshTimestamp { get; private set; }

        /// <summary>
        /// A reload already in progress absorbs further calls. Subclasses must call
        /// LoadingCollectionCompleted when their load ends; until then RefreshingCollection stays
        /// true, and every Refresh overload and every queued row update waits.
        /// </summary>
        public void RefreshCollection()
        {
            if (!RefreshingCollection)
            {
                // RefreshCollection is just called in Refresh().
                // It can be called interleaved after `CollectionReady = false` outdated reload is actually finishing. 
                // Update refresh stamp here to guard async refresh updates.
                ++CollectionRefreshTimestamp;
                CollectionReady = false;
                RefreshingCollection = true;

                RefreshDataSource();
            }
        }

        protected virtual void RefreshDataSource()
        {
            // Re-reads QueryableSource from its binding source; this target update is what starts
            // the reload.
            GetBindingExpression(QueryableSourceProperty).UpdateTarget();
        }

        public void Refresh()
        {
            if (!RefreshingCollection)
            {
                // The selection is cleared only when no reload is running, right before the new
                // reload starts.
                ClearSelection();
                RefreshCollection();
            }
        }

        public void Refresh(int recordId)
        {
            // Single-row refreshes are ignored before the first load completes and while a reload
            // runs. BAS update paths call RefreshRowContent directly and queue their ids instead.
            if (CollectionReady && !RefreshingCollection)
            {
                RefreshRowContent(recordId);
            }
        }

        public void Refresh(string keyName, object keyValue)
        {
            if (CollectionReady && !RefreshingCollection)
            {
                RefreshRowContent(keyName, keyValue);
            }
        }

        protected void LoadingCollectionCompleted()
        {
            // Declared individual method to implement hook and avoid debating about `base` call validity
            textFilterCriteria_ = null;

            // The order matters. The flags are cleared and the request counter reset first, so the
            // ids replayed by DelayedRowsContentRefresh take the asynchronous path rather than
            // being queued again. The subclass hook runs next, and AfterCollectionLoaded is raised
            // last.
            CollectionReady = true;
            RefreshingCollection = false;
            BasUpdateRefreshingCollection = false;

            DelayedRowsContentRefresh();

            OnCollectionLoaded();

            AfterCollectionLoaded?.Invoke();
        }

        protected virtual void OnCollectionLoaded()
        { 
        }

        protected bool OptimizedRowContentUpdate
        {
            // Example: with no earlier failure and 15 lookups still pending, the value is true; at
            // 16 it is false, and OnRecordUpdate falls back to a delayed full reload. Once any row
            // refresh has thrown, it stays false, because nothing in this class clears the failure
            // flag.
            get
            {
                // Partial row refresh threshold
                return !refreshRowContentAfterException && asyncRowContentUpdates < CollectionReloadThreshold;
            }
        }

        protected DevExpress.Xpf.Grid.GridColumn GetGridColumn(string fieldName)
        {
            // Returns the first column whose FieldName matches exactly, or null.
            return Columns.Where(c => c.FieldName == fieldName).FirstOrDefault();
        }

        protected DevExpress.Xpf.Grid.GridColumn GetIdentifierColumn()
        {
            return GetGridColumn(IdentifierColumnName);
        }

        // Added for clean optimization sake in Refresh
        protected void RefreshRowContent(int recordId)
        {
            if (BasUpdateRefreshingLocked)
            {
                // While a reload runs or one is pending, the id is queued with a fresh stamp
                // instead. Example: updates for ids 7, 3 and 7 leave {7:3, 3:2}, which are
                // replayed later as 3, then 7.
                updatedRecords[recordId] = ++refreshRowTimestamp;
            }
            else
            {
                RefreshRowContent(IdentifierColumnName, recordId);
            }
        }

        protected void RefreshRowContent(string keyName, object keyValue)
        {
            // An unknown field name starts no lookup.
            var column = GetGridColumn(keyName);
            if (column != null)
            {
                RefreshRowContent(column, keyValue);
            }
        }

        protected void RefreshRowContent(DevExpress.Xpf.Grid.GridColumn column, object key)
        {
            // The collection stamp is captured before the asynchronous lookup starts, and the
            // in-flight counter read by OptimizedRowContentUpdate is raised. The counter is
            // lowered when the lookup finishes, before its result is read.
            var timestamp = CollectionRefreshTimestamp;
            Interlocked.Increment(ref asyncRowContentUpdates);
            FindRowByValueAsync(column, key)
                .ContinueWith(
                    t =>
                    {
                        Interlocked.Decrement(ref asyncRowContentUpdates);
                        if (t.Result != int.MinValue)
                        {
                            // The row update is posted to the dispatcher and skipped if a reload
                            // has started or is pending, or if the collection stamp has changed,
                            // since the handle found may then refer to different data.
                            Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                    (Action)(() =>
                                    {
                                        if (!BasUpdateRefreshingLocked && (timestamp == CollectionRefreshTimestamp))
                                        {
                                            RefreshRowContent(t.Result, column, key);
                                        }
                                    }
                                )
                            );
                        }

                    }
                );
        }

        /// <summary>
        /// Reloads the entity by key. If the handle still shows the same id, the fresh values are
        /// copied into both the underlying row and the async proxy before the row is redrawn. If
        /// the handle now shows another id, the lookup is started again. A handle with no loaded id
        /// is left alone.
        /// </summary>
        private void RefreshRowContent(int rowHandle, DevExpress.Xpf.Grid.GridColumn column, object key)
        {
            try
            {
                var data = LoadRowById(column, key);
                if (data != null)
                {
                    var currentItemId = GetRowIdFromHandle(rowHandle);
                    if (!currentItemId.HasValue)
                    {
                        return;
                    }

                    if (GetRowId(data) != currentItemId)
                    {
                        RefreshRowContent(column, key);
                    }
                    else
                    {
                        var row = GetRow(rowHandle);
                        if (IsDataLoaded(row))
                        {
                            TryRefreshOriginalRow(row, data);
                            TryRefreshRowContent(row, data);
                            RefreshRow(rowHandle);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure here turns off the optimized path for the grid's lifetime, and later
                // update notifications go through delayed full reloads instead.
                refreshRowContentAfterException = true;
                Trace.WriteLine(ex.Message);
            }
        }

        private void DelayedRowsContentRefresh()
        {
            // The stamps restart because the queue is emptied below.
            refreshRowTimestamp = 0;
            if (0 < updatedRecords.Count)
            {
                SortedDictionary<int, int> timestampedRecordIds = new SortedDictionary<int, int>();
                // Swapping key and value orders the ids by the stamp of their last request. Stamps
                // are unique between replays, so no id is lost in the swap.
                foreach (var item in updatedRecords)
                {
                    // Swap by design
                    timestampedRecordIds[item.Value] = item.Key;
                }
                updatedRecords.Clear();

                foreach (var item in timestampedRecordIds)
                {
                    // Each replayed id goes through RefreshRowContent, which at this point is
                    // unlocked and starts the asynchronous lookup.
                    RefreshRowContent(item.Value);
                }
            }
        }

        #endregion

        #region BAS Updates

        /// <summary>
        /// If this property is true, all BAS update events cause refresh of this control.
        /// </summary>
        public bool AcceptRemoteBasUpdate
        {
            get { return (bool)GetValue(AcceptRemoteBasUpdateProperty); }
            set { SetValue(AcceptRemoteBasUpdateProperty, value); }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly DependencyProperty AcceptRemoteBasUpdateProperty =
            DependencyProperty.Register("AcceptRemoteBasUpdate", typeof(bool), typeof(BaseGridControl), new PropertyMetadata(false));

        /// <summary>
        /// If this property is true, remote BAS update event causes refresh of this control.
        /// </summary>
        public bool AcceptRemoteBasUpdateRefresh
        {
            get { return (bool)GetValue(AcceptRemoteBasUpdateRefreshProperty); }
            set { SetValue(AcceptRemoteBasUpdateRefreshProperty, value); }
        }

        /// <summary>
        /// Defaults to false; it is consulted only for remote Update operations.
        /// </summary>
        public static readonly DependencyProperty AcceptRemoteBasUpdateRefreshProperty =
            DependencyProperty.Register("AcceptRemoteBasUpdateRefresh", typeof(bool), typeof(BaseGridControl), new PropertyMetadata(false));

        /// <summary>
        /// Local changes are always accepted. Remote ones are accepted when AcceptRemoteBasUpdate
        /// is set, or, for Update operations only, when AcceptRemoteBasUpdateRefresh is set.
        /// Example: a remote Insert with only AcceptRemoteBasUpdateRefresh set is rejected.
        /// </summary>
        public bool AcceptBasUpdate(BasUpdateInfoEx obj)
        {
            // local update is handled immediately
            if (obj.isLocalChange)
            {
                return true;
            }

            // remote changes are handled only when requested
            if (AcceptRemoteBasUpdate)
            {
                return true;
            }
            if (obj.Operation == OperationType.Update && AcceptRemoteBasUpdateRefresh)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This overload carries no operation type, so AcceptRemoteBasUpdateRefresh plays no part.
        /// </summary>
        public bool AcceptBasUpdate(bool localChange)
        {
            return localChange || AcceptRemoteBasUpdate;
        }

        /// <summary>
        /// Raised on the UI thread whenever processing yields false. That includes a null
        /// notification, a missing or different table name, unhandled operations and rejected
        /// changes.
        /// </summary>
        public event Action RemoteBasUpdateNotAccepted;

        /// <summary>
        /// Can be called from any thread. The work runs at once when already on the UI thread and
        /// is posted at Background priority otherwise; exceptions are traced rather than rethrown.
        /// </summary>
        public void BasUpdateDataChanged(BasUpdateInfoEx obj, string coreTableName)
        {
            EnsureLocalThread(()=> 
            {
                try
                {
                    if(!BasUpdateDataChangedInternal(obj, coreTableName))
                    {
                        RemoteBasUpdateNotAccepted?.Invoke();
                    }
                }
                catch(Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }, DispatcherPriority.Background);
        }

        /// <returns>True when event was processed</returns>
        private bool BasUpdateDataChangedInternal(BasUpdateInfoEx obj, string coreTableName)
        {
            if (obj == null || string.IsNullOrEmpty(coreTableName))
            {
                return false;
            }

            // Table names are compared case-insensitively under the current culture, and a
            // notification for another table is rejected.
            if (!obj.TableName.Equals(coreTableName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            switch (obj.Operation)
            {
                // A Reload operation skips the acceptance check and reloads at once, unless a
                // reload is already running or pending.
                case OperationType.Reload:
                {
                    BasUpdateReload();
                    return true;
                }
                // Integrity and Extended operations fall through and report false.
                case OperationType.Integrity:
                {                    
                    break;
                }
                case OperationType.Extended:
                {                
                    break;
                }
                case OperationType.Insert:
                {
                    return OnRecordInsert(obj);
                }
                case OperationType.Update:
                {
                    return OnRecordUpdate(obj);
                }
                case OperationType.Delete:
                {
                    return OnRecordDelete(obj);
                }
            }

            return false;
        }

        /// <returns>True if accepted</returns>
        private bool OnRecordUpdate(BasUpdateInfoEx obj)
        {
            // refresh current item in data grid if needed
            if (AcceptBasUpdate(obj))
            {
                // When optimized updates are on, each id in ListID, or RecordId when the list is
                // empty, refreshes its row in place. Otherwise a delayed reload is requested,
                // which happens only if RecordId is 0 or its row is found in the grid.
                if (OptimizedRowContentUpdate)
                {
                    // use ListId if exists
                    if (obj.ListID != null && obj.ListID.Count > 0)
                    {
                        foreach (IIdentifier id in obj.ListID)
                        {
                            RefreshRowContent(id.IntId);
                        }
                    }
                    else
                    {
                        // Refresh row
                        RefreshRowContent(obj.RecordId);
                    }
                }
                else
                {
                    // Refresh collection - refresh only one row
                    BasUpdateReload(obj.RecordId);
                }
                return true;
            }

            return false;
        }

        private bool OnRecordInsert(BasUpdateInfoEx obj)
        {
            // Passing 0 requests a delayed full reload whatever record was inserted.
            if (AcceptBasUpdate(obj))
            {
                // Refresh collection - refresh all rows
                BasUpdateReload(0);
                return true;
            }

            return false;
        }

        private bool OnRecordDelete(BasUpdateInfoEx obj)
        {
            // A delete reloads only when the removed id is still found among the grid's rows.
            if (AcceptBasUpdate(obj))
            {
                // Refresh collection - refresh all rows
                // BAS delete operation sends removed item ID
                BasUpdateReload(obj.RecordId);
                return true;
            }
            return false;
        }

        private void BasUpdateReload()
        {
            // Reloads with zero delay, and only when neither a reload is running nor one is
            // pending.
            if (!BasUpdateRefreshingLocked)
            {
                BasUpdateReloadAsync(TimeSpan.Zero);
            }
        }

        private void BasUpdateReload(int recordId)
        {
            // Delay handed to the request buffer for every reload requested from this path.
            TimeSpan delay = TimeSpan.FromSeconds(1);

            if (RefreshingCollection)
            {
                // Delayed action, the 2nd call can be ignored
                return;
            }

            // A reload already pending only registers one more request; that does not start
            // another wait, because only the first registration does.
            if (BasUpdateRefreshingCollection)
            {
                // Delayed action
                BasUpdateReloadAsync(delay);
                return;
            }

            // Unified behaviour
            if (recordId == 0)
            {
                // Refresh collection - refresh all rows
                BasUpdateReloadAsync(delay);
                return;
            }

            if (recordId != 0)
            {
                var identifierColumn = GetIdentifierColumn();
                if (identifierColumn != null)
                {
                    // The identifier column is searched asynchronously, and a delayed reload is
                    // requested only when the record has a row in the grid. Without an identifier
                    // column, nothing is reloaded.
                    FindRowByValueAsync(identifierColumn, recordId).ContinueWith(
                        t =>
                        {
                            try
                            {
                                if (t.Result != int.MinValue)
                                {
                                    // Delayed action
                                    BasUpdateReloadAsync(delay);
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }

                        }
                    );
                }
            }
        }

        private bool BasUpdateRefreshingCollection
        {
            // Setting true has no effect; setting false clears every pending request.
            get { return 0 < basUpdateRequests_.Requests; }
            set
            {
                if (!value)
                    basUpdateRequests_.Reset();
            }
        }

        private bool BasUpdateRefreshingLocked
        {
            // Either condition routes row refreshes into the updatedRecords queue and makes posted
            // row updates skip their work.
            get { return RefreshingCollection || BasUpdateRefreshingCollection; }
        }

        /// <summary>
        /// Only the registration that brings the count to 1 starts the buffer's task; later ones
        /// just add to the count. When the task completes, RefreshCollection is posted at
        /// Background priority. Example: three deletes in quick succession give counts 1, 2 and 3
        /// but a single reload, after which LoadingCollectionCompleted resets the count.
        /// </summary>
        private void BasUpdateReloadAsync(TimeSpan delay)
        {
            // Register base update request
            if (1 == basUpdateRequests_.Register())
            {
                basUpdateRequests_.Accumulate(delay)
                                .ContinueWith(
                                    t =>
                                    {
                                        Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                                (Action)(() => 
                                                {
                                                    RefreshCollection();
                                                }
                                            )
                                        );
                                    }
                                );
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Name of identifier column
        /// </summary>
        public string IdentifierColumnName
        {
            get { return (string)GetValue(IdentifierColumnNameProperty); }
            set { SetValue(IdentifierColumnNameProperty, value); }
        }

        /// <summary>
        /// Defaults to "Id". It names the property used for id reads, lookups and queued row
        /// refreshes, and it selects the date-filter popup for the identifier column.
        /// </summary>
        public static readonly DependencyProperty IdentifierColumnNameProperty =
            DependencyProperty.Register("IdentifierColumnName", typeof(string), typeof(BaseGridControl), new PropertyMetadata("Id"));

        /// <summary>
        /// Id of the current row (or null if no row is current
        /// </summary>
        public int? CurrentItemId
        {
            get
            {
                // Computed from CurrentItem on every read; the handler below pushes the same value
                // into CurrentItemIdProperty so bindings can follow it.
                return GetRowId(CurrentItem);
            }
        }

        /// <summary>
        /// Just notification event raised upon value change of `CurrentItemId`.
        /// </summary>
        public event EventHandler CurrentRowChanged;

        /// <summary>
        /// The getter above does not read this property; only BaseGridControl_CurrentItemChanged
        /// writes it.
        /// </summary>
        public static readonly DependencyProperty CurrentItemIdProperty =
            DependencyProperty.Register("CurrentItemId", typeof(int?), typeof(BaseGridControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

        private void BaseGridControl_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            // The id is stored in the dependency property before CurrentRowChanged is raised, so
            // handlers can read either source.
            SetValue(CurrentItemIdProperty, CurrentItemId);
            CurrentRowChanged?.Invoke(this, new EventArgs());
        }

        public int? MouseDownItemId 
        {
            get { return (int?)GetValue(MouseDownItemIdProperty); }
            // Writable only through MouseDownItemIdPropertyKey, so outside code can read or bind
            // the value but not set it.
            private set { SetValue(MouseDownItemIdPropertyKey, value); }
        }

        internal static readonly DependencyPropertyKey MouseDownItemIdPropertyKey =
            DependencyProperty.RegisterReadOnly("MouseDownItemId", typeof(int?), typeof(BaseGridControl), new PropertyMetadata());

        public static readonly DependencyProperty MouseDownItemIdProperty = MouseDownItemIdPropertyKey.DependencyProperty;

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // The row under the pointer decides the id. With no row object there, the id is
            // cleared and base mouse-down handling is skipped; otherwise the id is read before
            // base handling runs.
            int rowHandle = (View as DevExpress.Xpf.Grid.TableView).GetRowHandleByMouseEventArgs(e);
            object rowData = GetRow(rowHandle);
            if (rowData == null)
            {
                MouseDownItemId = null;
            }
            else
            {
                MouseDownItemId = GetRowId(rowData);
                base.OnPreviewMouseDown(e);
            }
        }

        /// <summary>
        /// Gets or sets the Queryable Source of the control.
        /// </summary>
        public IQueryable QueryableSource
        {
            get
            {
                // A wrapper value is unwrapped to its Source on read, while the setter stores
                // whatever it receives, so the stored and returned values can differ.
                return Unwrap((IQueryable)GetValue(QueryableSourceProperty));
            }
            set
            {
                SetValue(QueryableSourceProperty, value);
            }
        }

        private static IQueryable Unwrap(IQueryable queryable)
        {
            var wrapper = queryable as IQueryableSourceWrapper;
            if (wrapper != null)
            {
                return wrapper.Source;
            }

            return queryable;
        }

        /// <summary>
        /// Updating this property's binding target is how RefreshDataSource triggers a reload.
        /// </summary>
        public static readonly DependencyProperty QueryableSourceProperty =
            DependencyProperty.Register("QueryableSource", typeof(IQueryable), typeof(BaseGridControl), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

        #region KeyExpression

        /// <summary>
        /// Gets or sets KeyExpression for server mode, if null - column.FieldName is used
        /// </summary>
        public string KeyExpression
        {
            get
            {
                // Readable from any thread: off the UI thread the getter blocks on
                // Dispatcher.Invoke. If GetValue throws, the metadata default, null, is returned.
                return (string)EnsureLocalThread(x => 
                {
                    var property = x as DependencyProperty;
                    try
                    {
                        return GetValue(property);
                    }
                    catch (Exception)
                    {
                        return property.DefaultMetadata.DefaultValue;
                    }
                }, KeyExpressionProperty, DispatcherPriority.Background);
            }
            set
            {
                // The setter uses the posting overload, so a value set from another thread is
                // stored later, and a read made right after such a set can still see the old
                // value.
                EnsureLocalThread(x => 
                {
                    SetValue(KeyExpressionProperty, x);
                }, value, DispatcherPriority.Background);
            }
        }

        public static readonly DependencyProperty KeyExpressionProperty =
            DependencyProperty.Register("KeyExpression", typeof(string), typeof(BaseGridControl),
            new FrameworkPropertyMetadata(null));

        #endregion

        #region Selected items count support

        /// <summary>
        /// Gets the or sets number of selected items
        /// </summary>
        public int SelectedItemsCount
        {
            get { return (int)GetValue(SelectedItemsCountProperty); }
            set { SetValue(SelectedItemsCountProperty, value); }
        }

        /// <summary>
        /// Filled from GetSelectedItemsCount on each selection change. It is publicly writable, so
        /// a manually set value lasts until the next selection change.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsCountProperty =
            DependencyProperty.Register("SelectedItemsCount", typeof(int), typeof(BaseGridControl),
            new FrameworkPropertyMetadata(0,
                FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Raised when row selection changes
        /// </summary>
        public event EventHandler RowSelectionChanged;

        private void BaseGridControl_SelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
        {
            // SelectedItemsCount is updated before RowSelectionChanged is raised, so handlers see
            // the new count.
            SelectedItemsCount = GetSelectedItemsCount();
            RowSelectionChanged?.Invoke(this, new EventArgs());
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Wrapper for the action to be run on local thread regardless it was run from same thread or not
        /// </summary>
        /// <param name="action">Action to run</param>
        /// <param name="priority">Dispatch priority in case of cross-thread call</param>
        protected void EnsureLocalThread(Action action, DispatcherPriority priority = DispatcherPriority.Background)
        {
            if (action != null)
            {
                // Comparing managed thread ids decides between running inline and posting. A
                // posted action runs later, after this method has returned.
                if (Thread.CurrentThread.ManagedThreadId != Dispatcher.Thread.ManagedThreadId)
                {
                    Dispatcher.BeginInvoke(priority, action);
                }
                else
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Wrapper for the callback to be run on local thread regardless it was run from same thread or not
        /// </summary>
        /// <param name="callback">Callback to run</param>
        /// <param name="param">Callback argument</param>
        /// <param name="priority">Dispatch priority in case of cross-thread call</param>
        protected void EnsureLocalThread(SendOrPostCallback callback, object param, DispatcherPriority priority = DispatcherPriority.Background)
        {
            if (callback != null)
            {
                if (Thread.CurrentThread.ManagedThreadId != Dispatcher.Thread.ManagedThreadId)
                {
                    Dispatcher.BeginInvoke(priority, callback, param);
                }
                else
                {
                    callback(param);
                }
            }
        }

        /// <summary>
        /// Unlike the other two overloads, this one blocks: off the UI thread it waits in
        /// Dispatcher.Invoke for the callback's result. A null callback returns null.
        /// </summary>
        protected object EnsureLocalThread(DispatcherOperationCallback callback, object param, DispatcherPriority priority = DispatcherPriority.Background)
        {
            if (callback != null)
            {
                if (Thread.CurrentThread.ManagedThreadId != Dispatcher.Thread.ManagedThreadId)
                {
                    return Dispatcher.Invoke(priority, callback, param);
                }
                else
                {
                    return callback(param);
                }
            }
            return null;
        }

        public static object GetThreadSafeRowData(object rowData)
        {
            // Returns the original row behind DevExpress's read-only thread-safe proxy, the value
            // itself when it is not a proxy, and null for null or not-loaded values.
            if (IsDataLoaded(rowData))
            {
                var tsRowData = rowData as DevExpress.Data.Async.Helpers.ReadonlyThreadSafeProxyForObjectFromAnotherThread;
                return null != tsRowData ? tsRowData.OriginalRow : rowData;
            }
            return null;
        }

        protected void TryRefreshRowContent(object rowObject, object currentRow)
        {
            // Copies the new row's property values into the proxy's content array by position, for
            // as many slots as both sides have, on the assumption that the slots follow the
            // property order of the new row's type. Rows that are not proxies are left unchanged.
            var tsRowData = rowObject as DevExpress.Data.Async.Helpers.ReadonlyThreadSafeProxyForObjectFromAnotherThread;
            if (null != tsRowData)
            {
                // number of columns of rowObject can be greater than number of
                // columns in current row, update only number of columns in current row
                object[] rowDataContent = tsRowData.Content;
                PropertyInfo[] propInfo = currentRow.GetType().GetProperties();
                var len = Math.Min(rowDataContent.Length, propInfo.Length);

                for (int i = 0; i < len; i++)
                {
                    object value = propInfo[i].GetValue(currentRow, null);
                    rowDataContent[i] = value;
                }
            }
        }

        protected void TryRefreshOriginalRow(object rowObject, object currentRow)
        {
            // Copies every public property of the underlying row from the new row, reading through
            // the underlying row's PropertyInfo objects, so both rows must be of the same type.
            // Any exception, such as a read-only property or a type mismatch, stops the copy and
            // is swallowed, so a partial update is possible.
            try
            {
                var tsRowData = GetThreadSafeRowData(rowObject);
                if (null != tsRowData)
                {
                    PropertyInfo[] rowAcc = tsRowData.GetType().GetProperties();
                    foreach (PropertyInfo propInfo in rowAcc)
                    {
                        object value = propInfo.GetValue(currentRow, null);
                        propInfo.SetValue(tsRowData, value, null);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        public IEnumerable<IColumnDynamicPropertyData> ColumnDescriptions
        {
            get
            {
                return GetValue(ColumnDescriptionsProperty) as IEnumerable<IColumnDynamicPropertyData>;
            }
            set
            {
                SetValue(ColumnDescriptionsProperty, value);
            }
        }

        /// <summary>
        /// The default value is one collection created at registration. Every change of value goes
        /// through OnColumnDescriptionsPropertyChanged, which rebuilds the columns.
        /// </summary>
        public static readonly DependencyProperty ColumnDescriptionsProperty =
            DependencyProperty.Register("ColumnDescriptions", typeof(IEnumerable<IColumnDynamicPropertyData>), typeof(BaseGridControl),
            new UIPropertyMetadata(new ObservableCollection<IColumnDynamicPropertyData>(), OnColumnDescriptionsPropertyChanged));

        /// <summary>
        /// Raised after the columns are rebuilt from descriptions, and after search-panel flags are
        /// reapplied.
        /// </summary>
        public event Action ColumnsDescriptionsUpdated;

        public IEnumerable<GridDecorationDTO> RowDecorations
        {
            get
            {
                return GetValue(RowDecorationsProperty) as IEnumerable<GridDecorationDTO>;
            }
            set
            {
                SetValue(RowDecorationsProperty, value);
            }
        }

        /// <summary>
        /// This property has no change callback. A new value reaches only columns built afterwards,
        /// because each column's style converter receives the value that was current when that
        /// column was built.
        /// </summary>
        public static readonly DependencyProperty RowDecorationsProperty =
            DependencyProperty.Register("RowDecorations", typeof(IEnumerable<GridDecorationDTO>), typeof(BaseGridControl));

        public void ColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change in the description collection rebuilds every column.
            UpdateColumnDescriptions();
        }

        private static void OnColumnDescriptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Moves the collection-changed subscription from the old value to the new one, keeps
            // the new one so ClosingFrame can detach it, and then rebuilds the columns.
            BaseGridControl bgControl = d as BaseGridControl;
            if (bgControl != null)
            {
                var oldValue = e.OldValue as INotifyCollectionChanged;
                var newValue = e.NewValue as INotifyCollectionChanged;

                if (oldValue != null)
                {
                    //old value unsubscribe
                    oldValue.CollectionChanged -= bgControl.ColumnsCollectionChanged;
                }
                if (newValue != null)
                {
                    //new value - subscribe
                    newValue.CollectionChanged += bgControl.ColumnsCollectionChanged;
                    //store reference
                    bgControl.notifyColumnsCollectionChanged = newValue;
                }
                bgControl.UpdateColumnDescriptions();
            }
        }

        // Does not seam complete but works for now.
        protected DevExpress.Data.Filtering.CriteriaOperator RestoreOriginalColumns(DevExpress.Data.Filtering.CriteriaOperator op)
        {
            // Returns a copy of the criteria in which each property operand named after a column's
            // normalized FieldName is renamed back to the description's original FieldName through
            // DataBaseColumns. The walk is breadth-first through group, function, binary, unary,
            // between and in operators; other operator kinds are neither renamed nor entered.
            // Names with no mapping or a blank mapping stay as they are, and the input operator is
            // left unmodified because the walk runs on a clone.
            if (op == null)
            {
                return null;
            }

            var queue = new Queue<DevExpress.Data.Filtering.CriteriaOperator>(32);
            var result = DevExpress.Data.Filtering.CriteriaOperator.Clone(op);
            queue.Enqueue(result);

            while (0 < queue.Count)
            {
                op = queue.Dequeue();
                
                var rename_op = op as DevExpress.Data.Filtering.OperandProperty;
                if (rename_op != null)
                {
                    string normalizedProperty;
                    if(DataBaseColumns.TryGetValue(rename_op.PropertyName, out normalizedProperty))
                    {
                        if (!string.IsNullOrWhiteSpace(normalizedProperty))
                        {
                            rename_op.PropertyName = normalizedProperty;
                        }
                    }
                    continue;
                }

                var group_op = op as DevExpress.Data.Filtering.GroupOperator;
                if (group_op != null)
                {
                    foreach (var gop in group_op.Operands)
                    {
                        queue.Enqueue(gop);
                    }
                    continue;
                }

                var function_op = op as DevExpress.Data.Filtering.FunctionOperator;
                if (function_op != null)
                {
                    foreach (var fop in function_op.Operands)
                    {
                        queue.Enqueue(fop);
                    }
                    continue;
                }

                var binary_op = op as DevExpress.Data.Filtering.BinaryOperator;
                if (binary_op != null)
                {
                    queue.Enqueue(binary_op.LeftOperand);
                    queue.Enqueue(binary_op.RightOperand);
                    continue;
                }

                var unary_op = op as DevExpress.Data.Filtering.UnaryOperator;
                if (unary_op != null)
                {
                    queue.Enqueue(unary_op.Operand);
                    continue;
                }

                var between_op = op as DevExpress.Data.Filtering.BetweenOperator;
                if (between_op != null)
                {
                    queue.Enqueue(between_op.TestExpression);
                    queue.Enqueue(between_op.LeftOperand);
                    queue.Enqueue(between_op.RightOperand);
                    continue;
                }

                var in_op = op as DevExpress.Data.Filtering.InOperator;
                if (in_op != null)
                {
                    queue.Enqueue(in_op.LeftOperand);
                    foreach (var iop in in_op.Operands)
                    {
                        queue.Enqueue(iop);
                    }
                    continue;
                }
            }

            return result;
        }

        /// <summary>
        ///     Called as part of AddColumnDescription.
        ///     Can be overriden to provide extra logic.
        /// </summary>
        /// <param name="gridColumn"></param>
        /// <param name="columnDescription"></param>
        /// <returns></returns>
        protected virtual bool PreapreColumnSettings(DevExpress.Xpf.Grid.GridColumn gridColumn,
            IColumnDynamicPropertyData columnDescription)
        {
            // The base version changes nothing and returns false.
            return false;
        }

        /// <summary>
        /// The normalized-to-original name map is cleared before the columns are removed, so
        /// RestoreOriginalColumns renames nothing until columns are added again.
        /// </summary>
        public void ClearColumnDescription()
        {
            // If needed data from `DataBaseColumns` should be saved somewere else 
            // and a proper database columns should be set for `DataBaseColumns` here.
            DataBaseColumns.Clear();

            // At least speed up this
            while (Columns.Count > 0)
            {
                Columns.RemoveAt(0);
            }
        }

        /// <summary>
        /// Builds one grid column from a description and appends it. The FieldName is normalized
        /// for binding, and the first description with a given normalized name sets its
        /// DataBaseColumns entry. A description that names a cell template resource gets that
        /// template and skips the generated one. Otherwise a TextBlock, or a CheckBoxEx for bool
        /// fields, is generated with content and style bindings, alignment and date edit settings.
        /// </summary>
        public void AddColumnDescription(IColumnDynamicPropertyData columnDescription)
        {
            var gridColumn = new DevExpress.Xpf.Grid.GridColumn();
            gridColumn.FieldName = Utils.NormalizePropertyName(columnDescription.FieldName);
            gridColumn.Visible = columnDescription.IsVisible;
            gridColumn.ColumnFilterMode =
                columnDescription.UseTextFilterMode ? DevExpress.Xpf.Grid.ColumnFilterMode.DisplayText : DevExpress.Xpf.Grid.ColumnFilterMode.Value;
            gridColumn.Fixed = columnDescription.FixedColumn ? DevExpress.Xpf.Grid.FixedStyle.Left : DevExpress.Xpf.Grid.FixedStyle.None;
            gridColumn.HeaderToolTip = columnDescription.HeaderTooltip;
            gridColumn.SortFieldName = columnDescription.SortFieldName;
            gridColumn.ShowInColumnChooser = columnDescription.ShowInColumnChooser;
            gridColumn.ReadOnly = columnDescription.ReadOnly;

            // Repeated normalized names keep their first mapping; Add would throw on a repeated
            // key.
            if (!DataBaseColumns.ContainsKey(gridColumn.FieldName))
            {
                DataBaseColumns.Add(gridColumn.FieldName, columnDescription.FieldName);
            }

            //`gridColumn.FieldName` normalization should not cause collision for two `IColumnDynamicPropertyData`
            //with `FieldName` = alias + '.' + property_A and property_B. This would cause adding two columns 
            //with the same `FieldName`/`DataBaseColumns`/Binding and would natually lead to exception
            //connected with multiple properties mapped to the core table.
            //
            //`PreapreColumnSettings` runs before the rest of the setup since
            //it can change some property of `DevExpress.Xpf.Grid.GridColumn gridColumn`
            PreapreColumnSettings(gridColumn, columnDescription);
            
            // The searchability, header and attribute steps run after the hook, so any value the
            // hook set for those same properties is overwritten.
            SetSearchablityForColumn(gridColumn, columnDescription);

            SetColumnHeader(gridColumn, columnDescription);

            SetColumnAttributes(gridColumn, columnDescription);

            MultiBinding columnStyleBinding = SetColumnRowDecorationStyleBinding(columnDescription);

            Binding contentBinding = SetColumnDecorationStyleBinding(columnDescription);

            if (
                columnDescription.FieldType == typeof(DateTime) ||
                columnDescription.FieldType == typeof(DateTime?) ||
                columnDescription.FieldName == IdentifierColumnName
            )
            {
                // Date columns and the identifier column use the date-filter popup template;
                // TryFindResource leaves it null when the resource is missing.
                gridColumn.CustomColumnFilterPopupTemplate =
                    TryFindResource("PopupWithNewDateFiltersTemplate") as DataTemplate;
            }

            DataTemplate dataTemplate = new DataTemplate();
            
            if (columnDescription.ColumnCellTemplate != null)
            {
                // FindResource throws when the named resource is missing. This path returns before
                // the alignment, edit settings and generated bindings below.
                dataTemplate = FindResource(columnDescription.ColumnCellTemplate) as DataTemplate;
                gridColumn.CellTemplate = dataTemplate;

                Columns.Add(gridColumn);
                return;
            }

            // Right is the fallback for unrecognized strings, but the value is applied to text
            // cells only when an alignment string is given.
            HorizontalAlignment rowDataHorizontalAlignment = System.Windows.HorizontalAlignment.Right;

            if (columnDescription.HorizontalAlignment != null)
            {
                if (columnDescription.HorizontalAlignment == "Left")
                {
                    rowDataHorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                }
                else if (columnDescription.HorizontalAlignment == "Right")
                {
                    rowDataHorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                }
                else if (columnDescription.HorizontalAlignment == "Center")
                {
                    rowDataHorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                }
                else if (columnDescription.HorizontalAlignment == "Stretch")
                {
                    rowDataHorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                }
                else
                {
                    rowDataHorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                }
            }

            FrameworkElementFactory factory = new FrameworkElementFactory();

            if (columnDescription.FieldType == typeof(DateTime) || columnDescription.FieldType == typeof(DateTime?))
            {
                // A date column gets an editor display format only when FormatString is set; the
                // cell text format itself comes from SetColumnDecorationStyleBinding.
                if (!String.IsNullOrEmpty(columnDescription.FormatString))
                {
                    gridColumn.EditSettings = new DevExpress.Xpf.Editors.Settings.DateEditSettings
                    {
                        DisplayFormat = columnDescription.FormatString
                    };
                }
            }

            if (columnDescription.FieldType == typeof(decimal?) || columnDescription.FieldType == typeof(decimal) || columnDescription.FieldType == typeof(double?) || columnDescription.FieldType == typeof(double))
            {
                // Numeric cells without an explicit alignment are right-aligned; an explicit
                // alignment is applied further down, for text cells only.
                if (columnDescription.HorizontalAlignment == null)
                {
                    factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                }
            }

            if (columnDescription.FieldType == typeof(bool) || columnDescription.FieldType == typeof(bool?))
            {
                // Bool fields render as CheckBoxEx bound through IsChecked, always centered and
                // without the row-decoration style binding.
                factory.Type = typeof(CheckBoxEx);

                factory.SetValue(ToggleButton.IsCheckedProperty, contentBinding);
                factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            }
            else
            {
                // All other fields render a TextBlock whose text comes from the content binding
                // and whose style comes from the row-decoration converter.
                factory.Type = typeof(TextBlock);

                factory.SetValue(TextBlock.TextProperty, contentBinding);
                factory.SetValue(StyleProperty, columnStyleBinding);

                if (columnDescription.HorizontalAlignment != null)
                {
                    factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, rowDataHorizontalAlignment);
                }
            }

            dataTemplate.VisualTree = factory;

            gridColumn.CellTemplate = dataTemplate;

            Columns.Add(gridColumn);
        }

        private void UpdateColumnDescriptions()
        {
            // A null description set leaves the existing columns in place but still sets
            // gridColumnsAddedFromColumnDescriptions, which ends the wait started in OnLoaded.
            if (ColumnDescriptions != null)
            {
                ClearColumnDescription();

                foreach (var column in ColumnDescriptions)
                    AddColumnDescription(column);

                if (ColumnsDescriptionsUpdated != null)
                    ColumnsDescriptionsUpdated();
            }
            gridColumnsAddedFromColumnDescriptions = true;
        }

        private void SetSearchablityForColumn(DevExpress.Xpf.Grid.GridColumn gridColumn, IColumnDynamicPropertyData columnDescription)
        {
            // Maps the nullable flag to the grid's three-state value: null gives Default, true
            // gives True and false gives False.
            if (!columnDescription.IncludeInSerachPanel.HasValue)
            {
                gridColumn.AllowSearchPanel = DevExpress.Utils.DefaultBoolean.Default;
            }
            else if (columnDescription.IncludeInSerachPanel == true)
            {
                gridColumn.AllowSearchPanel = DevExpress.Utils.DefaultBoolean.True;
            }
            else
            {
                gridColumn.AllowSearchPanel = DevExpress.Utils.DefaultBoolean.False;
            }
        }

        public void RefreshSearchablityForColumns()
        {
            // Reapplies search-panel flags to existing columns matched by normalized FieldName,
            // without rebuilding them; descriptions with no matching column are skipped.
            foreach (IColumnDynamicPropertyData columnDescription in ColumnDescriptions)
            {
                var gridColumn =
                    Columns.Where(x => x.FieldName == Utils.NormalizePropertyName(columnDescription.FieldName)).FirstOrDefault();
                if (gridColumn != null)
                {
                    SetSearchablityForColumn(gridColumn, columnDescription);
                }
            }
            ColumnsDescriptionsUpdated?.Invoke();
        }

        private void SetColumnHeader(DevExpress.Xpf.Grid.GridColumn gridColumn, IColumnDynamicPropertyData columnDescription)
        {
            // With a header converter, the header comes from a template whose ContentControl binds
            // asynchronously to HeaderText through that converter; without one, HeaderText is used
            // directly.
            if (columnDescription.HeaderConverter != null)
            {
                Binding headerContentBinding = new Binding();

                headerContentBinding.Mode = BindingMode.OneWay;
                headerContentBinding.IsAsync = true;
                headerContentBinding.Converter = columnDescription.HeaderConverter;
                headerContentBinding.Source = columnDescription.HeaderText;

                FrameworkElementFactory dataTemplateFactory = new FrameworkElementFactory(typeof(ContentControl));
                dataTemplateFactory.SetValue(ContentControl.ContentProperty, headerContentBinding);

                DataTemplate dataTemplate = new DataTemplate(typeof(DependencyObject));
                dataTemplate.VisualTree = dataTemplateFactory;

                gridColumn.HeaderTemplate = dataTemplate;
            }
            else
            {
                gridColumn.Header = columnDescription.HeaderText;
            }
        }

        private void SetColumnAttributes(DevExpress.Xpf.Grid.GridColumn gridColumn, IColumnDynamicPropertyData columnDescription)
        {
            // FixedWidth is always copied, while Width is copied only when given, so a null keeps
            // the grid's default width.
            gridColumn.FixedWidth = columnDescription.FixedWidth;

            if (columnDescription.Width != null)
            {
                gridColumn.Width = (double)columnDescription.Width;
            }

            if (columnDescription.SortIndex != null)
            {
                gridColumn.SortIndex = columnDescription.SortIndex.Value;

                // SortDesc true sorts descending; false or null sorts ascending.
                if (columnDescription.SortDesc == true)
                {
                    gridColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                }
                else
                {
                    gridColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                }
            }
        }

        private MultiBinding SetColumnRowDecorationStyleBinding(IColumnDynamicPropertyData columnDescription)
        {
            // The converter receives the row object and the cell data context, together with the
            // field type, the grid's RowDecorations and the column's decorations, and yields the
            // TextBlock style.
            MultiBinding multiBinding = new MultiBinding();

            var binding1 = new Binding("RowData.Row");
            var binding2 = new Binding("Data");

            multiBinding.Bindings.Add(binding1);
            multiBinding.Bindings.Add(binding2);

            multiBinding.Converter = new GridRowToCellStyleConverter(columnDescription.FieldType,
                                                                     RowDecorations,
                                                                     columnDescription.ColumnDecorations);
            return multiBinding;
        }

        private Binding SetColumnDecorationStyleBinding(IColumnDynamicPropertyData columnDescription)
        {
            // Formats are chosen by precedence: a default based on type is set first, and a
            // non-empty FormatString replaces it. Example: a decimal 1234.5 shows with two
            // decimals and group separators under N2, a double 3.5 shows as 3.50 under the custom
            // pattern, which keeps two to nine decimals, and dates show as day, month and year
            // separated by dashes.
            Binding contentBinding = new Binding();

            contentBinding.Mode = BindingMode.OneWay;
            contentBinding.IsAsync = true;

            //stringformat  for dates if needed
            if (columnDescription.FieldType == typeof(DateTime) || columnDescription.FieldType == typeof(DateTime?))
            {
                contentBinding.StringFormat = "dd-MM-yyyy";
            }
            if (columnDescription.FieldType == typeof(decimal?) || columnDescription.FieldType == typeof(decimal))
            {
                contentBinding.StringFormat = "N2";
            }
            if (columnDescription.FieldType == typeof(double?) || columnDescription.FieldType == typeof(double))
            {
                contentBinding.StringFormat = "#####0.00#######";
            }

            if(!string.IsNullOrEmpty(columnDescription.FormatString))
            {
                contentBinding.StringFormat = columnDescription.FormatString;
            }
            
            // With a content converter, the binding takes the whole Data object and passes the
            // original FieldName as the parameter of a converter that wraps it; otherwise it binds
            // the cell's Value.
            if (columnDescription.ContentConverter != null && columnDescription.ColumnCellTemplate == null)
            {
                contentBinding.Path = new PropertyPath("Data");

                contentBinding.Converter = new DynamicRowDataToPropertyConverter()
                { 
                    InnerConverter = columnDescription.ContentConverter 
                };
                contentBinding.ConverterParameter = columnDescription.FieldName;
            }
            else
            {
                contentBinding.Path = new PropertyPath("Value");
            }

            return contentBinding;
        }

        #region Implementation of IDisposableExt

        public bool IsDisposed { get; private set; }
        public event EventHandler Disposed;

        /// <summary>
        /// Diposes the control
        /// </summary>
        public void Dispose()
        {
            // The public Dispose runs the full cleanup, including the part guarded by disposing.
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs only once; later calls do nothing. Sources, bindings and owned objects are
            // released only when disposing is true, while events, the column map, the view and the
            // signal manager reference are dropped in both cases. Disposed is raised last, after
            // IsDisposed is set, and its handlers are removed afterwards.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    ItemsSource = null;
                    QueryableSource = null;
                    CleanupHelper.ClearInputBindings(InputBindings);
                    BindingOperations.ClearAllBindings(this);
                    this.ClearValue(ColumnDescriptionsProperty);
                    this.ClearValue(RowDecorationsProperty);
                    this.ColumnDescriptions = null;
                    this.RowDecorations = null;
                    SetValue(CommandHelper.BindableCurrentItemSourceProperty, null);
                    BindingOperations.ClearAllBindings(View);
                    signalManager?.Dispose(); 
                    DataBaseColumns.Clear();
                    // The view is disposed here and set to null further down.
                    if (View is IDisposable)
                    {
                        (View as IDisposable).Dispose();
                    }
                }
                BeforeGridControlBinding = null;
                AfterGridControlBinding = null;
                AfterCollectionLoaded = null;
                RemoteBasUpdateNotAccepted = null;
                RowSelectionChanged = null;
                ColumnsDescriptionsUpdated = null;
                DataBaseColumns = null;
                View = null;
                signalManager = null;
                IsDisposed = true;
                Disposed?.Invoke(this, new EventArgs());
                Disposed = null;
            }
        }

        #endregion

        #region Implementation of IBindableProperiesSet

        /// <summary>
        /// Explicit implementation that passes through to the grid's own FilterString.
        /// </summary>
        string IBindableProperiesSet.FilterString
        {
            get { return base.FilterString; }
            set { base.FilterString = value; }
        }

        InputBindingCollection IBindableProperiesSet.InputBindings => InputBindings;

        #endregion

        /// <summary>
        /// Maps each column's normalized FieldName to the description's original FieldName.
        /// AddColumnDescription fills it, RestoreOriginalColumns reads it, and Dispose sets it to
        /// null.
        /// </summary>
        private Dictionary<string, string> DataBaseColumns = new Dictionary<string, string>();
    }
}
