using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.UI
{
    /// <summary>
    /// A navigation group that always shows one control (the home page) and, in the navigation
    /// pane, groups of links; a link whose functionality the user lacks is not shown. Refresh drops
    /// the link groups and runs the refresh handler, which adds them again.
    /// </summary>
    public class ConstantDataLinkNavigationGroup : NavigationGroupBase
    {
        private readonly Control _listControl;
        private readonly NotifyEventHandler _refresh;
        private readonly FlowLayoutPanel _links;

        public ConstantDataLinkNavigationGroup(Guid identifier, string name, string helpKeyWord, Image image, Image smallImage, Control listControl,
            NotifyEventHandler refresh)
            : base(identifier, name, helpKeyWord, image, smallImage)
        {
            _listControl = listControl;
            _refresh = refresh;
            _links = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        }

        public override Control NavigationControl
        {
            get { return _links; }
        }

        protected override INavigationElement CurrentElement
        {
            get { return null; }
        }

        public override Control ProvideListControl()
        {
            return _listControl;
        }

        /// <summary>Adds a titled group of links to the navigation pane.</summary>
        public void AddLinkGroup(string name, List<ILinkElement> links)
        {
            _links.Controls.Add(new Label { Text = name, AutoSize = true, Font = new Font(_links.Font, FontStyle.Bold), Margin = new Padding(3, 10, 3, 3) });
            if (links == null)
                return;
            foreach (var link in links.Where(l => l != null && (!l.Functionality.HasValue || global::PrilaDex.Tools.SecurityManager.HasFunctionalityPermission(l.Functionality.Value))))
            {
                var label = new LinkLabel { Text = link.Name, AutoSize = true, Tag = link };
                label.LinkClicked += (s, e) => ((ILinkElement)((Control)s).Tag).PerformSelection(_listControl ?? _links);
                _links.Controls.Add(label);
            }
        }

        /// <summary>Links are not navigation elements; only the links of AddLinkGroup are shown.</summary>
        public override void AddElement(INavigationElement element)
        {
            throw new NotSupportedException("Grupa łączy nie przyjmuje elementów nawigacji.");
        }

        public override void Refresh()
        {
            _links.Controls.Clear();
            if (_refresh != null)
                _refresh();
            var homePage = _listControl as Controls.BorderedControl;
            var inner = homePage != null ? homePage.Inner as Controls.HomePageControl : _listControl as Controls.HomePageControl;
            if (inner != null)
                inner.RefreshItems();
        }

        public override void FinishInitialization()
        {
            Refresh();
        }

        /// <summary>The group shows one control; any point in it is that control.</summary>
        public override IResult SetNavigationPoint(Guid navigationElementIdentifier, string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            OnSelected();
            return new CResult("ConstantDataLinkNavigationGroup.SetNavigationPoint");
        }
    }
}
