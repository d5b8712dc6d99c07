using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// The list of a navigation element: the elements of a type passing the filters above, and below
    /// them the details control of the selected element (made on first need by the handler). The
    /// details ask for the list to be read again through the refresh handler they are given.
    /// </summary>
    internal class ListedDetailedView : UserControl
    {
        private readonly SplitContainer _split;
        private readonly Listed _listed;
        private readonly GetDetailedControlHandler _detailsHandler;
        private IListedDetailedControl _details;
        private IListedDetailedElementType _type;
        private List<IListedDetailedElementFeatureGroupValue> _filters;

        public ListedDetailedView(IListedDetailedElementType type, List<IListedDetailedElementFeatureGroupValue> filters, GetDetailedControlHandler detailsHandler)
        {
            _detailsHandler = detailsHandler;
            _split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Panel2Collapsed = detailsHandler == null };
            _listed = new Listed { Dock = DockStyle.Fill };
            _listed.SelectionChanged += (s, e) => ShowSelected();
            _split.Panel1.Controls.Add(_listed);
            Controls.Add(_split);
            SetType(type, filters);
        }

        public IListedDetailedElementType ElementType
        {
            get { return _type; }
        }

        /// <summary>Lists the elements of the type that pass the filters (a null type lists nothing).</summary>
        public void SetType(IListedDetailedElementType type, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            _type = type;
            _filters = filters;
            if (type != null)
                _listed.InitializeByType(type, filters, true, false, false);
        }

        public void SetFilters(List<IListedDetailedElementFeatureGroupValue> filters)
        {
            SetType(_type, filters);
        }

        public void RefreshList()
        {
            _listed.Reload();
        }

        private void ShowSelected()
        {
            var element = _listed.SelectedElements.FirstOrDefault();
            if (element == null || _detailsHandler == null)
                return;
            if (_details == null)
            {
                _details = _detailsHandler();
                if (_details == null)
                    return;
                _details.Control.Dock = DockStyle.Fill;
                _split.Panel2.Controls.Add(_details.Control);
            }
            bool forceCancel, exists;
            _details.SetElement(element, OnDetailsRefresh, out forceCancel, out exists);
            if (!exists)
                RefreshList();
        }

        private void OnDetailsRefresh(RefreshMode mode, IListedDetailedElement element)
        {
            if (mode != RefreshMode.Disabled)
                RefreshList();
        }
    }
}
