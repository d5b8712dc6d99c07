// Stand-in for DevExpress.Xpf.Grid (continued): tree-list nodes, hit information and the event
// arguments of row validation, cell changes, filter popups and items-source changes.
using System;
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        private bool isExpanded;

        public TreeListNode() { Nodes = new List<TreeListNode>(); }
        public TreeListNode(object content) : this() { Content = content; }

        public object Content { get; set; }
        /// <summary>
        /// Adding a node to Nodes in this stub leaves ParentNode unset, because Nodes is a plain
        /// list; in the DevExpress tree list, a node added to a node's child collection gets that
        /// node as its parent.
        /// </summary>
        public TreeListNode ParentNode { get; internal set; }
        public List<TreeListNode> Nodes { get; }
        /// <summary>
        /// In this stub IsExpanded only stores the flag, and nothing is shown or hidden; in
        /// DevExpress, setting it expands or collapses the node in the tree list view.
        /// </summary>
        public bool IsExpanded { get => isExpanded; set => isExpanded = value; }
        public bool HasChildren => Nodes.Count > 0;
        /// <summary>
        /// RowHandle is never assigned by this stub and stays zero for every node, whereas
        /// DevExpress gives a node the handle of the row that shows it.
        /// </summary>
        public int RowHandle { get; internal set; }
    }

    public interface IDataViewHitInfo
    {
        int RowHandle { get; }
        bool InRow { get; }
    }

    public class TableViewHitInfo : IDataViewHitInfo
    {
        public TableViewHitInfo(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public bool InRow => RowHandle != DataControlBase.InvalidRowHandle;
        /// <summary>Over a cell: a row and a column.</summary>
        public bool InRowCell => InRow && Column != null;
    }

    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
        public CurrentItemChangedEventArgs(object oldItem, object newItem) { OldItem = oldItem; NewItem = newItem; }
        public object OldItem { get; }
        public object NewItem { get; }
    }

    public delegate void CurrentItemChangedEventHandler(object sender, CurrentItemChangedEventArgs e);

    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource) { OldItemsSource = oldItemsSource; NewItemsSource = newItemsSource; }
        public object OldItemsSource { get; }
        public object NewItemsSource { get; }
    }

    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);

    public class GridRowValidationEventArgs : RoutedEventArgs
    {
        public GridRowValidationEventArgs(object row, int rowHandle) { Row = row; RowHandle = rowHandle; IsValid = true; }
        public object Row { get; }
        public int RowHandle { get; }
        public bool IsValid { get; set; }
        public object ErrorContent { get; set; }
    }

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value, object oldValue, object row)
        {
            RowHandle = rowHandle; Column = column; Value = value; OldValue = oldValue; Row = row;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
        public object OldValue { get; }
        public object Row { get; }
    }

    public class FilterPopupEventArgs : RoutedEventArgs
    {
        public FilterPopupEventArgs(GridColumn column, Editors.ComboBoxEdit comboBoxEdit) { Column = column; ComboBoxEdit = comboBoxEdit; }
        public GridColumn Column { get; }
        /// <summary>The editor that lists the column's filter values.</summary>
        public Editors.ComboBoxEdit ComboBoxEdit { get; }
    }

    /// <summary>An entry of a column's filter drop-down: a value and the text shown for it.</summary>
    public class CustomComboBoxItem
    {
        public object EditValue { get; set; }
        public object DisplayValue { get; set; }
        public override string ToString() => Convert.ToString(DisplayValue);
    }

    /// <summary>The data of a shown row.</summary>
    public class RowData : DependencyObject
    {
        public RowData(object row, int rowHandle) { Row = row; RowHandle = rowHandle; }
        public object Row { get; }
        public int RowHandle { get; }
        /// <summary>Whether the row was among the grid's selected items when this data was taken.</summary>
        public bool IsSelected { get; internal set; }
    }

    public class FilterEditorEventArgs : RoutedEventArgs
    {
        public FilterEditorEventArgs(Editors.Filtering.FilterControl filterControl) { FilterControl = filterControl; }
        public Editors.Filtering.FilterControl FilterControl { get; set; }
    }
}

namespace DevExpress.Xpf.Editors
{
    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(object value) { Value = value; IsValid = true; }
        public object Value { get; }
        public bool IsValid { get; set; }
        public object ErrorContent { get; set; }
    }
}

namespace DevExpress.Xpf.Editors.Filtering
{
    /// <summary>Edits a filter for the columns of its source control.</summary>
    public partial class FilterControl : System.Windows.Controls.Control
    {
    }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    /// <summary>Reads the modifier keys of a keyboard event.</summary>
    public static class ModifierKeysHelper
    {
        public static bool IsShiftPressed(System.Windows.Input.ModifierKeys modifiers) => (modifiers & System.Windows.Input.ModifierKeys.Shift) != 0;
        public static bool IsCtrlPressed(System.Windows.Input.ModifierKeys modifiers) => (modifiers & System.Windows.Input.ModifierKeys.Control) != 0;
        public static bool IsAltPressed(System.Windows.Input.ModifierKeys modifiers) => (modifiers & System.Windows.Input.ModifierKeys.Alt) != 0;
    }

    /// <summary>Turns a value into a decimal where it can; null and DBNull give null, anything else that does not convert is returned as it is.</summary>
    public static class ObjectToDecimalConverter
    {
        public static object TryConvertToDecimal(object value)
        {
            if (value == null || value is DBNull)
                return null;
            try
            {
                return Convert.ToDecimal(value, System.Globalization.CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return value;
            }
        }
    }
}

namespace DevExpress.Xpf.Core.FilteringUI
{
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.Xpf.Editors.Settings;

    public enum FilterEditorOperatorType
    {
        Custom, Equal, NotEqual, Less, LessOrEqual, Greater, GreaterOrEqual, Between, NotBetween, Contains, NotContains, BeginsWith, EndsWith,
        Like, NotLike, IsNull, IsNotNull, AnyOf, NoneOf, ContainsYears, IsYesterday, IsLastWeek, IsToday, IsTomorrow, IsNextWeek, IsBeyondThisYear,
        IsPriorThisYear, IsEarlierThisYear, IsEarlierThisMonth, IsEarlierThisWeek, IsLaterThisWeek, IsLaterThisMonth, IsLaterThisYear, DateBetween
    }

    public enum ExcelStyleFilterElementOperatorType { Custom, Equal, NotEqual, Between, Contains, BeginsWith, EndsWith, Blanks, NonBlanks, DatePeriod }

    /// <summary>An operator that a filter editor offers for a field: a built-in one, or a custom function with the editors of its values.</summary>
    public class FilterEditorOperatorItem
    {
        public FilterEditorOperatorItem(FilterEditorOperatorType operatorType) { OperatorType = operatorType; }

        public FilterEditorOperatorItem(string customFunctionName, BaseEditSettings[] operandEditSettings)
        {
            OperatorType = FilterEditorOperatorType.Custom;
            CustomFunctionName = customFunctionName;
            OperandEditSettings = operandEditSettings;
        }

        public FilterEditorOperatorType OperatorType { get; }
        public string CustomFunctionName { get; }
        public BaseEditSettings[] OperandEditSettings { get; }
        public string Caption { get; set; }
        public string GroupName { get; set; }
    }

    public class ExcelStyleFilterElementOperatorItem
    {
        public ExcelStyleFilterElementOperatorItem(ExcelStyleFilterElementOperatorType operatorType) { OperatorType = operatorType; }

        public ExcelStyleFilterElementOperatorItem(string customFunctionName, BaseEditSettings[] operandEditSettings)
        {
            OperatorType = ExcelStyleFilterElementOperatorType.Custom;
            CustomFunctionName = customFunctionName;
            OperandEditSettings = operandEditSettings;
        }

        public ExcelStyleFilterElementOperatorType OperatorType { get; }
        public string CustomFunctionName { get; }
        public BaseEditSettings[] OperandEditSettings { get; }
        public string Caption { get; set; }
    }

    /// <summary>The operators offered for a field, also reachable by the type of a built-in operator.</summary>
    public class FilterEditorOperatorItemList : List<FilterEditorOperatorItem>
    {
        public FilterEditorOperatorItemList() { }
        public FilterEditorOperatorItemList(IEnumerable<FilterEditorOperatorItem> items) : base(items) { }

        public FilterEditorOperatorItem this[FilterEditorOperatorType operatorType] => this.First(x => x.OperatorType == operatorType);

        public bool Remove(FilterEditorOperatorType operatorType) => RemoveAll(x => x.OperatorType == operatorType) > 0;
    }

    public class ExcelStyleFilterElementOperatorItemList : List<ExcelStyleFilterElementOperatorItem>
    {
        public ExcelStyleFilterElementOperatorItemList() { }
        public ExcelStyleFilterElementOperatorItemList(IEnumerable<ExcelStyleFilterElementOperatorItem> items) : base(items) { }
    }
}

namespace DevExpress.Xpf.Grid.LookUp
{
    using System.Collections;
    using DevExpress.Xpf.Editors.Settings;

    /// <summary>A column editor that picks a value (ValueMember) of an item of ItemsSource, showing its DisplayMember.</summary>
    public class LookUpEditSettings : TextEditSettingsBase
    {
        public IEnumerable ItemsSource { get; set; }
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public bool IsPopupAutoWidth { get; set; } = true;
    }
}
