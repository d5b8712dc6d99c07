using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces.Navigation;

namespace PrilaDex.Common.Application.ViewModels.SideBars
{
    /// <summary>
    /// The side bar of the saved filters of a card index: the selected filter is applied to the card
    /// index's grid, and the order the filters are dragged into is saved.
    /// </summary>
    public class SideBarFiltersViewModel : SideBarViewModel
    {
        private readonly Action<IList<IFilter>> saveFiltersOrder;
        private IFilter selectedFilter;
        private DependencyObject gridControl;

        /// <param name="filters">The card index's filters in their saved order.</param>
        /// <param name="saveFiltersOrder">Saves the filters in the order given.</param>
        public SideBarFiltersViewModel(IEnumerable<IFilter> filters, Action<IList<IFilter>> saveFiltersOrder)
        {
            this.saveFiltersOrder = saveFiltersOrder;
            foreach (var filter in filters ?? Enumerable.Empty<IFilter>())
            {
                Filters.Add(filter);
            }
        }

        public ObservableCollection<IFilter> Filters { get; } = new ObservableCollection<IFilter>();

        /// <summary>The filter the card index is shown with; null shows all rows.</summary>
        public IFilter SelectedFilter
        {
            get { return selectedFilter; }
            set
            {
                if (!ReferenceEquals(selectedFilter, value))
                {
                    selectedFilter = value;
                    OnPropertyChanged();
                    ApplyFilter(true);
                }
            }
        }

        public override IFilter ActiveFilter
        {
            get { return SelectedFilter; }
            set { SelectedFilter = value; }
        }

        /// <summary>The card index's grid (set by the view); the selected filter is applied to it.</summary>
        public DependencyObject GridControl
        {
            get { return gridControl; }
            set
            {
                gridControl = value;
                ApplyFilter(false);
            }
        }

        /// <summary>Saves the filters in the order they now stand (after a drag in the list).</summary>
        public void UpdateFiltersOrder()
        {
            saveFiltersOrder?.Invoke(Filters.ToList());
        }

        /// <summary>Sets the selected filter on the grid; with none selected the grid's filter is cleared only when clearWhenNone.</summary>
        private void ApplyFilter(bool clearWhenNone)
        {
            if (gridControl is DataControlBase grid && (selectedFilter != null || clearWhenNone))
            {
                grid.FilterString = selectedFilter?.QueryString ?? string.Empty;
            }
        }
    }
}
