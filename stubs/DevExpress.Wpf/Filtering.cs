// Stand-in for DevExpress.Xpf.Core.FilteringUI: the filter editor and the Excel-style filter element
// (WPF controls) that ask their owner, through QueryOperators, which operators to offer.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core.FilteringUI
{
    public class FilterEditorQueryOperatorsEventArgs : EventArgs
    {
        public FilterEditorQueryOperatorsEventArgs(string fieldName) { FieldName = fieldName; }
        public string FieldName { get; }
    }

    public class ExcelStyleFilterElementQueryOperatorsEventArgs : EventArgs
    {
        public ExcelStyleFilterElementQueryOperatorsEventArgs(string fieldName) { FieldName = fieldName; }
        public string FieldName { get; }
    }

    public class FilterEditorControl : Control
    {
        public event EventHandler<FilterEditorQueryOperatorsEventArgs> QueryOperators;

        protected void OnQueryOperators(FilterEditorQueryOperatorsEventArgs e) => QueryOperators?.Invoke(this, e);
    }

    public class ExcelStyleFilterElement : Control
    {
        public event EventHandler<ExcelStyleFilterElementQueryOperatorsEventArgs> QueryOperators;

        protected void OnQueryOperators(ExcelStyleFilterElementQueryOperatorsEventArgs e) => QueryOperators?.Invoke(this, e);
    }
}
