// Stand-in for DevExpress.Xpf.Core.FilteringUI: the filter editor and the Excel-style filter element
// (WPF controls) that ask their owner, through QueryOperators, which operators to offer.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data.Filtering;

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

    /// <summary>The grid a filter editor works on: its fields and its filter.</summary>
    public class FilteringUIContext
    {
        public FilteringUIContext(Grid.DataControlBase control) { Control = control; }

        public Grid.DataControlBase Control { get; }
        public IEnumerable<string> FieldNames => System.Linq.Enumerable.Select(Control.Columns, c => c.FieldName);
        public CriteriaOperator Filter { get => Control.FilterCriteria; set => Control.FilterCriteria = value; }
    }

    /// <summary>
    /// Edits a filter as criteria text (a text box). Filter follows the filter of its Context's grid;
    /// ApplyFilter hands the edited filter to that grid.
    /// </summary>
    public class FilterEditorControl : Control
    {
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register(nameof(Filter), typeof(CriteriaOperator), typeof(FilterEditorControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((FilterEditorControl)d).OnFilterChanged()));
        public static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register(nameof(FilterText), typeof(string), typeof(FilterEditorControl),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((FilterEditorControl)d).OnFilterTextChanged()));

        private FilteringUIContext context;
        private bool syncing;

        public FilterEditorControl()
        {
            var box = new FrameworkElementFactory(typeof(TextBox));
            box.SetBinding(TextBox.TextProperty, new Binding(nameof(FilterText)) { RelativeSource = RelativeSource.TemplatedParent, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            Template = new ControlTemplate(typeof(FilterEditorControl)) { VisualTree = box };
        }

        /// <summary>The filter being edited.</summary>
        public CriteriaOperator Filter { get => (CriteriaOperator)GetValue(FilterProperty); set => SetValue(FilterProperty, value); }
        /// <summary>The filter as text; text that does not parse leaves Filter as it was.</summary>
        public string FilterText { get => (string)GetValue(FilterTextProperty); set => SetValue(FilterTextProperty, value); }

        public FilteringUIContext Context
        {
            get => context;
            set
            {
                if (context != null) context.Control.FilterChanged -= OnContextFilterChanged;
                context = value;
                if (context != null) context.Control.FilterChanged += OnContextFilterChanged;
                Filter = context?.Filter;
            }
        }

        public void ApplyFilter()
        {
            if (context != null) context.Filter = Filter;
        }

        private void OnContextFilterChanged(object sender, RoutedEventArgs e) => Filter = context.Filter;

        private void OnFilterChanged()
        {
            if (syncing) return;
            syncing = true;
            FilterText = CriteriaOperator.ToString(Filter) ?? string.Empty;
            syncing = false;
        }

        private void OnFilterTextChanged()
        {
            if (syncing) return;
            CriteriaOperator parsed;
            try { parsed = string.IsNullOrWhiteSpace(FilterText) ? null : CriteriaOperator.Parse(FilterText); }
            catch (Exception) { return; }
            syncing = true;
            Filter = parsed;
            syncing = false;
        }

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
