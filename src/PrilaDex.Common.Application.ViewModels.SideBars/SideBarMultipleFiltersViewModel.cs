using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;

namespace PrilaDex.Common.Application.ViewModels.SideBars
{
    /// <summary>
    /// A filter of the side bar of several filters: it belongs to a group; the card index shows the
    /// rows that meet one of the selected filters of each group that has any selected.
    /// </summary>
    public class SideBarFilterItem : IComparable<SideBarFilterItem>
    {
        public SideBarFilterItem(string filterGroup, string name, string queryString, int order = 0)
        {
            FilterGroup = filterGroup;
            Name = name;
            QueryString = queryString;
            Order = order;
        }

        public string FilterGroup { get; }

        public string Name { get; }

        /// <summary>The condition in the grid's criteria language.</summary>
        public string QueryString { get; }

        /// <summary>The place within the group.</summary>
        public int Order { get; }

        public bool IsSelected { get; set; }

        /// <summary>By group, then by the place within the group, then by name.</summary>
        public int CompareTo(SideBarFilterItem other)
        {
            if (other == null)
            {
                return 1;
            }

            int result = string.Compare(FilterGroup, other.FilterGroup, StringComparison.CurrentCulture);
            if (result == 0)
            {
                result = Order.CompareTo(other.Order);
            }

            return result != 0 ? result : string.Compare(Name, other.Name, StringComparison.CurrentCulture);
        }
    }

    /// <summary>
    /// The side bar of several filters of a card index, in groups: filters are selected one by one or
    /// a whole group at once, and the card index's grid is filtered by the selection (one of the
    /// selected filters of a group, and every group that has a selection).
    /// </summary>
    public class SideBarMultipleFiltersViewModel : SideBarViewModel
    {
        private DependencyObject gridControl;

        public SideBarMultipleFiltersViewModel(IEnumerable<SideBarFilterItem> items)
        {
            foreach (var item in (items ?? Enumerable.Empty<SideBarFilterItem>()).OrderBy(i => i))
            {
                Items.Add(item);
            }
        }

        /// <summary>The filters (the grid's rows).</summary>
        public ObservableCollection<SideBarFilterItem> Items { get; } = new ObservableCollection<SideBarFilterItem>();

        /// <summary>Raised when the selection of the filters changed, so that the view shows it again.</summary>
        public event PropertyChangedEventHandler CollectionChanged;

        /// <summary>The card index's grid (set by the view); the selection is applied to it.</summary>
        public DependencyObject GridControl
        {
            get { return gridControl; }
            set
            {
                gridControl = value;
                if (Items.Any(i => i.IsSelected))
                {
                    ApplyFilter();
                }
            }
        }

        /// <summary>The condition of the selection: the selected filters of a group joined by OR, the groups by AND; empty for none.</summary>
        public string FilterString
        {
            get
            {
                var groups = Items.Where(i => i.IsSelected && !string.IsNullOrWhiteSpace(i.QueryString))
                    .GroupBy(i => i.FilterGroup)
                    .Select(g => g.Count() == 1 ? $"({g.First().QueryString})" : "(" + string.Join(" OR ", g.Select(i => $"({i.QueryString})")) + ")")
                    .ToList();
                return string.Join(" AND ", groups);
            }
        }

        public bool OnItemSelected(RowData rowData) => SetSelected(Item(rowData), true, false);

        public bool OnItemUnselected(RowData rowData) => SetSelected(Item(rowData), false, false);

        public bool OnGroupItemSelected(RowData rowData) => SetSelected(Item(rowData), true, true);

        public bool OnGroupItemUnselected(RowData rowData) => SetSelected(Item(rowData), false, true);

        private static SideBarFilterItem Item(RowData rowData) => rowData?.Row as SideBarFilterItem;

        /// <summary>Selects or unselects the filter (or each filter of its group); false when the row is no filter.</summary>
        private bool SetSelected(SideBarFilterItem item, bool selected, bool wholeGroup)
        {
            if (item == null)
            {
                return false;
            }

            var items = wholeGroup ? Items.Where(i => i.FilterGroup == item.FilterGroup) : new[] { item };
            foreach (var filter in items)
            {
                filter.IsSelected = selected;
            }

            ApplyFilter();
            OnPropertyChanged(nameof(FilterString));
            CollectionChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Items)));
            return true;
        }

        private void ApplyFilter()
        {
            if (gridControl is DataControlBase grid)
            {
                grid.FilterString = FilterString;
            }
        }
    }
}
