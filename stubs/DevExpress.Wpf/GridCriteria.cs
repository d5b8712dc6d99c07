// Stand-in for the filtering of the DevExpress WPF grid (DevExpress.Xpf.Grid, .Editors.Filtering): the
// grid's filter as a criteria operator that its rows must fit, the search panel's criteria and the
// filter editor control; criteria are parsed and evaluated by the DevExpress.Data stand-in.
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Grid
{
    public partial class DataControlBase
    {
        private CriteriaOperator filterCriteria, appliedCriteria;

        /// <summary>The filter as criteria; it is kept as FilterString.</summary>
        public CriteriaOperator FilterCriteria
        {
            get => filterCriteria;
            set => FilterString = CriteriaOperator.ToString(value);
        }

        private Core.FilteringUI.FilteringUIContext filteringContext;

        /// <summary>What a filter editor edits: this grid's columns and filter.</summary>
        public Core.FilteringUI.FilteringUIContext FilteringContext => filteringContext ?? (filteringContext = new Core.FilteringUI.FilteringUIContext(this));

        /// <summary>Lets handlers put another criteria in place of the filter before the rows are filtered.</summary>
        public event System.EventHandler<DevExpress.Data.SubstituteFilterEventArgs> SubstituteFilter;

        partial void OnFilterStringChanged()
        {
            appliedCriteria = filterCriteria = string.IsNullOrEmpty(FilterString) ? null : CriteriaOperator.Parse(FilterString);
            if (SubstituteFilter != null)
            {
                var e = new DevExpress.Data.SubstituteFilterEventArgs(filterCriteria);
                SubstituteFilter(this, e);
                appliedCriteria = e.Filter;
            }
        }

        partial void FitsFilter(object row, ref bool fits)
        {
            if (IsFilterEnabled && !ReferenceEquals(appliedCriteria, null)) fits = CriteriaEvaluator.Fit(appliedCriteria, row);
        }
    }

    public abstract partial class DataViewBase
    {
        public Editors.SearchControl SearchControl { get; } = new Editors.SearchControl();
    }
}

namespace DevExpress.Xpf.Editors
{
    /// <summary>The search panel of a view: the text searched for, and the criteria it makes over the searched columns.</summary>
    public class SearchControl : Control
    {
        public string SearchText { get; set; }
        public CriteriaOperator FilterCriteria { get; set; }
    }
}

namespace DevExpress.Xpf.Editors.Filtering
{
    public partial class FilterControl
    {
        public static readonly DependencyProperty FilterCriteriaProperty = DependencyProperty.Register(nameof(FilterCriteria), typeof(CriteriaOperator), typeof(FilterControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((FilterControl)d).ActualFilterCriteria = (CriteriaOperator)e.NewValue));

        /// <summary>The applied filter.</summary>
        public CriteriaOperator FilterCriteria { get => (CriteriaOperator)GetValue(FilterCriteriaProperty); set => SetValue(FilterCriteriaProperty, value); }
        /// <summary>The filter being edited, not applied yet.</summary>
        public CriteriaOperator ActualFilterCriteria { get; set; }
        /// <summary>The grid whose filter this control edits.</summary>
        public Grid.DataControlBase SourceControl { get; set; }

        public void ApplyFilter()
        {
            FilterCriteria = ActualFilterCriteria;
            if (SourceControl != null) SourceControl.FilterCriteria = ActualFilterCriteria;
        }
    }
}
