/*
 * Joins a FilterNavigation control with navigation elements kept by filter set identifier. Fixed
 * groups make a FilterNavigationElement for each filter detail and keep it for later rebuilds;
 * user-filter groups are registered with the control, and the details handler is stored under the
 * key the control returns. Perform rebuilds the element map, first from the fixed elements and
 * then from the sets that the refreshed registered groups return. Any change reported by
 * UserFilterService reruns Perform, and a choice in the control goes straight to OnSelected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.UI.Controls;
using Symfonia.Common.Defs;

namespace PrilaDex.UI
{
    /// <summary>
    /// A navigation group of filters: fixed groups of filter sets (AddFixedFilterGroup) and groups
    /// of the user filters of a type (RegisterUserFilterGroup, read again on Perform and whenever
    /// the user filters change). The chosen filter gives the list. Functionality is the one the
    /// group needs (none for 0).
    /// </summary>
    public class FilterNavigationGroup : NavigationGroupBase
    {
        /// <summary>
        /// A value of 0 means no functionality is required, and Functionality then reports null.
        /// </summary>
        private readonly ApplicationFuncionality _rightsFlags;
        private readonly FilterNavigation _navigation = new FilterNavigation { Dock = DockStyle.Fill };
        private readonly List<FilterNavigationElement> _fixed = new List<FilterNavigationElement>();
        /// <summary>
        /// Keyed by what RegisterNavigationGroup returns; Perform uses the same keys to match the
        /// groups returned by RefreshRegisteredGroups.
        /// </summary>
        private readonly Dictionary<Guid, GetDetailedControlHandler> _registered = new Dictionary<Guid, GetDetailedControlHandler>();
        /// <summary>
        /// Keyed by child identifier, so a later element with the same identifier replaces an
        /// earlier one.
        /// </summary>
        private readonly Dictionary<Guid, INavigationElement> _elements = new Dictionary<Guid, INavigationElement>();
        /// <summary>
        /// Each name is kept once, in the order first added; SetNavigationPoint tries them in this
        /// order.
        /// </summary>
        private readonly List<string> _groupNames = new List<string>();

        public FilterNavigationGroup(Guid identifier, string name, string helpKeyWord, Image image, Image smallImage, ApplicationFuncionality rightsFlags)
            : base(identifier, name, helpKeyWord, image, smallImage)
        {
            _rightsFlags = rightsFlags;
            _navigation.FilterSelected += OnSelected;
            // Reruns Perform for a change to the user filters of any type; the type argument is
            // not used.
            global::PrilaDex.Tools.UserFilterService.UserFiltersChanged += type => Perform();
        }

        public override ApplicationFuncionality? Functionality
        {
            get { return _rightsFlags == 0 ? (ApplicationFuncionality?)null : _rightsFlags; }
        }

        public override Control NavigationControl
        {
            get { return _navigation; }
        }

        protected override INavigationElement CurrentElement
        {
            get
            {
                INavigationElement element = null;
                // Null also when the control's current filter has no element, for example before
                // Perform has run.
                if (_navigation.Current != null)
                    _elements.TryGetValue(_navigation.Current.Identifier, out element);
                return element;
            }
        }

        public override IListedDetailedElementType ProvideElementType()
        {
            return _navigation.Current != null ? _navigation.Current.ParentType : null;
        }

        /// <summary>Adds a filter element of its own (by its child identifier).</summary>
        public override void AddElement(INavigationElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            // ListControl must not be null here; for a FilterNavigationElement this read builds
            // its view.
            element.ListControl.Visible = false;
            _elements[element.ChildIdentifier] = element;
        }

        /// <summary>Adds a group of fixed filters, each listing with its own details control.</summary>
        public void AddFixedFilterGroup(string groupName, List<INavigationDetails<IListedDetailedElementFeatureFilterSet>> filterDetails, bool allowUserFilters)
        {
            var sets = new List<IListedDetailedElementFeatureFilterSet>();
            // filterDetails must not be null, and each detail must carry a filter set, or the
            // element constructor throws.
            foreach (var detail in filterDetails)
            {
                sets.Add(detail.ConnectedElement);
                var element = new FilterNavigationElement(detail, allowUserFilters);
                _fixed.Add(element);
                AddElement(element);
            }
            _navigation.AddNavigationGroup(groupName, sets);
            if (!_groupNames.Contains(groupName))
                _groupNames.Add(groupName);
        }

        /// <summary>Adds the group of the user filters of the type; their lists show details made by the handler.</summary>
        public void RegisterUserFilterGroup(string groupName, IListedDetailedElementType elementType, GetDetailedControlHandler detailsControlHandler)
        {
            _registered[_navigation.RegisterNavigationGroup(groupName, elementType)] = detailsControlHandler;
            if (!_groupNames.Contains(groupName))
                _groupNames.Add(groupName);
        }

        /// <summary>Reads the user filters again and makes an element for each.</summary>
        public void Perform()
        {
            // Clearing first removes elements of user filters that no longer exist; re-adding the
            // fixed ones first means they keep their identifiers.
            _elements.Clear();
            foreach (var element in _fixed)
                AddElement(element);
            foreach (var group in _navigation.RefreshRegisteredGroups())
            {
                GetDetailedControlHandler handler;
                // Skips groups that came back without sets and groups whose key has no stored
                // handler.
                if (group.Value == null || !_registered.TryGetValue(group.Key, out handler))
                    continue;
                // A set whose identifier is already taken, by a fixed filter or by an earlier
                // group, keeps its first element.
                foreach (var set in group.Value.Where(s => !_elements.ContainsKey(s.Identifier)))
                    AddElement(new FilterNavigationElement(set, handler));
            }
        }

        public override void FinishInitialization()
        {
            Perform();
        }

        public override IResult SetNavigationPoint(Guid navigationElementIdentifier, string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            var result = new CResult("FilterNavigationGroup.SetNavigationPoint");
            try
            {
                INavigationElement element;
                if (!_elements.TryGetValue(navigationElementIdentifier, out element))
                    throw new InvalidOperationException(string.Format("Brak filtra {0} w grupie {1}.", navigationElementIdentifier, Name));
                // Any stops at the first group in which SelectFilter reports success, so the
                // filter is selected in at most one group.
                if (!_groupNames.Any(g => _navigation.SelectFilter(g, navigationElementIdentifier)))
                    throw new InvalidOperationException(string.Format("Filtr {0} nie jest pokazany w grupie {1}.", navigationElementIdentifier, Name));
                // Reached only when the element exists and its filter was selected in the control.
                element.SetNavigationPoint(navigationLabelExtension, filters);
            }
            catch (Exception ex)
            {
                // Both not-found cases, and any exception from the element, come back inside the
                // result.
                result.Add(ex);
            }
            return result;
        }
    }
}
