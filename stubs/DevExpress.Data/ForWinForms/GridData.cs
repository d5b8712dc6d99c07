// Stand-in for the DevExpress.Data types that only the grid and editor stand-ins (S1) use: sort order,
// unbound column type, summary type, selection-changed arguments.
using System;
using System.ComponentModel;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }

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
