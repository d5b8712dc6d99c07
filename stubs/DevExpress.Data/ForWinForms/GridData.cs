// Stand-in for the DevExpress.Data types that only the grid and editor stand-ins (S1) use: sort order,
// unbound column type, summary type and custom summary arguments, selection-changed arguments.
using System;
using System.ComponentModel;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }

    public class CustomSummaryEventArgs : EventArgs
    {
        public object Item { get; set; }
        public object TotalValue { get; set; }
        public int RowHandle { get; set; }
        public CustomSummaryProcess SummaryProcess { get; set; }
    }
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

    /// <summary>Named by a part's `using static`; no member of it is used.</summary>
    public abstract class DataControllerBase { }


    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs() : this(CollectionChangeAction.Refresh, -1) { }
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow) { Action = action; ControllerRow = controllerRow; }
        public CollectionChangeAction Action { get; }
        public int ControllerRow { get; }
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.Data
{
    public class ParseFindPanelTextEventArgs : HandledEventArgs
    {
        public ParseFindPanelTextEventArgs(string findPanelText) { FindPanelText = findPanelText; }
        public string FindPanelText { get; }
    }
    public delegate void ParseFindPanelTextEventHandler(object sender, ParseFindPanelTextEventArgs e);
}
