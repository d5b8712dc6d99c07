// Stand-in for DevExpress.XtraGrid (GridControl, its views and columns): the control is a DataGridView in
// virtual mode that shows the rows of its DataSource through the columns of its main view, lets cells be
// edited, and reports the focused and selected rows and their cell values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>Where a grid view shows its find panel.</summary>
    public enum GridFindPanelLocation { Default, Panel, GroupPanel }

    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
    public enum FormatConditionEnum { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

    /// <summary>The grid: a DataGridView in virtual mode, drawn by its <see cref="MainView"/>.</summary>
    public class GridControl : DataGridView
    {
        public const int InvalidRowHandle = -2147483648;
        public const int NewItemRowHandle = -2147483647;

        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersWidth = 24;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoGenerateColumns = false;
            BackgroundColor = SystemColors.Window;
            DataError += (s, e) => e.ThrowException = false;
        }

        /// <summary>The rows shown (a list, list source, DataTable, DataView or enumeration).</summary>
        public new object DataSource { get => dataSource; set { dataSource = value; View?.Bind(); } }
        public new string DataMember { get; set; }

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; if (value != null) { value.GridControl = this; if (!ViewCollection.Contains(value)) ViewCollection.Add(value); value.Bind(); } }
        }

        ColumnView View => mainView as ColumnView;
        public BaseView DefaultView => mainView;
        /// <summary>
        /// FocusedView always returns MainView and its setter ignores the value in this stub,
        /// unlike DevExpress, where the focused view can be set and can be a detail view.
        /// </summary>
        public BaseView FocusedView { get => mainView; set { } }
        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public ViewCollection Views => ViewCollection;
        public GridLevelNode LevelTree { get; } = new GridLevelNode();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public DevExpress.Utils.Menu.IDXMenuManager MenuManager { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public bool ShowOnlyPredefinedDetails { get; set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();

        public void RefreshDataSource() => View?.Bind();
        public void BeginInit() { }
        public void EndInit() => View?.Bind();
        /// <summary>
        /// The point is ignored and MainView is always returned, whereas DevExpress returns the
        /// view found under that point, which may be a detail view.
        /// </summary>
        public BaseView GetViewAt(Point point) => mainView;
        public void BeginUpdate() => SuspendLayout();
        public void EndUpdate() { ResumeLayout(); Invalidate(); }
        public void ForceInitialize() => View?.Bind();

        /// <summary>Writes the shown rows and columns as comma-separated text.</summary>
        public void ExportToCsv(string filePath) => File.WriteAllText(filePath, ExportText(";"), Encoding.UTF8);
        /// <summary>
        /// The options argument is ignored here, whereas DevExpress applies the given export
        /// options to the CSV output.
        /// </summary>
        public void ExportToCsv(string filePath, object options) => ExportToCsv(filePath);
        /// <summary>Writes the shown rows and columns into an XLSX file.</summary>
        public void ExportToXlsx(string filePath) => DevExpress.Export.Xl.XlExport.Write(filePath, null, Table().Select(r => r.Cast<object>().ToArray()));
        /// <summary>
        /// The options argument is ignored here, whereas DevExpress applies the given export
        /// options to the XLSX output.
        /// </summary>
        public void ExportToXlsx(string filePath, object options) => ExportToXlsx(filePath);
        /// <summary>Writes the shown rows as PDF pages of tab-separated text.</summary>
        public void ExportToPdf(string filePath) => File.WriteAllBytes(filePath, DevExpress.Pdf.PdfDocumentProcessor.TextPages(ExportText("\t").Split('\n').Select((l, i) => new { l, i }).GroupBy(x => x.i / 70).Select(g => g.Select(x => x.l.TrimEnd('\r')))));

        string[][] Table()
        {
            var cols = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var t = new List<string[]> { cols.Select(c => c.HeaderText).ToArray() };
            for (var r = 0; r < RowCount; r++) t.Add(cols.Select(c => Convert.ToString(Rows[r].Cells[c.Index].FormattedValue)).ToArray());
            return t.ToArray();
        }
        string ExportText(string sep) => string.Join(Environment.NewLine, Table().Select(r => string.Join(sep, r.Select(v => v.Contains(sep) || v.Contains("\"") ? "\"" + v.Replace("\"", "\"\"") + "\"" : v))));
        string ExportHtml()
        {
            var sb = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body><table>");
            foreach (var r in Table()) sb.Append("<tr>").Append(string.Concat(r.Select(v => "<td>" + System.Net.WebUtility.HtmlEncode(v) + "</td>"))).Append("</tr>");
            return sb.Append("</table></body></html>").ToString();
        }

        public void ShowPrintPreview() => ShowRibbonPrintPreview();
        /// <summary>Shows the rows in a read-only window (there is no print engine).</summary>
        public void ShowRibbonPrintPreview()
        {
            var f = new Form { Text = FindForm()?.Text ?? Name, Width = 900, Height = 600 };
            var box = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, Font = new Font(FontFamily.GenericMonospace, 9), Text = ExportText("\t") };
            f.Controls.Add(box);
            f.Show();
        }
        /// <summary>
        /// Print opens the same read-only text window instead of printing, unlike DevExpress, which
        /// sends the grid to the printer.
        /// </summary>
        public void Print() => ShowRibbonPrintPreview();
    }

    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
    }

    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }

    public class GridLevelNodeCollection : Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes) { foreach (var n in nodes) Add(n); }
        public GridLevelNode Add(string relationName, BaseView template) { var n = new GridLevelNode { RelationName = relationName, LevelTemplate = template }; Add(n); return n; }
    }

    /// <summary>A cell style applied to the rows whose column value meets the condition.</summary>
    public class StyleFormatCondition
    {
        public StyleFormatCondition() { }
        public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object value1) { Condition = condition; Column = column; Tag = tag; Value1 = value1; }
        public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object value1, object value2, bool applyToRow) : this(condition, column, tag, value1) { Value2 = value2; ApplyToRow = applyToRow; }
        public FormatConditionEnum Condition { get; set; }
        public GridColumn Column { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public object Tag { get; set; }
        public bool ApplyToRow { get; set; }
        public bool Enabled { get; set; } = true;
        public string Expression { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        internal bool Meets(object value)
        {
            if (!Enabled) return false;
            int Cmp(object x) { try { return Comparer.Default.Compare(Convert.ChangeType(value, x.GetType()), x); } catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is ArgumentException || ex is OverflowException) { return int.MinValue; } }
            switch (Condition)
            {
                case FormatConditionEnum.Equal: return RepositoryItemLookUpEditBase.SameValue(value, Value1);
                case FormatConditionEnum.NotEqual: return !RepositoryItemLookUpEditBase.SameValue(value, Value1);
                case FormatConditionEnum.Less: return Value1 != null && Cmp(Value1) is var a && a != int.MinValue && a < 0;
                case FormatConditionEnum.Greater: return Value1 != null && Cmp(Value1) > 0;
                case FormatConditionEnum.LessOrEqual: return Value1 != null && Cmp(Value1) is var b && b != int.MinValue && b <= 0;
                case FormatConditionEnum.GreaterOrEqual: return Value1 != null && Cmp(Value1) >= 0;
                case FormatConditionEnum.Between: return Value1 != null && Value2 != null && Cmp(Value1) >= 0 && Cmp(Value2) is var c && c != int.MinValue && c <= 0;
                // NotBetween, Expression and None never match in this stub, whereas DevExpress
                // matches NotBetween for values outside Value1 and Value2 and evaluates the
                // Expression text.
                default: return false;
            }
        }
    }

    public class StyleFormatConditionCollection : Collection<StyleFormatCondition>
    {
        public void AddRange(StyleFormatCondition[] items) { foreach (var i in items) Add(i); }
    }


    public class GridColumnSummaryItem
    {
        public GridColumnSummaryItem() { }
        public GridColumnSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat) { SummaryType = summaryType; FieldName = fieldName; DisplayFormat = displayFormat; }
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
        public object Tag { get; set; }
    }

    public class GridColumnSummaryItemCollection : Collection<GridColumnSummaryItem>
    {
        public GridColumnSummaryItem Add(SummaryItemType summaryType, string fieldName, string displayFormat) { var i = new GridColumnSummaryItem(summaryType, fieldName, displayFormat); Add(i); return i; }
        public void AddRange(GridColumnSummaryItem[] items) { foreach (var i in items) Add(i); }
    }

}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowShowHide { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool FixedWidth { get; set; }
        public DefaultBoolean AllowSort { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public bool TabStop { get; set; } = true;
        public bool Printable { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public DevExpress.XtraGrid.Views.Grid.AutoFilterCondition AutoFilterCondition { get; set; }
        public DevExpress.XtraGrid.Views.Grid.FilterPopupMode FilterPopupMode { get; set; }
    }

    /// <summary>One column of a view: the field it shows, its caption, width, format and editor.</summary>
    public class GridColumn
    {
        string caption, fieldName = "";
        bool visible;
        int visibleIndex = -1, width = 75;
        internal DataGridViewColumn GridViewColumn;

        public ColumnView View { get; internal set; }
        public bool ReadOnly => OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;
        public string Name { get; set; }
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        public string Caption { get => caption; set { caption = value; Changed(); } }
        public string ToolTip { get; set; }
        public bool Visible
        {
            get => visible;
            set { if (visible == value) return; visible = value; if (value && visibleIndex < 0) visibleIndex = View == null ? 0 : View.Columns.Count(c => c.visible && c != this); if (!value) visibleIndex = -1; Changed(); }
        }
        public int VisibleIndex
        {
            get => visibleIndex;
            set { visibleIndex = value; visible = value >= 0; Changed(); }
        }
        public int Width { get => GridViewColumn?.Width ?? width; set { width = value; if (GridViewColumn != null) GridViewColumn.Width = Math.Max(2, value); } }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;
        public object Tag { get; set; }
        public Type ColumnType => View?.FieldType(FieldName) ?? typeof(object);
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public ColumnSortMode SortMode { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public int SortIndex { get; set; } = -1;
        public int GroupIndex { get; set; } = -1;
        public UnboundColumnType UnboundType { get; set; }
        public Type UnboundDataType { get; set; }
        public string UnboundExpression { get; set; }
        public GridColumnSummaryItem SummaryItem { get; } = new GridColumnSummaryItem();
        public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();
        public FixedStyle Fixed { get; set; }
        public string FilterInfo { get; set; }
        public bool IsVisible => visible;
        public DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum ShowButtonMode { get; set; }
        public string GetCaption() => string.IsNullOrEmpty(caption) ? fieldName : caption;
        public void ClearFilter() => FilterInfo = null;
        public void BestFit() => GridViewColumn?.DataGridView?.AutoResizeColumn(GridViewColumn.Index);

        void Changed() => View?.ColumnsChanged();
        public override string ToString() => GetCaption();
    }

    public enum FixedStyle { None, Left, Right }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly ColumnView view;
        public GridColumnCollection(ColumnView view) { this.view = view; }
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        public GridColumn Add() { var c = new GridColumn(); Add(c); return c; }
        public GridColumn AddField(string fieldName) { var c = new GridColumn { FieldName = fieldName, Name = "col" + fieldName }; Add(c); return c; }
        protected override void InsertItem(int index, GridColumn item) { item.View = view; base.InsertItem(index, item); view.ColumnsChanged(); }
        protected override void RemoveItem(int index) { this[index].View = null; base.RemoveItem(index); view.ColumnsChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.View = null; base.ClearItems(); view.ColumnsChanged(); }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }
}
