/*
 * Shows the elements of one IListedDetailedElementType in a details ListView. InitializeByType
 * stores the type, filters and visible-feature columns, builds the tool bar, then calls Reload.
 * Reload fetches the elements through type.GetElements and stores each element in its row's Tag.
 * Each selection change updates the enabled state of the tool bar buttons and then raises
 * SelectionChanged. Buttons run their action on SelectedElements and reload according to the
 * action's RefreshModeAfterAction, and a double click hands the selected element to listeners
 * along with a reload callback. Until InitializeByType runs, Reload does nothing and the tool bar
 * stays hidden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// A list of the elements of one listed element type: a column for each visible feature, a row for
    /// each element the type gives for the filters. The type's list and element actions stand on a
    /// tool bar (when asked for) and run on the selected rows, the list being read again as the action
    /// asks. A double click on a row raises DoubleClickSelection (when asked for); with
    /// AllowExport2Excel the context menu saves the list as a CSV file Excel opens.
    /// </summary>
    public class Listed : UserControl
    {
        private readonly ToolStrip _toolStrip;
        private readonly ListView _list;
        private readonly ContextMenuStrip _contextMenu;
        private readonly ToolStripMenuItem _exportItem;

        private IListedDetailedElementType _type;
        private List<IListedDetailedElementFeatureGroupValue> _filters;
        /// <summary>
        /// Visible features in column order. Entry i supplies ListView column i and sub item i of
        /// every row.
        /// </summary>
        private List<IListedDetailedElementFeature> _columns = new List<IListedDetailedElementFeature>();
        private bool _openOnDoubleClick;

        public Listed()
        {
            _list = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HideSelection = false,
                MultiSelect = false
            };
            _list.DoubleClick += List_DoubleClick;
            // The buttons are updated before listeners hear of the change, so they see the current
            // enabled state.
            _list.SelectedIndexChanged += (s, e) =>
            {
                UpdateActionsState();
                var handler = SelectionChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            };

            // Stays hidden until BuildActions adds at least one button.
            _toolStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Visible = false };

            _exportItem = new ToolStripMenuItem("Eksportuj do Excela", null, (s, e) => ExportToCsv());
            _contextMenu = new ContextMenuStrip();
            _contextMenu.Items.Add(_exportItem);
            // Cancelling the opening when export is off means a right click shows no menu.
            _contextMenu.Opening += (s, e) => e.Cancel = !AllowExport2Excel;
            _list.ContextMenuStrip = _contextMenu;

            // The Fill list is added before the Top strip, and docking lays out later-added
            // controls first. This gives the strip the top band and the list the rest of the area.
            Controls.Add(_list);
            Controls.Add(_toolStrip);
            AllowExport2Excel = true;
        }

        /// <summary>Raised on a double click on a row, with the row's element.</summary>
        public event NotifyEventHandler<ListedEventArgs> DoubleClickSelection;

        /// <summary>Raised when the selected rows change.</summary>
        internal event EventHandler SelectionChanged;

        /// <summary>Whether the list can be saved for Excel from its context menu.</summary>
        public bool AllowExport2Excel { get; set; }

        public IListedDetailedElementType ElementType
        {
            get { return _type; }
        }

        /// <summary>The elements listed now, in the order shown.</summary>
        public IList<IListedDetailedElement> Elements
        {
            // Every row made by Reload carries its element in Tag, which the cast relies on.
            get { return _list.Items.Cast<ListViewItem>().Select(i => (IListedDetailedElement)i.Tag).ToList(); }
        }

        public IList<IListedDetailedElement> SelectedElements
        {
            get { return _list.SelectedItems.Cast<ListViewItem>().Select(i => (IListedDetailedElement)i.Tag).ToList(); }
        }

        /// <summary>
        /// Lists the elements of the type that pass the filters. showActions puts the type's actions on
        /// the tool bar, openOnDoubleClick lets a double click raise DoubleClickSelection, multiSelect
        /// allows choosing several rows.
        /// </summary>
        public void InitializeByType(IListedDetailedElementType type, List<IListedDetailedElementFeatureGroupValue> filters,
            bool showActions, bool openOnDoubleClick, bool multiSelect)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            _type = type;
            _filters = filters;
            _openOnDoubleClick = openOnDoubleClick;
            _list.MultiSelect = multiSelect;

            _list.Columns.Clear();
            // A null Features list gives no columns. Null and hidden features are skipped.
            _columns = (type.Features ?? new List<IListedDetailedElementFeature>()).Where(f => f != null && f.Visible).ToList();
            // A ColumnWidth of 0 or less falls back to 120 pixels.
            foreach (var feature in _columns)
                _list.Columns.Add(feature.Text, feature.ColumnWidth > 0 ? feature.ColumnWidth : 120, ToAlignment(feature.TextAlign));

            // Must come before Reload, because Reload ends by updating the state of these buttons.
            BuildActions(showActions);
            Reload();
        }

        /// <summary>Reads the elements again through the type, keeping the selection that is still listed.</summary>
        public void Reload()
        {
            if (_type == null)
                return;
            // The selection is remembered by Identifier because GetElements returns new element
            // objects. A row is selected again when an element with the same Identifier comes
            // back.
            var selected = new HashSet<Guid>(SelectedElements.Select(e => e.Identifier));
            List<IListedDetailedElement> elements;
            SCTUtility.Verify(_type.GetElements(out elements, _filters));

            _list.BeginUpdate();
            try
            {
                _list.Items.Clear();
                if (elements != null)
                {
                    foreach (var element in elements)
                    {
                        // The first column's value becomes the row text and the others become sub
                        // items, with null values shown as empty. With no visible columns, the row
                        // shows the element's ToString.
                        var item = new ListViewItem(_columns.Count > 0 ? element.GetFeatureValue(_columns[0].Identifier) ?? string.Empty : element.ToString());
                        for (int i = 1; i < _columns.Count; i++)
                            item.SubItems.Add(element.GetFeatureValue(_columns[i].Identifier) ?? string.Empty);
                        item.Tag = element;
                        if (element.CustomFont != null)
                            item.Font = element.CustomFont;
                        item.Selected = selected.Contains(element.Identifier);
                        _list.Items.Add(item);
                    }
                }
            }
            finally
            {
                _list.EndUpdate();
            }
            // Re-evaluated after the rebuild, because the selection may have shrunk.
            UpdateActionsState();
        }

        private void BuildActions(bool showActions)
        {
            _toolStrip.Items.Clear();
            if (showActions)
            {
                var actions = new List<IListedDetailedElementAction>();
                if (_type.ListActions != null)
                    actions.AddRange(_type.ListActions);
                // List actions come first, then element actions not already added, so an action in
                // both lists gets only one button.
                if (_type.ElementActions != null)
                    actions.AddRange(_type.ElementActions.Where(a => !actions.Contains(a)));
                foreach (var action in actions)
                {
                    // Uses Name when ButtonName is null.
                    var button = new ToolStripButton(action.ButtonName ?? action.Name, action.ButtonImage) { Tag = action };
                    button.Click += (s, e) => PerformAction((IListedDetailedElementAction)((ToolStripItem)s).Tag);
                    _toolStrip.Items.Add(button);
                }
            }
            _toolStrip.Visible = _toolStrip.Items.Count > 0;
        }

        private void PerformAction(IListedDetailedElementAction action)
        {
            var selected = SelectedElements;
            IResult result;
            var typeAction = action as IListedDetailedElementTypeAction;
            // With nothing selected, a type action that allows empty use runs its parameterless
            // Perform. Every other case passes the selection, which may be empty.
            if (selected.Count == 0 && typeAction != null && typeAction.AllowEmptyAction)
                result = typeAction.Perform();
            else
                result = action.Perform(selected);
            if (result != null && result.Error)
                Messenger.ShowError(result);
            // The reload runs for any mode but Disabled, even when the action reported an error.
            if (action.RefreshModeAfterAction != RefreshMode.Disabled)
                Reload();
        }

        private void UpdateActionsState()
        {
            var selected = SelectedElements;
            foreach (ToolStripItem item in _toolStrip.Items)
            {
                var action = item.Tag as IListedDetailedElementAction;
                if (action == null)
                    continue;
                var typeAction = action as IListedDetailedElementTypeAction;
                // With no selection, only type actions with AllowEmptyAction are enabled.
                // Otherwise each action's GetEnableState decides.
                item.Enabled = selected.Count == 0
                    ? typeAction != null && typeAction.AllowEmptyAction
                    : action.GetEnableState(selected);
            }
        }

        private void List_DoubleClick(object sender, EventArgs e)
        {
            // Only acts when double-click opening was asked for. With several rows selected, only
            // the first one is passed.
            if (!_openOnDoubleClick || _list.SelectedItems.Count == 0)
                return;
            var element = _list.SelectedItems[0].Tag as IListedDetailedElement;
            var handler = DoubleClickSelection;
            if (element != null && handler != null)
                handler(new ListedEventArgs(element, (mode, changed) => { if (mode != RefreshMode.Disabled) Reload(); }));
        }

        private void ExportToCsv()
        {
            // The default file name is the type's Name plus ".csv", or "lista.csv" when there is
            // no type.
            using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = (_type != null ? _type.Name : "lista") + ".csv" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                var sb = new StringBuilder();
                // Fields are separated by semicolons. Each row's sub items include the row text as
                // the first one, so every line lines up with the header.
                sb.AppendLine(string.Join(";", _list.Columns.Cast<ColumnHeader>().Select(c => Quote(c.Text))));
                foreach (ListViewItem item in _list.Items)
                    sb.AppendLine(string.Join(";", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => Quote(s.Text))));
                File.WriteAllText(dialog.FileName, sb.ToString(), Encoding.UTF8);
            }
        }

        private static string Quote(string text)
        {
            // Every field is quoted and inner quotes are doubled: a"b becomes "a""b". Null becomes
            // "".
            return "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        private static HorizontalAlignment ToAlignment(TextAlignment align)
        {
            // Any alignment other than Right or Center maps to Left.
            switch (align)
            {
                case TextAlignment.Right: return HorizontalAlignment.Right;
                case TextAlignment.Center: return HorizontalAlignment.Center;
                default: return HorizontalAlignment.Left;
            }
        }
    }
}
