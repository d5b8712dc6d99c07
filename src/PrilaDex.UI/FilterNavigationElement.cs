using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.UI.Controls;

namespace PrilaDex.UI
{
    /// <summary>A filter set joined with the handler that makes the details control of its elements.</summary>
    public class FilterConnectedDetail : INavigationDetails<IListedDetailedElementFeatureFilterSet>
    {
        public FilterConnectedDetail(IListedDetailedElementFeatureFilterSet filterSet, GetDetailedControlHandler detailsControlHandler)
        {
            if (filterSet == null)
                throw new ArgumentNullException("filterSet");
            ConnectedElement = filterSet;
            GetDetailsControl = detailsControlHandler;
        }

        public GetDetailedControlHandler GetDetailsControl { get; private set; }

        public IListedDetailedElementFeatureFilterSet ConnectedElement { get; private set; }
    }

    /// <summary>
    /// A navigation element for one filter set: its list shows the elements of the set's type that
    /// pass the set's filters (or the filters a navigation point gives), with the details of the
    /// selected one. AllowUserFilters tells whether the values may be kept as a user filter.
    /// </summary>
    public class FilterNavigationElement : INavigationElement
    {
        private readonly IListedDetailedElementFeatureFilterSet _set;
        private readonly GetDetailedControlHandler _detailsHandler;
        private ListedDetailedView _view;

        public FilterNavigationElement(INavigationDetails<IListedDetailedElementFeatureFilterSet> details, bool allowUserFilters)
            : this(details.ConnectedElement, details.GetDetailsControl)
        {
            AllowUserFilters = allowUserFilters;
        }

        public FilterNavigationElement(IListedDetailedElementFeatureFilterSet filterSet, GetDetailedControlHandler detailsControlHandler)
        {
            if (filterSet == null)
                throw new ArgumentNullException("filterSet");
            _set = filterSet;
            _detailsHandler = detailsControlHandler;
        }

        public bool AllowUserFilters { get; private set; }

        public IListedDetailedElementFeatureFilterSet FilterSet
        {
            get { return _set; }
        }

        public ApplicationFuncionality? Functionality
        {
            get { return null; }
        }

        public Guid ParentIdentifier
        {
            get { return _set.ParentTypeGuid; }
        }

        public Guid ChildIdentifier
        {
            get { return _set.Identifier; }
        }

        public IListedDetailedElementType ConnectedType
        {
            get { return _set.ParentType; }
        }

        public Control ListControl
        {
            get
            {
                if (_view == null)
                    _view = new ListedDetailedView(_set.ParentType, _set.Filters, _detailsHandler) { Dock = DockStyle.Fill };
                return _view;
            }
        }

        public void Refresh()
        {
            if (_view != null)
                _view.RefreshList();
        }

        /// <summary>Lists the elements passing the given filters, or the set's own when none are given.</summary>
        public void SetNavigationPoint(string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            ((ListedDetailedView)ListControl).SetFilters(filters ?? _set.Filters);
        }
    }
}
