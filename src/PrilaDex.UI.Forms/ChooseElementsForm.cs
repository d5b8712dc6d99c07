using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.UI.Forms
{
    /// <summary>
    /// Chooser of listed elements: lists the elements of one element type (narrowed by the given
    /// filters) with a column per visible feature, and on OK hands the selected rows back in
    /// SelectedData. singleOnly allows one row only; the help keyword is the type's one for
    /// choosing one or several elements. The last four flags are taken as the callers pass them and
    /// not read: no caller shows what they would change.
    /// </summary>
    public class ChooseElementsForm : FormWithHelpCtrl
    {
        private readonly IListedDetailedElementType elementType;
        private readonly List<IListedDetailedElementFeatureGroupValue> filters;
        private readonly ListView list;
        private readonly List<IListedDetailedElementFeature> columns = new List<IListedDetailedElementFeature>();

        public ChooseElementsForm(IListedDetailedElementType elementType, List<IListedDetailedElementFeatureGroupValue> filters,
            bool singleOnly, bool flag2, bool flag3, bool flag4, bool flag5)
        {
            this.elementType = elementType;
            this.filters = filters;
            Text = elementType.Name;
            HelpKeyWord = singleOnly ? elementType.HelpKeyWordForChooseElement : elementType.HelpKeyWordForChooseElements;

            list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = !singleOnly };
            list.DoubleClick += (s, e) => { if (list.SelectedItems.Count > 0) Accept(); };
            foreach (IListedDetailedElementFeature feature in elementType.Features)
            {
                if (!feature.Visible)
                    continue;
                columns.Add(feature);
                list.Columns.Add(feature.Text, feature.ColumnWidth > 0 ? feature.ColumnWidth : 120);
            }

            Button ok = new Button { Text = "OK", Size = new System.Drawing.Size(75, 23) };
            ok.Click += (s, e) => Accept();
            Button cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Size = new System.Drawing.Size(75, 23) };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 33 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(640, 420);
            Load += (s, e) => FillList();
        }

        /// <summary>The rows chosen on OK; empty until then.</summary>
        public List<IListedDetailedElement> SelectedData { get; } = new List<IListedDetailedElement>();

        private void FillList()
        {
            List<IListedDetailedElement> elements;
            IResult result = elementType.GetElements(out elements, filters);
            if (result.Error)
            {
                Messenger.ShowError(result);
                return;
            }
            list.BeginUpdate();
            list.Items.Clear();
            foreach (IListedDetailedElement element in elements ?? new List<IListedDetailedElement>())
            {
                ListViewItem item = new ListViewItem(columns.Count > 0 ? element.GetFeatureValue(columns[0].Identifier) : element.Identifier.ToString()) { Tag = element };
                for (int i = 1; i < columns.Count; i++)
                    item.SubItems.Add(element.GetFeatureValue(columns[i].Identifier));
                list.Items.Add(item);
            }
            list.EndUpdate();
        }

        private void Accept()
        {
            SelectedData.Clear();
            foreach (ListViewItem item in list.SelectedItems)
                SelectedData.Add((IListedDetailedElement)item.Tag);
            DialogResult = DialogResult.OK;
        }
    }
}
