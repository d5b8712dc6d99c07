// Stand-in for DevExpress.XtraTreeList: a TreeView that builds its nodes from a DataSource by KeyFieldName /
// ParentFieldName (or from an IVirtualTreeListData source), shows the visible columns' values as node text,
// and reports the focused node and its values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>The selected nodes of a tree list (its focused node); SelectNode focuses a node.</summary>
    public class TreeListMultiSelection : List<TreeListNode>
    {
        readonly TreeList tree;
        public TreeListMultiSelection(TreeList tree) { this.tree = tree; if (tree.FocusedNode != null) Add(tree.FocusedNode); }
        public void SelectNode(TreeListNode node) { tree.FocusedNode = node; Clear(); if (node != null) Add(node); }
    }

    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum LineStyle { None, Percent50, Dark, Light, Solid, Large, Wide }
    public enum FilterMode { Default, Standard, Smart, Extended, ParentBranch, EntireBranch, Matches }
    public enum TreeListMenuType { User, Column, Footer, Node }
    public enum HitInfoType { None, Empty, Cell, Column, Button, RowIndicator, Row }


    public class VirtualTreeGetChildNodesInfo
    {
        public VirtualTreeGetChildNodesInfo(object node) { Node = node; }
        public object Node { get; }
        public IList Children { get; set; }
    }

    public class VirtualTreeGetCellValueInfo
    {
        public VirtualTreeGetCellValueInfo(object node, TreeListColumn column) { Node = node; Column = column; }
        public object Node { get; }
        public TreeListColumn Column { get; }
        public object CellData { get; set; }
    }

    public class VirtualTreeSetCellValueInfo
    {
        public VirtualTreeSetCellValueInfo(object node, TreeListColumn column, object oldCellData, object newCellData) { Node = node; Column = column; OldCellData = oldCellData; NewCellData = newCellData; }
        public object Node { get; }
        public TreeListColumn Column { get; }
        public object OldCellData { get; }
        public object NewCellData { get; }
        public bool Cancel { get; set; }
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool EnableFiltering { get; set; }
        public bool AutoNodeHeight { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        /// <summary>
        /// AutoPopulateColumns is never read in this stub, so binding a data source creates no
        /// columns and node text falls back to the record's ToString. DevExpress instead adds a
        /// column for each field when the column collection is empty.
        /// </summary>
        public bool AutoPopulateColumns { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        public bool ShowIndentAsRowStyle { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowSummaryFooter { get; set; }
        public bool ShowRoot { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public LineStyle TreeLineStyle { get; set; }
        public bool FocusRectStyle { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool ShowConditionalFormattingItem { get; set; }
        public bool EnableColumnMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
    }

    public class TreeListOptionsFind
    {
        public bool AlwaysVisible { get; set; }
        public bool ExpandNodesOnIncrementalSearch { get; set; }
        public DevExpress.XtraEditors.FindPanelBehavior Behavior { get; set; }
    }

    public class TreeListOptionsFilter
    {
        public FilterMode FilterMode { get; set; }
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
    }

    public class TreeListOptionsLayout
    {
        public DevExpress.XtraGrid.Views.Base.OptionsColumnLayout Columns { get; } = new DevExpress.XtraGrid.Views.Base.OptionsColumnLayout();
        public bool RemoveOldColumns { get; set; }
        public bool AddNewColumns { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    public class TreeListOptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; }
    }

    public class TreeListOptionsCustomization
    {
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    /// <summary>The tree list: nodes built from the data source; node text is the visible columns' values.</summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        /// <summary>A data source that gives its children and cell values itself (a virtual tree).</summary>
        public interface IVirtualTreeListData
        {
            void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info);
            void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info);
            void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info);
        }

        object dataSource;
        readonly Dictionary<TreeListColumn, string> filters = new Dictionary<TreeListColumn, string>();
        int nextId;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(base.Nodes);
            HideSelection = false;
            FullRowSelect = true;
            AfterSelect += (s, e) => { var prev = lastFocused; lastFocused = FocusedNode; FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(prev, lastFocused)); };
            base.BeforeCollapse += (s, e) => { if (beforeCollapse == null) return; var a = new BeforeCollapseEventArgs(e.Node as TreeListNode); beforeCollapse(this, a); e.Cancel = !a.CanCollapse; };
            base.BeforeExpand += (s, e) => { if (beforeExpand == null) return; var a = new BeforeExpandEventArgs(e.Node as TreeListNode); beforeExpand(this, a); e.Cancel = !a.CanExpand; };
            MouseUp += (s, e) =>
            {
                if (e.Button != MouseButtons.Right) return;
                var a = new PopupMenuShowingEventArgs(CalcHitInfo(e.Location), e.Location);
                PopupMenuShowing?.Invoke(this, a);
            };
        }
        TreeListNode lastFocused;
        BeforeCollapseEventHandler beforeCollapse;
        BeforeExpandEventHandler beforeExpand;
        public new event BeforeCollapseEventHandler BeforeCollapse { add => beforeCollapse += value; remove => beforeCollapse -= value; }
        public new event BeforeExpandEventHandler BeforeExpand { add => beforeExpand += value; remove => beforeExpand -= value; }
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public LineStyle TreeLineStyle { get; set; }
        public string ImageIndexFieldName { get; set; }
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEditForEditing;
        public event DevExpress.Data.ParseFindPanelTextEventHandler ParseFindPanelText;
        public TreeListNode GetNodeByVisibleIndex(int index) { var l = new List<TreeListNode>(); void Walk(TreeNodeCollection c) { foreach (TreeNode n in c) { if (n is TreeListNode t) l.Add(t); if (n.IsExpanded) Walk(n.Nodes); } } Walk(base.Nodes); return index >= 0 && index < l.Count ? l[index] : null; }

        public TreeListColumnCollection Columns { get; }
        public new TreeListNodes Nodes { get; }
        public object DataSource { get => dataSource; set { dataSource = value; RefreshDataSource(); } }
        public string DataMember { get; set; }
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public object RootValue { get; set; } = 0;
        /// <summary>
        /// ActiveFilterString is only stored here and no filter is applied to the nodes, unlike
        /// DevExpress, which hides the nodes that do not match.
        /// </summary>
        public string ActiveFilterString { get; set; } = "";
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public StyleFormatConditions.StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditions.StyleFormatConditionCollection();
        public object SelectImageList { get; set; }
        public object StateImageList { get; set; }
        public DevExpress.Utils.Menu.IDXMenuManager MenuManager { get; set; }
        public TreeListColumn FocusedColumn { get; set; }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        /// <summary>
        /// NodeCellStyle, GetNodeDisplayValue's siblings ShowingEditor and CellValueChanged, and
        /// CustomNodeCellEditForEditing and ParseFindPanelText are never raised in this stub.
        /// DevExpress raises them while painting cells, opening and leaving an editor, and
        /// searching.
        /// </summary>
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event CancelEventHandler ShowingEditor;
        public event CellValueChangedEventHandler CellValueChanged;

        public TreeListNode FocusedNode { get => SelectedNode as TreeListNode; set => SelectedNode = value; }
        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;
        public object GetDataRecordByNode(TreeListNode node) => node?.DataRecord;
        public List<TreeListNode> GetNodeList() { var l = new List<TreeListNode>(); void Walk(TreeNodeCollection c) { foreach (TreeNode n in c) { if (n is TreeListNode t) l.Add(t); Walk(n.Nodes); } } Walk(base.Nodes); return l; }
        /// <summary>
        /// Each read builds a new list that holds at most the focused node, and
        /// OptionsSelection.MultiSelect is ignored. Adding to this list selects nothing, unlike
        /// DevExpress, where Selection is the tree list's live multi-node selection.
        /// </summary>
        public TreeListMultiSelection Selection => new TreeListMultiSelection(this);
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// PostEditor and CloseEditor do nothing here, since no in-place editor exists, unlike
        /// DevExpress, which saves or closes the active cell editor.
        /// </summary>
        public void PostEditor() { }
        public void CloseEditor() { }
        /// <summary>
        /// BestFitColumns and ShowRibbonPrintPreview have empty bodies in this stub, unlike
        /// DevExpress, which resizes columns to their content and opens a print preview.
        /// </summary>
        public void BestFitColumns() { }
        public void ShowRibbonPrintPreview() { }
        /// <summary>
        /// Writes plain text lines indented two spaces per level, not an Excel workbook as the
        /// DevExpress method does.
        /// </summary>
        public void ExportToXlsx(string path) => System.IO.File.WriteAllLines(path, GetNodeList().Select(n => new string(' ', n.Level * 2) + n.Text));
        public void ForceInitialize() => RefreshDataSource();


        /// <summary>
        /// Column is never filled, so HitInfoType is only Cell or Empty. DevExpress also reports
        /// column headers, buttons, indicators and other regions.
        /// </summary>
        public TreeListHitInfo CalcHitInfo(Point pt) => new TreeListHitInfo { Node = GetNodeAt(pt) as TreeListNode, MousePoint = pt };

        /// <summary>Rebuilds the nodes from the data source, keeping the focused record.</summary>
        public void RefreshDataSource()
        {
            var focused = FocusedNode?.DataRecord;
            BeginUpdate();
            base.Nodes.Clear();
            nextId = 0;
            if (dataSource is TreeList.IVirtualTreeListData v) AddVirtual(v, base.Nodes, 0);
            else if (dataSource != null)
            {
                var rows = ListBindingHelper.GetList(dataSource, string.IsNullOrEmpty(DataMember) ? null : DataMember) is IEnumerable e ? e.Cast<object>().ToList() : new List<object>();
                var byParent = rows.GroupBy(r => Key(Field(r, ParentFieldName))).ToDictionary(g => g.Key, g => g.ToList());
                var keys = new HashSet<object>(rows.Select(r => Key(Field(r, KeyFieldName))));
                var roots = rows.Where(r => { var p = Field(r, ParentFieldName); return p == null || p == DBNull.Value || RepositoryItemLookUpEditBase.SameValue(p, RootValue) || !keys.Contains(Key(p)); }).ToList();
                void Add(object row, TreeNodeCollection into, int depth)
                {
                    var n = new TreeListNode(this, row) { Id = nextId++ };
                    into.Add(n);
                    if (depth < 100 && byParent.TryGetValue(Key(Field(row, KeyFieldName)), out var children))
                        foreach (var c in children) if (c != row) Add(c, n.BaseNodes, depth + 1);
                }
                foreach (var r in roots) Add(r, base.Nodes, 0);
            }
            EndUpdate();
            if (focused != null) FocusedNode = GetNodeList().FirstOrDefault(n => n.DataRecord == focused);
        }

        void AddVirtual(TreeList.IVirtualTreeListData data, TreeNodeCollection into, int depth)
        {
            var info = new VirtualTreeGetChildNodesInfo(data);
            data.VirtualTreeGetChildNodes(info);
            foreach (var child in info.Children ?? new object[0])
            {
                var n = new TreeListNode(this, child) { Id = nextId++ };
                into.Add(n);
                if (depth < 100 && child is TreeList.IVirtualTreeListData c) AddVirtual(c, n.BaseNodes, depth + 1);
            }
        }

        static object Key(object v) => v == null || v == DBNull.Value ? (object)"" : v is IConvertible && !(v is string) ? Convert.ToDecimal(v) : v;
        internal static object Field(object row, string name) => RepositoryItemLookUpEditBase.Field(row, name);

        internal object CellValue(TreeListNode node, TreeListColumn column)
        {
            if (node.DataRecord is TreeList.IVirtualTreeListData v) { var i = new VirtualTreeGetCellValueInfo(v, column); v.VirtualTreeGetCellValue(i); return i.CellData; }
            if (node.DataRecord is object[] values) { var idx = Columns.IndexOf(column); return idx >= 0 && idx < values.Length ? values[idx] : null; }
            return Field(node.DataRecord, column.FieldName);
        }

        internal string TextOf(TreeListNode node)
        {
            var cols = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            if (cols.Count == 0) return Convert.ToString(node.DataRecord);
            return string.Join(" | ", cols.Select(c =>
            {
                var v = CellValue(node, c);
                if (GetNodeDisplayValue != null) { var a = new GetNodeDisplayValueEventArgs(node, c, v, null); GetNodeDisplayValue(this, a); v = a.Value; }
                return c.ColumnEdit != null ? c.ColumnEdit.GetDisplayText(v) : c.Format.GetDisplayText(v);
            }));
        }

    }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; set; }
        public Point MousePoint { get; set; }
        public Rectangle Bounds => Node?.Bounds ?? Rectangle.Empty;
        public HitInfoType HitInfoType => Node != null ? HitInfoType.Cell : HitInfoType.Empty;
        public TreeListColumn Column { get; set; }
        public bool InRow => Node != null;
        public bool InRowCell => Node != null;
    }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class BeforeCollapseEventArgs : NodeEventArgs
    {
        public BeforeCollapseEventArgs(TreeListNode node) : base(node) { }
        public bool CanCollapse { get; set; } = true;
    }
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node) { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value, string displayText) : base(node) { Column = column; Value = value; DisplayText = displayText; }
        public TreeListColumn Column { get; }
        public object Value { get; set; }
        public string DisplayText { get; set; }
    }
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column) : base(node) { Column = column; }
        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListHitInfo hitInfo, Point point) { HitInfo = hitInfo; Point = point; }
        public TreeListHitInfo HitInfo { get; }
        public Point Point { get; }
        /// <summary>
        /// This is only Node or User because hit info never reports a column or footer. The Allow
        /// flag is not read after the event, and no built-in menu is shown, unlike DevExpress.
        /// </summary>
        public TreeListMenuType MenuType => HitInfo.InRow ? TreeListMenuType.Node : TreeListMenuType.User;
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}

namespace DevExpress.XtraTreeList.Nodes
{
    using DevExpress.XtraTreeList.Columns;

    /// <summary>A node: its data record and the values of the tree list's columns.</summary>
    public class TreeListNode : TreeNode
    {
        readonly TreeList owner;
        public TreeListNode(TreeList owner, object dataRecord) { this.owner = owner; DataRecord = dataRecord; Nodes = new TreeListNodes(base.Nodes); Text = owner.TextOf(this); }
        public object DataRecord { get; }
        public int Id { get; internal set; }
        internal object Id2 => Key;
        internal object Key => TreeList.Field(DataRecord, owner.KeyFieldName);
        public new TreeListNodes Nodes { get; }
        internal TreeNodeCollection BaseNodes => base.Nodes;
        public TreeListNode ParentNode => Parent as TreeListNode;
        public TreeList TreeList => owner;
        public bool Expanded { get => IsExpanded; set { if (value) Expand(); else Collapse(); } }
        public bool HasChildren => base.Nodes.Count > 0;
        public bool Selected { get => owner.SelectedNode == this; set { if (value) owner.SelectedNode = this; } }
        /// <summary>
        /// Visible is only stored and the node stays shown, unlike DevExpress, where hiding a node
        /// removes it from view.
        /// </summary>
        public bool Visible { get; set; } = true;
        public System.Windows.Forms.CheckState CheckState { get => Checked ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked; set => Checked = value == System.Windows.Forms.CheckState.Checked; }
        public object GetValue(TreeListColumn column) => owner.CellValue(this, column);
        public object GetValue(string fieldName) { var c = owner.Columns.ColumnByFieldName(fieldName); return c != null ? owner.CellValue(this, c) : TreeList.Field(DataRecord, fieldName); }
        public object GetValue(int columnIndex) => columnIndex >= 0 && columnIndex < owner.Columns.Count ? GetValue(owner.Columns[columnIndex]) : null;
        /// <summary>
        /// These GetDisplayText overloads ignore the column's Format, ColumnEdit and
        /// GetNodeDisplayValue, unlike the node Text built by TextOf and unlike DevExpress, which
        /// returns the formatted text.
        /// </summary>
        public string GetDisplayText(TreeListColumn column) => Convert.ToString(GetValue(column));
        public string GetDisplayText(int columnIndex) => Convert.ToString(GetValue(columnIndex));
        public string GetDisplayText(string fieldName) => Convert.ToString(GetValue(fieldName));
        public void SetValue(TreeListColumn column, object value)
        {
            if (DataRecord is TreeList.IVirtualTreeListData v) v.VirtualTreeSetCellValue(new VirtualTreeSetCellValueInfo(v, column, GetValue(column), value));
            else if (DataRecord is object[] values) { var i = owner.Columns.IndexOf(column); if (i >= 0 && i < values.Length) values[i] = value; }
            else TypeDescriptor.GetProperties(DataRecord).Find(column.FieldName, true)?.SetValue(DataRecord, value);
            Text = owner.TextOf(this);
        }
        public void SetValue(string fieldName, object value) { var c = owner.Columns.ColumnByFieldName(fieldName); if (c != null) SetValue(c, value); }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly TreeNodeCollection nodes;
        internal TreeListNodes(TreeNodeCollection nodes) { this.nodes = nodes; }
        public int Count => nodes.Count;
        public TreeListNode this[int index] => (TreeListNode)nodes[index];
        public void Clear() => nodes.Clear();
        public void Remove(TreeListNode node) => nodes.Remove(node);
        public int IndexOf(TreeListNode node) => nodes.IndexOf(node);
        public IEnumerator<TreeListNode> GetEnumerator() => nodes.Cast<TreeListNode>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowSort { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public class TreeListColumn
    {
        int visibleIndex = -1;
        internal TreeList Owner;
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get => visibleIndex >= 0; set { if (value && visibleIndex < 0) visibleIndex = Owner?.Columns.Count(c => c.Visible) ?? 0; else if (!value) visibleIndex = -1; } }
        public int VisibleIndex { get => visibleIndex; set => visibleIndex = value; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public int AbsoluteIndex => Owner?.Columns.IndexOf(this) ?? -1;
        public object Tag { get; set; }
        public Type ColumnType { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public SortOrder SortOrder { get; set; }
        public DevExpress.XtraGrid.ColumnSortMode SortMode { get; set; }
        public int SortIndex { get; set; } = -1;
        public DevExpress.Data.UnboundColumnType UnboundType { get; set; }
        public Type UnboundDataType { get; set; }
        public string UnboundExpression { get; set; }
        public DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum ShowButtonMode { get; set; }
        /// <summary>
        /// Empty in this stub, unlike DevExpress, which sets the column width to fit its content.
        /// </summary>
        public void BestFit() { }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        readonly TreeList owner;
        public TreeListColumnCollection(TreeList owner) { this.owner = owner; }
        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public TreeListColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public TreeListColumn AddField(string fieldName) { var c = new TreeListColumn { FieldName = fieldName }; Add(c); return c; }
        protected override void InsertItem(int index, TreeListColumn item) { item.Owner = owner; base.InsertItem(index, item); }
    }
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    public class StyleFormatCondition : DevExpress.XtraGrid.StyleFormatCondition
    {
        public new DevExpress.XtraTreeList.Columns.TreeListColumn Column { get; set; }
    }
    public class StyleFormatConditionCollection : Collection<StyleFormatCondition>
    {
        public void AddRange(StyleFormatCondition[] items) { foreach (var i in items) Add(i); }
    }
}
