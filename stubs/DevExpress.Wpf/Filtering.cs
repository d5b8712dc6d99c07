// Stand-in for DevExpress.Xpf.Core.FilteringUI: the filter editor and the Excel-style filter element
// (WPF controls) that ask their owner, through QueryOperators, which operators to offer.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core.FilteringUI
{
    public class FilterEditorQueryOperatorsEventArgs : EventArgs
    {
        public FilterEditorQueryOperatorsEventArgs(string fieldName, FilterEditorOperatorItemList operators) { FieldName = fieldName; Operators = operators; }
        public string FieldName { get; }
        /// <summary>The operators to offer; handlers may change the list or put another in its place.</summary>
        public FilterEditorOperatorItemList Operators { get; set; }
    }

    public class ExcelStyleFilterElementQueryOperatorsEventArgs : EventArgs
    {
        public ExcelStyleFilterElementQueryOperatorsEventArgs(string fieldName, ExcelStyleFilterElementOperatorItemList operators) { FieldName = fieldName; Operators = operators; }
        public string FieldName { get; }
        public ExcelStyleFilterElementOperatorItemList Operators { get; set; }
    }

    public class FilterEditorControl : Control
    {
        public event EventHandler<FilterEditorQueryOperatorsEventArgs> QueryOperators;

        /// <summary>The operators for a field, after the handlers of QueryOperators had their say.</summary>
        public FilterEditorOperatorItemList GetOperators(string fieldName, IEnumerable<FilterEditorOperatorItem> defaults)
        {
            var e = new FilterEditorQueryOperatorsEventArgs(fieldName, new FilterEditorOperatorItemList(defaults));
            QueryOperators?.Invoke(this, e);
            return e.Operators;
        }
    }

    public class ExcelStyleFilterElement : Control
    {
        public event EventHandler<ExcelStyleFilterElementQueryOperatorsEventArgs> QueryOperators;

        public ExcelStyleFilterElementOperatorItemList GetOperators(string fieldName, IEnumerable<ExcelStyleFilterElementOperatorItem> defaults)
        {
            var e = new ExcelStyleFilterElementQueryOperatorsEventArgs(fieldName, new ExcelStyleFilterElementOperatorItemList(defaults));
            QueryOperators?.Invoke(this, e);
            return e.Operators;
        }
    }
}
