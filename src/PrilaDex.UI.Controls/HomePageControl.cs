/*
 * Fills a vertically scrolling panel with a section per visible element of
 * HomePageService.Elements. Each section is a bold title followed by the element's visible items,
 * each shown as its own control or as a link that runs the item's selection. The panel is cleared
 * and rebuilt on construction, whenever the control becomes visible and whenever RefreshItems is
 * called. BorderedControl wraps one control so that it fills a single-line border.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// The home page: for each visible element registered in HomePageService, its title and its
    /// visible items, each item a link (with its variable info beside it when it uses one) that runs
    /// the item's selection, or the item's own control. RefreshItems reads the elements again.
    /// </summary>
    public class HomePageControl : UserControl
    {
        private readonly FlowLayoutPanel _panel;

        public HomePageControl()
        {
            // TopDown with WrapContents off keeps every entry in one column, and AutoScroll adds a
            // scroll bar when the sections are taller than the panel.
            _panel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true
            };
            Controls.Add(_panel);
            // Fills the panel once at construction so that it has content before it is first
            // shown.
            RefreshItems();
        }

        public void RefreshItems()
        {
            // Layout is suspended while the rows are rebuilt and resumed in finally, so the panel
            // lays out once and is not left suspended if an element throws.
            _panel.SuspendLayout();
            try
            {
                // Clear only detaches the old controls, so an item's CustomControl is the same
                // instance added back on every refresh.
                _panel.Controls.Clear();
                foreach (var element in global::PrilaDex.Tools.HomePageService.Elements.Where(e => e != null && e.Visible))
                {
                    // The top margin of 12 separates each section from the one above it.
                    _panel.Controls.Add(new Label
                    {
                        Text = element.Title,
                        AutoSize = true,
                        Font = new Font(Font, FontStyle.Bold),
                        Margin = new Padding(3, 12, 3, 3)
                    });
                    // An element whose Items is null shows only its title.
                    if (element.Items == null)
                        continue;
                    foreach (var item in element.Items.Where(i => i != null && i.Visible))
                    {
                        if (item.CustomControl != null)
                        {
                            _panel.Controls.Add(item.CustomControl);
                            continue;
                        }
                        // With Title "Orders" and GetVariableInfo returning "(3)", the link reads
                        // "Orders (3)". The info is read only here, so it stays as of the last
                        // refresh.
                        string text = item.UsingVariableInfo ? string.Format("{0} {1}", item.Title, item.GetVariableInfo()) : item.Title;
                        var link = new LinkLabel { Text = text, AutoSize = true, Tag = item };
                        // The handler takes the item from the clicked control's Tag instead of
                        // capturing the loop variable.
                        link.LinkClicked += (s, e) => ((IHomePageItem)((Control)s).Tag).PerformSelection();
                        _panel.Controls.Add(link);
                    }
                }
            }
            finally
            {
                _panel.ResumeLayout();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Checked after the base call has raised VisibleChanged, so the content is rebuilt
            // each time the control is shown, not when it is hidden.
            if (Visible)
                RefreshItems();
        }
    }

    /// <summary>A control shown inside a thin border, filling it.</summary>
    public class BorderedControl : UserControl
    {
        public BorderedControl(Control inner)
        {
            if (inner == null)
                throw new ArgumentNullException("inner");
            BorderStyle = BorderStyle.FixedSingle;
            // A one-pixel padding keeps the docked inner control just inside the border.
            Padding = new Padding(1);
            Inner = inner;
            inner.Dock = DockStyle.Fill;
            Controls.Add(inner);
        }

        /// <summary>
        /// The control passed to the constructor, docked to fill this one.
        /// </summary>
        public Control Inner { get; private set; }
    }
}
