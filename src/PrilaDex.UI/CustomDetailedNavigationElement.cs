/*
 * Lists the elements of one given type in a ListedDetailedView that is built on the first read of
 * ListControl and then reused. In the navigation tree it is identified by the type's identifier
 * and placed by the parent identifier it receives. The shorter constructors pass null for the
 * functionality and the data load handler. Refresh and SetNavigationPoint both act on that lazily
 * made view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Interfaces;
using PrilaDex.UI.Controls;

namespace PrilaDex.UI
{
    /// <summary>
    /// A navigation element listing the elements of a type with the given details control, placed
    /// under the element whose child identifier is parentIdentifier (Guid.Empty: at the top). Its
    /// own identifier is the type's. Refresh runs the data load handler, when given, and reads the
    /// list again.
    /// </summary>
    public class CustomDetailedNavigationElement : INavigationSimpleElement
    {
        private readonly Guid _parentIdentifier;
        private readonly IListedDetailedElementType _type;
        private readonly IListedDetailedControl _details;
        /// <summary>
        /// Null when the element needs no functionality.
        /// </summary>
        private readonly ApplicationFuncionality? _functionality;
        private readonly NotifyEventHandler _loadData;
        private ListedDetailedView _view;

        public CustomDetailedNavigationElement(Guid parentIdentifier, IListedDetailedElementType type, IListedDetailedControl details)
            : this(parentIdentifier, type, details, null, null)
        {
        }

        public CustomDetailedNavigationElement(Guid parentIdentifier, IListedDetailedElementType type, IListedDetailedControl details, ApplicationFuncionality? functionality)
            : this(parentIdentifier, type, details, functionality, null)
        {
        }

        public CustomDetailedNavigationElement(Guid parentIdentifier, IListedDetailedElementType type, IListedDetailedControl details, ApplicationFuncionality? functionality,
            NotifyEventHandler loadData)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            _parentIdentifier = parentIdentifier;
            _type = type;
            _details = details;
            _functionality = functionality;
            _loadData = loadData;
            // Taken from the type at construction but settable afterwards.
            Text = type.Name;
            Image = type.ListImage;
        }

        public string Text { get; set; }

        public Image Image { get; set; }

        public IListedDetailedElementFeatureFilterSet Filter
        {
            get { return null; }
        }

        public ApplicationFuncionality? Functionality
        {
            get { return _functionality; }
        }

        public Guid ParentIdentifier
        {
            get { return _parentIdentifier; }
        }

        public Guid ChildIdentifier
        {
            get { return _type.Identifier; }
        }

        public IListedDetailedElementType ConnectedType
        {
            get { return _type; }
        }

        public Control ListControl
        {
            get
            {
                if (_view == null)
                {
                    // A details handler is made only when a details control was given; it returns
                    // that same control instance on every call.
                    GetDetailedControlHandler details = null;
                    if (_details != null)
                        details = () => _details;
                    // No filters are passed here, so the whole list is shown until
                    // SetNavigationPoint sets filters.
                    _view = new ListedDetailedView(_type, null, details) { Dock = DockStyle.Fill };
                }
                return _view;
            }
        }

        /// <summary>The type is given at construction; there is nothing more to load.</summary>
        public void LoadConnectedType()
        {
        }

        public void Refresh()
        {
            // The handler runs before the list is read again, so the new read comes after whatever
            // the handler loads.
            if (_loadData != null)
                _loadData();
            // Before ListControl is first read no view exists, so only the handler runs.
            if (_view != null)
                _view.RefreshList();
        }

        /// <summary>
        /// Reading ListControl builds the view if needed, so filters can be set before the element
        /// was ever shown; filters are passed on unchanged, null included.
        /// </summary>
        public void SetNavigationPoint(string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            ((ListedDetailedView)ListControl).SetFilters(filters);
        }
    }
}
