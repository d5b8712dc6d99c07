/*
 * Holds one navigation element whose element type and list view are built only when first needed.
 * ConnectedType and ListControl both call LoadConnectedType, which asks the getType delegate for
 * the type. ListControl then builds a single ListedDetailedView from that type, the starting
 * filter's Filters and the details handler, and keeps it. Refresh and SetNavigationPoint both act
 * on that cached view. Refresh does nothing until the view exists, while SetNavigationPoint
 * creates the view if it is still missing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Interfaces;
using PrilaDex.UI.Controls;

namespace PrilaDex.UI
{
    /// <summary>An element type of a list together with the details control its elements open in.</summary>
    public class ListedDetailedElementsSimpleType
    {
        public IListedDetailedElementType ElementType { get; set; }
        public GetDetailedControlHandler GetDetailControl { get; set; }
    }

    /// <summary>Gives the element type of a navigation element when the element is first shown.</summary>
    public delegate ListedDetailedElementsSimpleType GetListedDetailedElementTypeFromSimple();

    /// <summary>
    /// A navigation tree element (a type, or a saved filter of it) whose list type is made only when it is first
    /// needed: its identifier, the identifier of the element it stands under, its text and image, and the filter
    /// its list starts with.
    /// </summary>
    public class ListedDetailedNavigationSimpleElement : INavigationSimpleElement
    {
        private readonly Guid _identifier;
        private readonly Guid _parentIdentifier;
        private readonly IListedDetailedElementFeatureFilterSet _filter;
        private readonly GetListedDetailedElementTypeFromSimple _getType;
        private readonly ApplicationFuncionality? _functionality;
        /// <summary>
        /// Null until LoadConnectedType first succeeds and never reset afterwards. If getType
        /// returns null, the field stays null and the next load calls the delegate again.
        /// </summary>
        private ListedDetailedElementsSimpleType _type;
        /// <summary>
        /// Built once by ListControl and reused; Refresh skips the list reload while this is still
        /// null.
        /// </summary>
        private ListedDetailedView _view;

        public ListedDetailedNavigationSimpleElement(Guid identifier, Guid parentIdentifier, Image image, string text,
            GetListedDetailedElementTypeFromSimple getType, ApplicationFuncionality? functionality, bool showFilters, bool allowUserFilters, bool visible)
            : this(identifier, parentIdentifier, null, image, text, getType, functionality, showFilters, allowUserFilters, visible)
        {
        }

        /// <summary>
        /// The filter may be null, and the other constructor always passes null; ListControl then
        /// hands the view null filters through the null-conditional access.
        /// </summary>
        public ListedDetailedNavigationSimpleElement(Guid identifier, Guid parentIdentifier, IListedDetailedElementFeatureFilterSet filter, Image image, string text,
            GetListedDetailedElementTypeFromSimple getType, ApplicationFuncionality? functionality, bool showFilters, bool allowUserFilters, bool visible)
        {
            _identifier = identifier;
            _parentIdentifier = parentIdentifier;
            _filter = filter;
            _getType = getType ?? throw new ArgumentNullException(nameof(getType));
            _functionality = functionality;
            Image = image;
            Text = text;
            ShowFilters = showFilters;
            AllowUserFilters = allowUserFilters;
            Visible = visible;
        }

        public string Text { get; set; }
        public Image Image { get; set; }
        public bool ShowFilters { get; }
        public bool AllowUserFilters { get; }
        public bool Visible { get; }

        public IListedDetailedElementFeatureFilterSet Filter => _filter;
        public ApplicationFuncionality? Functionality => _functionality;
        public Guid ParentIdentifier => _parentIdentifier;
        public Guid ChildIdentifier => _identifier;

        public IListedDetailedElementType ConnectedType
        {
            get
            {
                LoadConnectedType();
                // Null when getType gave no type.
                return _type?.ElementType;
            }
        }

        public Control ListControl
        {
            get
            {
                if (_view == null)
                {
                    LoadConnectedType();
                    // This needs getType to have returned a non-null type, since _type is read
                    // here without a null check. The view is docked to fill whatever area hosts
                    // it.
                    _view = new ListedDetailedView(_type.ElementType, _filter?.Filters, _type.GetDetailControl) { Dock = DockStyle.Fill };
                }
                return _view;
            }
        }

        public void LoadConnectedType()
        {
            if (_type == null)
                _type = _getType();
        }

        public void Refresh()
        {
            if (_view != null)
                _view.RefreshList();
        }

        /// <summary>
        /// The filters go to the view; if the element has not been shown yet, ListControl first
        /// loads the type and creates the view.
        /// </summary>
        public void SetNavigationPoint(string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            ((ListedDetailedView)ListControl).SetFilters(filters);
        }
    }
}
