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
        public TreeListNode ParentNode { get; internal set; }
        public List<TreeListNode> Nodes { get; }
        public bool IsExpanded { get => isExpanded; set => isExpanded = value; }
        public bool HasChildren => Nodes.Count > 0;
        public int RowHandle { get; internal set; }
    }

    public interface IDataViewHitInfo
    {
        int RowHandle { get; }
    }

    public class TableViewHitInfo : IDataViewHitInfo
    {
        public TableViewHitInfo(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public bool InRow => RowHandle != DataControlBase.InvalidRowHandle;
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
        public FilterPopupEventArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; }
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
    public class FilterControl : System.Windows.Controls.Control
    {
    }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    // The parts import this namespace but use none of its types.
    internal static class NamespaceAnchor { }
}

namespace DevExpress.Xpf.Core.FilteringUI
{
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>An operator that a filter editor offers for a field, with the template of its value editor.</summary>
    public class FilterEditorOperatorItem
    {
        public FilterEditorOperatorItem(string customFunctionName, DataTemplate customFunctionEditTemplate = null)
        {
            CustomFunctionName = customFunctionName;
            CustomFunctionEditTemplate = customFunctionEditTemplate;
        }

        public string CustomFunctionName { get; }
        public DataTemplate CustomFunctionEditTemplate { get; }
        public string Caption { get; set; }
    }

    public class ExcelStyleFilterElementOperatorItem
    {
        public ExcelStyleFilterElementOperatorItem(string customFunctionName, DataTemplate customFunctionEditTemplate = null)
        {
            CustomFunctionName = customFunctionName;
            CustomFunctionEditTemplate = customFunctionEditTemplate;
        }

        public string CustomFunctionName { get; }
        public DataTemplate CustomFunctionEditTemplate { get; }
        public string Caption { get; set; }
    }

    public class FilterEditorOperatorItemList : Collection<FilterEditorOperatorItem>
    {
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
