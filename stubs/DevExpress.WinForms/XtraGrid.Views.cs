// Stand-in for DevExpress.XtraGrid.Views (Base, Grid, Grid.ViewInfo, Layout, WinExplorer, BandedGrid): the view
// binds the rows of its grid's DataSource, shows them through its columns (display formats, column editors,
// unbound columns, display-text and style events), edits cells, sorts, and reports focus and selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedCell, ShowForFocusedRow, ShowOnlyInEditor }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    /// <summary>Base of the views: the grid it draws on and the mouse and key events, sent with the view as sender.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        GridControl grid;
        public GridControl GridControl
        {
            get => grid;
            set { if (grid == value) return; grid = value; if (value != null) Attach(value); }
        }
        public string Name { get; set; }
        public string ViewCaption { get; set; }
        public object Tag { get; set; }
        public object DataSource => grid?.DataSource;
        public virtual int RowCount => 0;
        public int DataRowCount => RowCount;
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler DataSourceChanged;

        protected virtual void Attach(GridControl g)
        {
            g.Click += (s, e) => { if (Shown) Click?.Invoke(this, e); };
            g.DoubleClick += (s, e) => { if (Shown) DoubleClick?.Invoke(this, e is MouseEventArgs m ? m : new MouseEventArgs(Control.MouseButtons, 2, g.PointToClient(Control.MousePosition).X, g.PointToClient(Control.MousePosition).Y, 0)); };
            g.MouseDown += (s, e) => { if (Shown) MouseDown?.Invoke(this, new DevExpress.Utils.DXMouseEventArgs(e)); };
            g.MouseUp += (s, e) => { if (Shown) MouseUp?.Invoke(this, e); };
            g.MouseMove += (s, e) => { if (Shown) MouseMove?.Invoke(this, new DevExpress.Utils.DXMouseEventArgs(e)); };
            g.KeyDown += (s, e) => { if (Shown) KeyDown?.Invoke(this, e); };
            g.KeyPress += (s, e) => { if (Shown) KeyPress?.Invoke(this, e); };
            g.GotFocus += (s, e) => { if (Shown) GotFocus?.Invoke(this, e); };
            g.LostFocus += (s, e) => { if (Shown) LostFocus?.Invoke(this, e); };
        }

        /// <summary>Whether the grid shows this view (only its main view draws and takes the grid's events).</summary>
        protected bool Shown => grid != null && grid.MainView == this;
        internal virtual void Bind() => DataSourceChanged?.Invoke(this, EventArgs.Empty);
        public virtual bool PostEditor() => true;
        public virtual BaseEdit ActiveEditor => null;
        public virtual void RefreshData() => Bind();
        public void LayoutChanged() => grid?.Invalidate();
        public void Invalidate() => grid?.Invalidate();
        public void BeginUpdate() => grid?.SuspendLayout();
        public void EndUpdate() { grid?.ResumeLayout(); grid?.Invalidate(); }
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub. In DevExpress they bracket initialization
        /// so that the view holds back its updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        public void Focus() => grid?.Focus();
        public void ExportToXlsx(string filePath) => grid?.ExportToXlsx(filePath);
        /// <summary>
        /// The options argument is ignored here, so the export always uses default settings.
        /// DevExpress applies the given export options.
        /// </summary>
        public void ExportToXlsx(string filePath, object options) => grid?.ExportToXlsx(filePath);
        public void ExportToCsv(string filePath) => grid?.ExportToCsv(filePath);
        public void ExportToPdf(string filePath) => grid?.ExportToPdf(filePath);
        public void ShowRibbonPrintPreview() => grid?.ShowRibbonPrintPreview();
        /// <summary>
        /// ShowPrintPreview opens the ribbon preview in this stub. DevExpress ShowPrintPreview
        /// opens the standard, non-ribbon print preview.
        /// </summary>
        public void ShowPrintPreview() => grid?.ShowRibbonPrintPreview();
        /// <summary>
        /// Print only opens the ribbon print preview here. In DevExpress, Print sends the view
        /// straight to the printer.
        /// </summary>
        public void Print() => grid?.ShowRibbonPrintPreview();
        /// <summary>Writes the columns' layout (field, visibility, order, width) to an XML file.</summary>
        public void SaveLayoutToXml(string path)
        {
            // Only each column's field name, visibility, visible index and width are written, in
            // this stub's own element layout. DevExpress SaveLayoutToXml writes its own layout
            // format, which holds far more view settings than these four column values.
            if (!(this is ColumnView cv)) return;
            new System.Xml.Linq.XElement("GridLayout", cv.Columns.Cast<GridColumn>().Select(c => new System.Xml.Linq.XElement("Column",
                new System.Xml.Linq.XAttribute("FieldName", c.FieldName), new System.Xml.Linq.XAttribute("Visible", c.Visible),
                new System.Xml.Linq.XAttribute("VisibleIndex", c.VisibleIndex), new System.Xml.Linq.XAttribute("Width", c.Width)))).Save(path);
        }
        /// <summary>Puts the columns back as SaveLayoutToXml wrote them; a missing file changes nothing.</summary>
        public void RestoreLayoutFromXml(string path)
        {
            if (!(this is ColumnView cv) || !System.IO.File.Exists(path)) return;
            foreach (var x in System.Xml.Linq.XElement.Load(path).Elements("Column"))
            {
                var c = cv.Columns.Cast<GridColumn>().FirstOrDefault(k => k.FieldName == (string)x.Attribute("FieldName"));
                if (c == null) continue;
                c.Width = (int)x.Attribute("Width");
                c.Visible = (bool)x.Attribute("Visible");
                if (c.Visible) c.VisibleIndex = (int)x.Attribute("VisibleIndex");
            }
        }
    }

    public class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool AutoUpdateTotalSummary { get; set; } = true;
        public GridEditingMode EditingMode { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool ImmediateUpdateRowPosition { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public DefaultBoolean AllowFixedGroups { get; set; }
        public bool SummariesIgnoreNullValues { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
    }

    public class ColumnViewOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; }
        public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; }
        public string CheckBoxSelectorField { get; set; }
    }

    public class ColumnViewOptionsFilter
    {
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool ShowAllTableValuesInFilterPopup { get; set; }
        public bool AllowMRUFilterList { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public FilterMode FilterMode { get; set; }
    }

    public enum FilterMode { Default, Extended, Smart }
    public enum GridEditingMode { Default, Inplace, EditForm, EditFormInplace, EditFormInplaceHideCurrentRow }

    public class ColumnViewOptionsFind
    {
        public bool AlwaysVisible { get; set; }
        public FindPanelBehavior Behavior { get; set; }
        public bool ShowCloseButton { get; set; } = true;
        public bool ExpandNodesOnIncrementalSearch { get; set; }
        public bool AllowFindPanel { get; set; } = true;
        public GridFindPanelLocation FindPanelLocation { get; set; }
    }

    public class OptionsClipboard
    {
        public DefaultBoolean AllowCopy { get; set; }
        public DefaultBoolean CopyColumnHeaders { get; set; }
        public DevExpress.Export.ClipboardMode ClipboardMode { get; set; }
    }

    public class OptionsLayoutGrid
    {
        public OptionsColumnLayout Columns { get; } = new OptionsColumnLayout();
    }

    public class OptionsColumnLayout
    {
        public bool RemoveOldColumns { get; set; } = true;
        public bool AddNewColumns { get; set; } = true;
    }

    public class ColumnViewOptionsView
    {
        public bool ShowViewCaption { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    /// <summary>The view with columns: all row, cell, focus and selection work is here.</summary>
    public class ColumnView : BaseView
    {
        List<object> rows = new List<object>();
        IList source;
        object boundSource;
        int lastFocused = GridControl.InvalidRowHandle;
        GridColumn lastFocusedColumn;
        bool building;
        readonly Dictionary<Tuple<int, GridColumn>, string> columnErrors = new Dictionary<Tuple<int, GridColumn>, string>();

        public ColumnView() { Columns = new GridColumnCollection(this); }
        public ColumnView(GridControl grid) : this() { GridControl = grid; }

        public GridColumnCollection Columns { get; }
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public OptionsClipboard OptionsClipboard { get; } = new OptionsClipboard();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        /// <summary>
        /// ActiveFilterString and ActiveFilterEnabled are stored but never read when rows are
        /// built, so setting a filter string hides no rows in this stub. DevExpress filters the
        /// view's rows by the active filter string.
        /// </summary>
        public string ActiveFilterString { get; set; } = "";
        public bool ActiveFilterEnabled { get; set; } = true;
        public string FindFilterText { get; private set; } = "";
        public string SearchString => FindFilterText;
        public override int RowCount => rows.Count;
        public IEnumerable<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event ValidateRowEventHandler ValidateRow;
        public event InvalidRowExceptionEventHandler InvalidRowException;
        public event DevExpress.XtraEditors.BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event DevExpress.XtraEditors.InvalidValueExceptionEventHandler InvalidValueException;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler RowCountChanged;
        public event RowObjectEventHandler RowUpdated;
        /// <summary>
        /// ColumnFilterChanged and Layout are never raised by this stub. In DevExpress,
        /// ColumnFilterChanged is raised when the view's filter changes.
        /// </summary>
        public event EventHandler ColumnFilterChanged;
        public event EventHandler Layout;
        public event EventHandler EndSorting;
        public event CustomColumnSortEventHandler CustomColumnSort;

        internal GridView AsGrid => this as GridView;

        protected override void Attach(GridControl g)
        {
            base.Attach(g);
            g.CellValueNeeded += (s, e) => { if (!Shown) return; if (e.RowIndex < rows.Count && g.Columns[e.ColumnIndex].Tag is GridColumn c) e.Value = CellValue(e.RowIndex, c, g.Columns[e.ColumnIndex]); };
            g.CellValuePushed += (s, e) => { if (!Shown) return; if (e.RowIndex < rows.Count && g.Columns[e.ColumnIndex].Tag is GridColumn c) PushValue(e.RowIndex, c, e.Value); };
            g.CellFormatting += (s, e) => { if (!Shown) return; if (e.RowIndex >= 0 && e.RowIndex < rows.Count && g.Columns[e.ColumnIndex].Tag is GridColumn c) FormatCell(e.RowIndex, c, e.CellStyle); };
            g.CellBeginEdit += (s, e) =>
            {
                if (!Shown) return;
                var c = g.Columns[e.ColumnIndex].Tag as GridColumn;
                if (!OptionsBehavior.Editable || OptionsBehavior.ReadOnly || c == null || !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly) { e.Cancel = true; return; }
                var a = new CancelEventArgs();
                ShowingEditor?.Invoke(this, a);
                e.Cancel = a.Cancel;
            };
            g.EditingControlShowing += (s, e) => { if (Shown) ShownEditor?.Invoke(this, EventArgs.Empty); };
            g.CellEndEdit += (s, e) => { if (Shown) HiddenEditor?.Invoke(this, EventArgs.Empty); };
            g.CellValidating += (s, e) =>
            {
                if (!Shown) return;
                if (ValidatingEditor == null || !g.IsCurrentCellInEditMode || !(g.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
                var a = new DevExpress.XtraEditors.BaseContainerValidateEditorEventArgs(Parse(e.RowIndex, c, e.FormattedValue));
                ValidatingEditor(this, a);
                if (a.Valid) return;
                var x = new DevExpress.XtraEditors.InvalidValueExceptionEventArgs(a.ErrorText, null, a.Value);
                InvalidValueException?.Invoke(this, x);
                if (x.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(x.ErrorText, x.WindowCaption ?? "");
                e.Cancel = x.ExceptionMode != ExceptionMode.Ignore && x.ExceptionMode != ExceptionMode.NoAction || !a.Valid;
            };
            g.RowValidating += (s, e) =>
            {
                if (!Shown) return;
                if (ValidateRow == null || e.RowIndex >= rows.Count || !g.IsCurrentRowDirty) return;
                var a = new ValidateRowEventArgs(e.RowIndex, rows[e.RowIndex]);
                ValidateRow(this, a);
                if (a.Valid) { RowUpdated?.Invoke(this, new RowObjectEventArgs(e.RowIndex, rows[e.RowIndex])); return; }
                var x = new InvalidRowExceptionEventArgs(a.ErrorText, null, e.RowIndex, rows[e.RowIndex]);
                InvalidRowException?.Invoke(this, x);
                if (x.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(x.ErrorText, x.WindowCaption ?? "");
                e.Cancel = x.ExceptionMode != ExceptionMode.Ignore && x.ExceptionMode != ExceptionMode.NoAction;
            };
            g.CurrentCellChanged += (s, e) => { if (Shown) FocusMoved(); };
            g.SelectionChanged += (s, e) => { if (Shown) SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, FocusedRowHandle)); };
            g.ColumnHeaderMouseClick += (s, e) => { if (!Shown) return; if (e.Button == MouseButtons.Left && g.Columns[e.ColumnIndex].Tag is GridColumn c) SortBy(c); };
            Bind();
        }

        void FocusMoved()
        {
            if (building) return;
            var h = FocusedRowHandle;
            if (h != lastFocused) { var prev = lastFocused; lastFocused = h; FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, h)); }
            var c = FocusedColumn;
            if (c != lastFocusedColumn) { var prev = lastFocusedColumn; lastFocusedColumn = c; FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, c)); }
        }

        /// <summary>The rows of a data source: a list, a list source (DataTable), a DataSet member or any enumeration.</summary>
        static IList ListOf(object dataSource, string member)
        {
            if (dataSource == null) return null;
            var l = ListBindingHelper.GetList(dataSource, string.IsNullOrEmpty(member) ? null : member);
            if (l is IList list) return list;
            if (l is IEnumerable e) return e.Cast<object>().ToList();
            return null;
        }

        internal override void Bind()
        {
            var g = GridControl;
            if (g == null || building || !Shown) return;
            building = true;
            try
            {
                if (source is IBindingList old) old.ListChanged -= SourceChanged;
                source = ListOf(g.DataSource, g.DataMember);
                if (source is IBindingList bl) bl.ListChanged += SourceChanged;
                var keep = rows.Count > 0 && g.CurrentCell != null && g.CurrentCell.RowIndex < rows.Count ? rows[g.CurrentCell.RowIndex] : null;
                rows = source == null ? new List<object>() : source.Cast<object>().ToList();
                ApplyFilter();
                ApplySort();
                var fresh = !ReferenceEquals(boundSource, g.DataSource);
                boundSource = g.DataSource;
                if (fresh && Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && source != null) PopulateColumns();
                BuildGridColumns();
                ApplyOptions();
                g.RowCount = 0;
                if (g.ColumnCount > 0) g.RowCount = rows.Count;
                var i = keep == null ? -1 : rows.IndexOf(keep);
                if (i >= 0 && g.ColumnCount > 0) { var col = g.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible); if (col != null) g.CurrentCell = g.Rows[i].Cells[col.Index]; }
                g.Invalidate();
            }
            finally { building = false; }
            FocusMoved();
            RowCountChanged?.Invoke(this, EventArgs.Empty);
            base.Bind();
        }

        void SourceChanged(object sender, ListChangedEventArgs e)
        {
            if (building) return;
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < source.Count) { var h = rows.IndexOf(source[e.NewIndex]); if (h >= 0) GridControl?.InvalidateRow(h); return; }
            if (GridControl != null && GridControl.IsHandleCreated) GridControl.BeginInvoke((Action)Bind); else Bind();
        }

        void ApplyFilter()
        {
            if (string.IsNullOrEmpty(FindFilterText)) return;
            var cols = VisibleColumns.ToList();
            var text = FindFilterText.ToLowerInvariant();
            rows = rows.Where((r, i) => cols.Any(c => DisplayText(r, c).ToLowerInvariant().Contains(text))).ToList();
        }

        void ApplySort()
        {
            var keys = Columns.Where(c => c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ToList();
            if (keys.Count == 0) return;
            var order = rows.Select((r, i) => new { r, i }).ToList();
            order.Sort((a, b) =>
            {
                foreach (var c in keys)
                {
                    int cmp;
                    if (c.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
                    {
                        var e = new CustomColumnSortEventArgs(c, RawValue(a.r, c), RawValue(b.r, c), source?.IndexOf(a.r) ?? a.i, source?.IndexOf(b.r) ?? b.i, c.SortOrder);
                        CustomColumnSort(this, e);
                        cmp = e.Handled ? e.Result : Compare(e.Value1, e.Value2);
                    }
                    else if (c.SortMode == ColumnSortMode.DisplayText) cmp = string.Compare(DisplayText(a.r, c), DisplayText(b.r, c), StringComparison.CurrentCulture);
                    else cmp = Compare(RawValue(a.r, c), RawValue(b.r, c));
                    if (cmp != 0) return c.SortOrder == ColumnSortOrder.Descending ? -cmp : cmp;
                }
                return a.i.CompareTo(b.i);
            });
            rows = order.Select(o => o.r).ToList();
        }

        static int Compare(object a, object b)
        {
            if (a == DBNull.Value) a = null;
            if (b == DBNull.Value) b = null;
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            try { return Comparer.Default.Compare(a, b); } catch (ArgumentException) { return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture); }
        }

        void SortBy(GridColumn c)
        {
            if (OptionsCustomizationAllowSort == false || c.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            var order = c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            // A left click on a header here always clears every other sort column and sorts by
            // this one alone. In DevExpress, Shift+click adds the column to a multi-column sort
            // and Ctrl+click clears the column's sorting.
            foreach (var x in Columns) { x.SortOrder = ColumnSortOrder.None; x.SortIndex = -1; }
            c.SortOrder = order; c.SortIndex = 0;
            Bind();
            EndSorting?.Invoke(this, EventArgs.Empty);
        }

        internal virtual bool OptionsCustomizationAllowSort => true;

        internal void ColumnsChanged() { if (!building && GridControl != null) Bind(); }

        internal Type FieldType(string field)
        {
            var props = source != null ? ListBindingHelper.GetListItemProperties(source) : null;
            var p = props?.Find(field, true);
            return p?.PropertyType;
        }

        /// <summary>One grid column for each public property of the rows.</summary>
        public void PopulateColumns()
        {
            var props = source != null ? ListBindingHelper.GetListItemProperties(source) : null;
            if ((props == null || props.Count == 0) && rows.Count > 0) props = TypeDescriptor.GetProperties(rows[0]);
            if (props == null) return;
            var outer = building;
            building = true;
            try
            {
                Columns.Clear();
                var i = 0;
                foreach (PropertyDescriptor p in props)
                {
                    if (!p.IsBrowsable || typeof(IList).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(byte[])) continue;
                    var c = Columns.AddField(p.Name);
                    c.Caption = p.DisplayName;
                    c.VisibleIndex = i++;
                }
            }
            finally { building = outer; }
            if (!outer && GridControl != null) Bind();
        }
        /// <summary>
        /// The dataSource argument is ignored here, and columns come from the view's current
        /// source. DevExpress builds the columns from the data source it is given.
        /// </summary>
        public void PopulateColumns(object dataSource) { PopulateColumns(); }

        void BuildGridColumns()
        {
            var g = GridControl;
            g.Columns.Clear();
            foreach (var c in Columns) c.GridViewColumn = null;
            foreach (var c in VisibleColumns)
            {
                DataGridViewColumn dc;
                var type = FieldType(c.FieldName);
                if (c.ColumnEdit is RepositoryItemCheckEdit || c.ColumnEdit == null && (type == typeof(bool) || type == typeof(bool?))) dc = new DataGridViewCheckBoxColumn { ThreeState = type == typeof(bool?) };
                else if (c.ColumnEdit is RepositoryItemLookUpEditBase l && !c.OptionsColumn.ReadOnly && c.OptionsColumn.AllowEdit)
                    dc = new DataGridViewComboBoxColumn { DataSource = l.Rows(), DisplayMember = string.IsNullOrEmpty(l.DisplayMember) ? null : l.DisplayMember, ValueMember = string.IsNullOrEmpty(l.ValueMember) ? null : l.ValueMember, DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing };
                else dc = new DataGridViewTextBoxColumn();
                dc.Name = c.Name ?? c.FieldName;
                dc.HeaderText = c.GetCaption();
                dc.Width = Math.Max(2, c.Width);
                dc.Tag = c;
                dc.ReadOnly = c.OptionsColumn.ReadOnly || !c.OptionsColumn.AllowEdit;
                dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                if (c.SortOrder != ColumnSortOrder.None) dc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
                var align = c.AppearanceCell.TextOptions.HAlignment;
                if (align == HorzAlignment.Far) dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                else if (align == HorzAlignment.Center) dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                c.GridViewColumn = dc;
                g.Columns.Add(dc);
            }
        }

        protected virtual void ApplyOptions()
        {
            var g = GridControl;
            g.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
        }

        object CellValue(int handle, GridColumn c, DataGridViewColumn dc)
        {
            var v = GetRowCellValue(handle, c);
            if (dc is DataGridViewCheckBoxColumn) return c.ColumnEdit is RepositoryItemCheckEdit ce ? (object)Equals(v, ce.ValueChecked) : v is bool ? v : false;
            if (dc is DataGridViewComboBoxColumn) return v;
            return GetRowCellDisplayText(handle, c);
        }

        object Parse(int handle, GridColumn c, object value)
        {
            if (c.ColumnEdit is RepositoryItemCheckEdit ce && value is bool b) return b ? ce.ValueChecked : ce.ValueUnchecked;
            if (!(value is string s)) return value;
            var t = FieldType(c.FieldName);
            if (t == null || t == typeof(string) || t == typeof(object)) return s;
            var u = Nullable.GetUnderlyingType(t);
            if (s.Length == 0) return u != null || !t.IsValueType ? null : Activator.CreateInstance(t);
            try { return TypeDescriptor.GetConverter(u ?? t).ConvertFromString(s); } catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex.InnerException is FormatException) { return GetRowCellValue(handle, c); }
        }

        void PushValue(int handle, GridColumn c, object value)
        {
            var v = Parse(handle, c, value);
            if (Equals(v, GetRowCellValue(handle, c))) return;
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(handle, c, v));
            SetRowCellValue(handle, c, v);
        }

        void FormatCell(int handle, GridColumn c, DataGridViewCellStyle style)
        {
            var app = AsGrid?.StyleOf(handle, c, rows[handle]);
            foreach (var f in FormatConditions)
            {
                var col = f.Column ?? c;
                if ((f.ApplyToRow || f.Column == null || f.Column == c) && f.Meets(GetRowCellValue(handle, col))) Apply(f.Appearance, style);
            }
            if (app != null) Apply(app, style);
        }

        internal static void Apply(AppearanceObject a, DataGridViewCellStyle style)
        {
            if (!a.BackColor.IsEmpty) style.BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) style.ForeColor = a.ForeColor;
            if (a.Font != null) style.Font = a.Font;
        }

        internal object RawValue(object row, GridColumn c)
        {
            if (c.UnboundType != UnboundColumnType.Bound || FieldType(c.FieldName) == null && !(row is System.Data.DataRowView))
            {
                if (CustomUnboundColumnData == null) return RepositoryItemLookUpEditBase.Field(row, c.FieldName);
                var e = new CustomColumnDataEventArgs(c, source?.IndexOf(row) ?? -1, row, null, true);
                CustomUnboundColumnData(this, e);
                return e.Value;
            }
            return RepositoryItemLookUpEditBase.Field(row, c.FieldName);
        }

        string DisplayText(object row, GridColumn c)
        {
            var v = RawValue(row, c);
            var text = c.ColumnEdit != null ? c.ColumnEdit.GetDisplayText(v) : c.DisplayFormat.FormatType != FormatType.None ? c.DisplayFormat.GetDisplayText(v) : v == null || v == DBNull.Value ? "" : Convert.ToString(v);
            if (CustomColumnDisplayText != null)
            {
                var e = new CustomColumnDisplayTextEventArgs(c, v, text, source?.IndexOf(row) ?? -1);
                CustomColumnDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;
        public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle;
        /// <summary>
        /// This returns bool and is true for every valid handle. DevExpress IsRowVisible returns a
        /// RowVisibleState value instead.
        /// </summary>
        public bool IsRowVisible(int rowHandle) => IsValidRowHandle(rowHandle);

        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? rows[rowHandle] : null;
        public System.Data.DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as System.Data.DataRowView)?.Row;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) && source != null ? source.IndexOf(rows[rowHandle]) : GridControl.InvalidRowHandle;
        public int GetRowHandle(int dataSourceIndex) => source != null && dataSourceIndex >= 0 && dataSourceIndex < source.Count ? rows.IndexOf(source[dataSourceIndex]) : GridControl.InvalidRowHandle;

        GridColumn Col(string fieldName) => Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName };

        public object GetRowCellValue(int rowHandle, GridColumn column) => IsValidRowHandle(rowHandle) && column != null ? RawValue(rows[rowHandle], column) : null;
        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Col(fieldName));
        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName) => source != null && listSourceRowIndex >= 0 && listSourceRowIndex < source.Count ? RawValue(source[listSourceRowIndex], Col(fieldName)) : null;
        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column) => GetListSourceRowCellValue(listSourceRowIndex, column.FieldName);
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => IsValidRowHandle(rowHandle) ? DisplayText(rows[rowHandle], column) : "";
        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Col(fieldName));
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);
        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Col(fieldName), value);

        /// <summary>Writes a cell value into the row object (or the unbound-data handler) and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (!IsValidRowHandle(rowHandle) || column == null) return;
            var row = rows[rowHandle];
            if (column.UnboundType != UnboundColumnType.Bound && CustomUnboundColumnData != null)
                CustomUnboundColumnData(this, new CustomColumnDataEventArgs(column, source?.IndexOf(row) ?? -1, row, value, false));
            else SetField(row, column.FieldName, value);
            GridControl?.InvalidateRow(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }

        static void SetField(object row, string name, object value)
        {
            if (row is System.Data.DataRowView v) { v.Row[name] = value ?? DBNull.Value; return; }
            if (row is System.Data.DataRow dr) { dr[name] = value ?? DBNull.Value; return; }
            var path = name.Split('.');
            var target = row;
            for (var i = 0; i < path.Length - 1 && target != null; i++) target = TypeDescriptor.GetProperties(target).Find(path[i], true)?.GetValue(target);
            if (target == null) return;
            var p = TypeDescriptor.GetProperties(target).Find(path[path.Length - 1], true);
            if (p == null || p.IsReadOnly) return;
            if (value != null && !p.PropertyType.IsInstanceOfType(value))
            {
                var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                try { value = t.IsEnum ? Enum.ToObject(t, value) : Convert.ChangeType(value, t); } catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException) { }
            }
            p.SetValue(target, value);
        }

        public int FocusedRowHandle
        {
            get { var g = GridControl; return g?.CurrentCell != null && g.CurrentCell.RowIndex < rows.Count ? g.CurrentCell.RowIndex : GridControl.InvalidRowHandle; }
            set
            {
                var g = GridControl;
                if (g == null) return;
                if (!IsValidRowHandle(value)) { if (value == GridControl.InvalidRowHandle) { try { g.CurrentCell = null; } catch (InvalidOperationException) { } } return; }
                var dc = FocusedColumn?.GridViewColumn ?? g.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                if (dc == null) return;
                try { g.CurrentCell = g.Rows[value].Cells[dc.Index]; } catch (InvalidOperationException) { }
                if (!OptionsSelection.MultiSelect) { g.ClearSelection(); g.Rows[value].Selected = true; }
            }
        }

        public GridColumn FocusedColumn
        {
            get => GridControl?.CurrentCell != null ? GridControl.Columns[GridControl.CurrentCell.ColumnIndex].Tag as GridColumn : null;
            set { var g = GridControl; if (g != null && value?.GridViewColumn != null && IsValidRowHandle(FocusedRowHandle)) g.CurrentCell = g.Rows[FocusedRowHandle].Cells[value.GridViewColumn.Index]; }
        }

        public int[] GetSelectedRows()
        {
            var g = GridControl;
            if (g == null) return new int[0];
            var sel = g.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Where(IsValidRowHandle).ToList();
            if (sel.Count == 0 && g.SelectionMode == DataGridViewSelectionMode.CellSelect) sel = g.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct().ToList();
            if (sel.Count == 0 && IsValidRowHandle(FocusedRowHandle)) sel.Add(FocusedRowHandle);
            sel.Sort();
            return sel.ToArray();
        }
        public int SelectedRowsCount => GetSelectedRows().Length;
        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);
        public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) GridControl.Rows[rowHandle].Selected = true; }
        public void UnselectRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) GridControl.Rows[rowHandle].Selected = false; }
        public void ClearSelection() => GridControl?.ClearSelection();
        public void SelectAll() => GridControl?.SelectAll();

        public int LocateByValue(string fieldName, object value) => LocateByValue(0, Col(fieldName), value);
        public int LocateByValue(int startRowHandle, GridColumn column, object value)
        {
            for (var i = Math.Max(0, startRowHandle); i < rows.Count; i++) if (RepositoryItemLookUpEditBase.SameValue(RawValue(rows[i], column), value)) return i;
            return GridControl.InvalidRowHandle;
        }

        /// <summary>Removes the row from the data source.</summary>
        public void DeleteRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle) || source == null || source.IsFixedSize || source.IsReadOnly) return;
            source.Remove(rows[rowHandle]);
            Bind();
        }

        /// <summary>Adds a new row to the data source (its AddNew, or a new item of the list's item type) and focuses it.</summary>
        public void AddNewRow()
        {
            if (source == null) return;
            object item = null;
            if (source is IBindingList bl && bl.AllowNew) item = bl.AddNew();
            else
            {
                var t = ListBindingHelper.GetListItemType(source);
                if (t == null || t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null || source.IsFixedSize) return;
                item = Activator.CreateInstance(t);
                source.Add(item);
            }
            Bind();
            var h = rows.IndexOf(item);
            if (h >= 0) { FocusedRowHandle = h; }
        }

        public override bool PostEditor() { var g = GridControl; return g == null || !g.IsCurrentCellInEditMode || g.EndEdit(); }
        public void CloseEditor() => PostEditor();
        public void ShowEditor() => GridControl?.BeginEdit(true);
        /// <summary>
        /// This always returns true here, even when committing the edit fails. DevExpress
        /// UpdateCurrentRow returns false when the row could not be saved, for example when its
        /// validation fails.
        /// </summary>
        public bool UpdateCurrentRow() { PostEditor(); GridControl?.CommitEdit(DataGridViewDataErrorContexts.Commit); return true; }
        public void RefreshRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) GridControl?.InvalidateRow(rowHandle); }
        /// <summary>
        /// The updateEditorValue argument is ignored, and the grid's RefreshEdit runs either way.
        /// </summary>
        public void RefreshEditor(bool updateEditorValue) => GridControl?.RefreshEdit();
        public override BaseEdit ActiveEditor => GridControl != null && GridControl.IsCurrentCellInEditMode ? new ActiveCellEditor(this) : null;

        public void MoveFirst() => FocusedRowHandle = 0;
        public void MoveLast() => FocusedRowHandle = rows.Count - 1;
        public void MoveNext() => FocusedRowHandle = Math.Min(rows.Count - 1, FocusedRowHandle + 1);

        public void SetColumnError(GridColumn column, string errorText)
        {
            var h = FocusedRowHandle;
            var key = Tuple.Create(h, column);
            if (string.IsNullOrEmpty(errorText)) columnErrors.Remove(key); else columnErrors[key] = errorText;
            if (!IsValidRowHandle(h) || GridControl == null) return;
            if (column?.GridViewColumn != null) GridControl.Rows[h].Cells[column.GridViewColumn.Index].ErrorText = errorText ?? "";
            else if (column == null) GridControl.Rows[h].ErrorText = errorText ?? "";
        }
        public bool HasColumnErrors => columnErrors.Keys.Any(k => k.Item1 == FocusedRowHandle);

        public void ClearSorting() { foreach (var c in Columns) { c.SortOrder = ColumnSortOrder.None; c.SortIndex = -1; } Bind(); }
        public void BestFitColumns() => GridControl?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
        public void CopyToClipboard() { var d = GridControl?.GetClipboardContent(); if (d != null) Clipboard.SetDataObject(d); }

        /// <summary>The editor of the cell being edited: reads and writes the cell's edit value.</summary>
        sealed class ActiveCellEditor : TextEdit
        {
            readonly ColumnView view;
            public ActiveCellEditor(ColumnView view) { this.view = view; }
            public override object EditValue
            {
                get { var c = view.GridControl.CurrentCell; return c == null ? null : view.Parse(c.RowIndex, view.FocusedColumn, c.EditedFormattedValue); }
                set { var c = view.GridControl.CurrentCell; if (c != null && view.GridControl.EditingControl != null) view.GridControl.EditingControl.Text = Convert.ToString(value); }
            }
            public override string Text { get => Convert.ToString(view.GridControl.CurrentCell?.EditedFormattedValue); set => EditValue = value; }
        }
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn) { PrevFocusedColumn = prevFocusedColumn; FocusedColumn = focusedColumn; }
        public GridColumn PrevFocusedColumn { get; }
        public GridColumn FocusedColumn { get; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public class CellValueChangedEventArgs : RowEventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) : base(rowHandle) { Column = column; Value = value; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex) { Column = column; Value = value; DisplayText = displayText; ListSourceRowIndex = listSourceRowIndex; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGet) { Column = column; ListSourceRowIndex = listSourceRowIndex; Row = row; Value = value; IsGetData = isGet; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class ValidateRowEventArgs : RowObjectEventArgs
    {
        public ValidateRowEventArgs(int rowHandle, object row) : base(rowHandle, row) { }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    public class InvalidRowExceptionEventArgs : ExceptionEventArgs
    {
        public InvalidRowExceptionEventArgs(string errorText, Exception exception, int rowHandle, object row) : base(errorText, exception) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; }
        public object Row { get; }
    }
    public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);

    public class RowObjectEventArgs : RowEventArgs
    {
        public RowObjectEventArgs(int rowHandle, object row) : base(rowHandle) { Row = row; }
        public object Row { get; }
    }
    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, int listSourceRowIndex1, int listSourceRowIndex2, ColumnSortOrder sortOrder)
        { Column = column; Value1 = value1; Value2 = value2; ListSourceRowIndex1 = listSourceRowIndex1; ListSourceRowIndex2 = listSourceRowIndex2; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class CustomRowCellEditEventArgs : CellValueChangedEventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, object value, RepositoryItem item) : base(rowHandle, column, value) { RepositoryItem = item; }
        public RepositoryItem RepositoryItem { get; set; }
        public object CellValue => Value;
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, int rowHandle, GridColumn column, object cellValue, string displayText)
        { Graphics = graphics; Bounds = bounds; RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool Handled { get; set; }
        public DevExpress.Utils.Drawing.GraphicsCache Cache => new DevExpress.Utils.Drawing.GraphicsCache(Graphics);
        public object Cell => new GridCellInfo { RowHandle = RowHandle, Column = Column, Bounds = Bounds, CellValue = CellValue };
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; Paint = new GraphicsPaint(graphics); }
        public Graphics Graphics { get; }
        public GraphicsPaint Paint { get; }
    }

    public class GraphicsPaint
    {
        readonly Graphics graphics;
        public GraphicsPaint(Graphics graphics) { this.graphics = graphics; }
        public void DrawImage(Graphics g, Image image, Rectangle r) { if (image != null) (g ?? graphics).DrawImage(image, r); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Base;

    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum NewItemRowPosition { None, Top, Bottom }
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith }
    public enum FilterPopupMode { Default, List, CheckedList, Date, DateSmart }
    public enum GridMenuType { User, Summary, Column, Group, Row, AutoFilter }

    public class GridOptionsView : ColumnViewOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowGroupedColumns { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public bool RowAutoHeight { get; set; }
        public FilterButtonShowMode HeaderFilterButtonShowMode { get; set; }
        public bool UseDefaultDragAndDropRendering { get; set; } = true;
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public GroupDrawMode GroupDrawMode { get; set; }
        public bool ShowPreview { get; set; }
        public bool IsReadOnly { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
    }
    public enum GroupDrawMode { Default, Standard, Office }
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }

    public class GridOptionsCustomization
    {
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
    }

    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool SmartDetailExpand { get; set; } = true;
        public bool AllowExpandEmptyDetails { get; set; }
        public bool AllowOnlyOneMasterRowExpanded { get; set; }
        public DetailMode DetailMode { get; set; }
    }
    public enum DetailMode { Default, Classic, Embedded }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowConditionalFormattingItem { get; set; }
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
        public bool AutoMoveRowFocus { get; set; } = true;
    }

    public class GridOptionsPrint
    {
        public bool PrintSelectedRowsOnly { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
    }

    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
    }

    /// <summary>The table view of a grid: grid options and the row/cell style and menu events.</summary>
    public class GridView : ColumnView
    {
        public GridView() { }
        public GridView(GridControl grid) : base(grid) { }

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public new GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public int RowHeight { get; set; } = -1;
        public int IndicatorWidth { get; set; } = -1;
        public bool PrintSelectedRowsOnly { get => OptionsPrint.PrintSelectedRowsOnly; set => OptionsPrint.PrintSelectedRowsOnly = value; }
        public bool PrintAutoWidth { get => OptionsPrint.AutoWidth; set => OptionsPrint.AutoWidth = value; }
        public bool PrintCellStyle { get; set; }
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();

        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        /// <summary>
        /// CustomRowCellEdit, CustomRowCellEditForEditing, CustomDrawCell, CustomDrawColumnHeader,
        /// CustomSummaryCalculate and the MasterRow events are never raised by this stub.
        /// DevExpress raises them while choosing cell editors, drawing, calculating summaries and
        /// expanding master rows.
        /// </summary>
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event CustomSummaryEventHandler CustomSummaryCalculate;
        public event MasterRowGetChildListEventHandler MasterRowGetChildList;
        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationName;
        public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;
        public event MasterRowEmptyEventHandler MasterRowEmpty;
        public event CustomMasterRowEventHandler MasterRowExpanded;

        internal override bool OptionsCustomizationAllowSort => OptionsCustomization.AllowSort;

        protected override void Attach(GridControl g)
        {
            base.Attach(g);
            g.MouseUp += (s, e) =>
            {
                if (!Shown) return;
                if (e.Button != MouseButtons.Right) return;
                var hit = CalcHitInfo(e.Location);
                if (hit.InRow && !IsRowSelected(hit.RowHandle)) FocusedRowHandle = hit.RowHandle;
                // The menu starts with no items, and it is shown only if a PopupMenuShowing
                // handler adds some. DevExpress fills its column-header menu with default items
                // such as sorting commands before raising the event.
                var menu = new GridViewMenu(this);
                var a = new PopupMenuShowingEventArgs(menu, hit, e.Location, hit.InColumnPanel ? GridMenuType.Column : hit.InRow ? GridMenuType.Row : GridMenuType.User);
                PopupMenuShowing?.Invoke(this, a);
                if (a.Allow && menu.Items.Count > 0) menu.Show(g, e.Location);
            };
            g.RowPostPaint += (s, e) =>
            {
                if (!Shown) return;
                if (CustomDrawRowIndicator == null || !g.RowHeadersVisible) return;
                var a = new RowIndicatorCustomDrawEventArgs(e.Graphics, new Rectangle(e.RowBounds.Left, e.RowBounds.Top, g.RowHeadersWidth, e.RowBounds.Height), e.RowIndex);
                CustomDrawRowIndicator(this, a);
                if (!string.IsNullOrEmpty(a.Info.DisplayText)) TextRenderer.DrawText(e.Graphics, a.Info.DisplayText, g.Font, a.Bounds, g.ForeColor);
            };
        }

        protected override void ApplyOptions()
        {
            base.ApplyOptions();
            var g = GridControl;
            g.RowHeadersVisible = OptionsView.ShowIndicator;
            g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            if (RowHeight > 0) g.RowTemplate.Height = RowHeight;
            if (IndicatorWidth > 0) g.RowHeadersWidth = IndicatorWidth;
            if (OptionsView.EnableAppearanceOddRow && !Appearance.OddRow.BackColor.IsEmpty) g.AlternatingRowsDefaultCellStyle.BackColor = Appearance.OddRow.BackColor;
        }

        /// <summary>The appearance that the style events and the even/odd row options give a cell.</summary>
        internal AppearanceObject StyleOf(int rowHandle, GridColumn column, object row)
        {
            if (RowStyle == null && RowCellStyle == null) return null;
            var app = new AppearanceObject();
            if (RowStyle != null) RowStyle(this, new RowStyleEventArgs(rowHandle, app));
            if (RowCellStyle != null) RowCellStyle(this, new RowCellStyleEventArgs(rowHandle, column, GetRowCellValue(rowHandle, column), app));
            return app;
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo { HitPoint = pt };
            var g = GridControl;
            if (g == null) return info;
            var h = g.HitTest(pt.X, pt.Y);
            info.RowHandle = h.RowIndex >= 0 ? h.RowIndex : GridControl.InvalidRowHandle;
            info.Column = h.ColumnIndex >= 0 ? g.Columns[h.ColumnIndex].Tag as GridColumn : null;
            if (IsValidRowHandle(info.RowHandle)) info.RowInfo = new GridRowInfo { RowHandle = info.RowHandle, RowKey = GetRow(info.RowHandle) };
            info.HitTest = h.Type == DataGridViewHitTestType.Cell ? GridHitTest.RowCell : h.Type == DataGridViewHitTestType.ColumnHeader ? GridHitTest.Column
                : h.Type == DataGridViewHitTestType.RowHeader ? GridHitTest.RowIndicator : GridHitTest.EmptyRow;
            return info;
        }
        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));

        public BorderStyles BorderStyle { get; set; }
        public object GetViewInfo() => new GridViewInfo(this);
        public void ResetCursor() { if (GridControl != null) GridControl.Cursor = Cursors.Default; }
        /// <summary>
        /// The group, master-detail, filter-editor and summary methods here do nothing, and
        /// GetDetailView always returns null. DevExpress expands groups and detail rows, opens the
        /// filter editor, recalculates total summaries and returns the detail view.
        /// </summary>
        public void ExpandAllGroups() { }
        public void ExpandMasterRow(int rowHandle) { }
        public void CollapseMasterRow(int rowHandle) { }
        public BaseView GetDetailView(int rowHandle, int relationIndex) => null;
        public void ShowFilterEditor(GridColumn defaultColumn) { }
        public void UpdateTotalSummary() { }
    }

    public class GridColumnSortInfoCollection : System.Collections.ObjectModel.Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] items) { foreach (var i in items) { i.Column.SortOrder = i.SortOrder; i.Column.SortIndex = Count; Add(i); } }
    }

    /// <summary>The context menu of a grid: DX menu items shown in a ContextMenuStrip.</summary>
    public class GridViewMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
        internal void Show(Control control, Point location)
        {
            var strip = new ContextMenuStrip();
            foreach (var i in Items)
            {
                if (!i.Visible) continue;
                if (i.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                var mi = new ToolStripMenuItem(i.Caption, i.Image) { Enabled = i.Enabled };
                var item = i;
                mi.Click += (s, e) => item.OnClick();
                strip.Items.Add(mi);
            }
            strip.Show(control, location);
        }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridViewMenu menu, GridHitInfo hitInfo, Point point, GridMenuType menuType) { Menu = menu; HitInfo = hitInfo; Point = point; MenuType = menuType; }
        public GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public GridMenuType MenuType { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; CellValue = cellValue; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class IndicatorInfo
    {
        public string DisplayText { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    public class RowIndicatorCustomDrawEventArgs : EventArgs
    {
        public RowIndicatorCustomDrawEventArgs(Graphics graphics, Rectangle bounds, int rowHandle) { Graphics = graphics; Bounds = bounds; RowHandle = rowHandle; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public int RowHandle { get; }
        public IndicatorInfo Info { get; } = new IndicatorInfo();
        public bool Handled { get; set; }
        public DevExpress.Utils.Drawing.GraphicsCache Cache => new DevExpress.Utils.Drawing.GraphicsCache(Graphics);
        /// <summary>Draws the indicator text now (the grid draws it after the handler otherwise).</summary>
        public void DefaultDraw() { if (!string.IsNullOrEmpty(Info.DisplayText)) TextRenderer.DrawText(Graphics, Info.DisplayText, Control.DefaultFont, Bounds, SystemColors.ControlText); Handled = true; }
    }
    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

    public class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(Graphics graphics, Rectangle bounds, GridColumn column) { Graphics = graphics; Bounds = bounds; Column = column; Info = new HeaderObjectInfoArgs { Caption = column?.GetCaption() }; }
        public HeaderObjectInfoArgs Info { get; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public GridColumn Column { get; }
        public bool Handled { get; set; }
    }
    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    public class HeaderObjectInfoArgs
    {
        public string Caption { get; set; }
    }

    public class MasterRowGetChildListEventArgs : EventArgs
    {
        public MasterRowGetChildListEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
        public IList ChildList { get; set; }
    }
    public delegate void MasterRowGetChildListEventHandler(object sender, MasterRowGetChildListEventArgs e);

    public class MasterRowGetRelationNameEventArgs : EventArgs
    {
        public MasterRowGetRelationNameEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
        public string RelationName { get; set; }
    }
    public delegate void MasterRowGetRelationNameEventHandler(object sender, MasterRowGetRelationNameEventArgs e);

    public class MasterRowGetRelationCountEventArgs : EventArgs
    {
        public MasterRowGetRelationCountEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public int RelationCount { get; set; }
    }
    public delegate void MasterRowGetRelationCountEventHandler(object sender, MasterRowGetRelationCountEventArgs e);

    public class MasterRowEmptyEventArgs : EventArgs
    {
        public MasterRowEmptyEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
        public bool IsEmpty { get; set; }
    }
    public delegate void MasterRowEmptyEventHandler(object sender, MasterRowEmptyEventArgs e);

    public class CustomMasterRowEventArgs : EventArgs
    {
        public CustomMasterRowEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
    }
    public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, EmptyRow, Row, RowCell, RowIndicator, Column, ColumnButton, GroupPanel, Footer, RowDetail }

    /// <summary>What is under a point of the grid.</summary>
    public class GridHitInfo
    {
        public Point HitPoint { get; set; }
        public int RowHandle { get; set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; set; }
        public GridHitTest HitTest { get; set; }
        public bool InRow => RowHandle >= 0;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool InColumnPanel => HitTest == GridHitTest.Column;
        public bool IsValid => true;
        public GridRowInfo RowInfo { get; set; }
    }

    public class GridRowInfo
    {
        public int RowHandle { get; set; }
        public object RowKey { get; set; }
    }

    public class GridCellInfo
    {
        public int RowHandle { get; set; }
        public GridColumn Column { get; set; }
        public Rectangle Bounds { get; set; }
        public object CellValue { get; set; }
    }

    public class GridViewInfo
    {
        public GridViewInfo(DevExpress.XtraGrid.Views.Grid.GridView view) { View = view; }
        public DevExpress.XtraGrid.Views.Grid.GridView View { get; }
        /// <summary>
        /// Calc does nothing in this stub. DevExpress calculates the view's layout information
        /// here.
        /// </summary>
        public void Calc(Graphics graphics, Rectangle bounds) { }
    }
}

namespace DevExpress.XtraGrid.Views.Layout { internal static class Namespace { } }

namespace DevExpress.XtraGrid.Views.WinExplorer
{
    public enum WinExplorerViewStyle { Default, ExtraLarge, Large, Medium, Small, List, Tiles, Content }
    public class WinExplorerViewOptionsView
    {
        public WinExplorerViewStyle Style { get; set; }
    }
    /// <summary>The explorer view of a grid, shown here as its table.</summary>
    public class WinExplorerView : DevExpress.XtraGrid.Views.Grid.GridView
    {
        public new WinExplorerViewOptionsView OptionsView { get; } = new WinExplorerViewOptionsView();
        public WinExplorerViewColumns ColumnSet { get; } = new WinExplorerViewColumns();
    }
    public class WinExplorerViewColumns
    {
        public GridColumn TextColumn { get; set; }
        public GridColumn LargeImageColumn { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid { internal static class Namespace { } }
