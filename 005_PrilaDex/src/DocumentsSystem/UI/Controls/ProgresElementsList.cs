/*
 * Wraps a two-column details ListView that shows one row per progress item, name first and then
 * info, with an optional status icon. Column widths follow integer weights stored in each column's
 * Tag and are recomputed whenever the list is resized. Selected rows can be copied to the
 * clipboard as tab-separated text. InitializeByImageList should be called before items are added,
 * because icons are only assigned when an image list is present.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    public partial class ProgresElementsList : UserControl
        {
        /// <summary>
        /// Stops listView_SizeChanged from running again while it is setting column widths.
        /// </summary>
        private bool _resizing = false;
        public ProgresElementsList()
            {
            InitializeComponent();
            }
        public void InitializeByImageList( ImageList images)
            {
            listView.SmallImageList = images;
            }
        public bool AddItem(IProgressItem item)
            {

            bool retVal = true;
            // The order must match the columns: Name fills colText, Info fills colInfo, and the
            // copy routine reads exactly these two sub-items.
            string[] items = new string[2] { item.Name, item.Info };
            ListViewItem lvi = new ListViewItem(items);
            if (listView.SmallImageList != null)
                {
                lvi.ImageIndex = item.IconIndex;
                }
            
           
            if (listView.Items.Add(lvi) == null) retVal = false;
            // With MultiSelect off, selecting the new row drops the previous selection, so the
            // latest item is the one selected and copied.
            lvi.Selected = true;

            return retVal;
            }
        public void Clear()
            {
            listView.Items.Clear();
            }
        public int Count
            {
            get
                {
                return listView.Items.Count;
                }
            }

        public bool MultiSelect
            {
            get
                {
                return listView.MultiSelect;
                }
            set
                {
                listView.MultiSelect = value;
                }
            }

        private void listView_SizeChanged(object sender, EventArgs e)
            {
            if(!_resizing)
                { 
                _resizing = true;
                ListView lv = sender as ListView;
                if (lv != null)
                    {
                    // Widths are split by Tag weight, with Convert.ToInt32 parsing the string
                    // tags. Tags 1 and 2 give a total of 3, so a 300-pixel client width yields 100
                    // and 200 pixels.
                    float total = 0;
                    for (int i = 0; i < lv.Columns.Count; i++)
                        total += Convert.ToInt32(lv.Columns[i].Tag);
                    for (int i = 0; i < lv.Columns.Count; i++)
                        {
                        float pct = Convert.ToInt32(lv.Columns[i].Tag) / total;
                        lv.Columns[i].Width = (int)(pct * lv.ClientRectangle.Width);
                        }
                    }
                 
                }
            _resizing= false;
            }

        internal void CopySelectedItems2Clipboard(bool WithHeaders)
            {
            StringBuilder str = new StringBuilder();
            if (WithHeaders)
                {
                for (int j = 0; j < listView.Columns.Count; j++)
                    {
                    str.Append(listView.Columns[j].Text);
                    str.Append("\t");
                    }
                str.Append("\n");
                }
            // Only selected rows are written. Each cell is followed by a tab and each row by a
            // newline, so every line ends with a trailing tab.
            for (int i = 0; i < listView.Items.Count; i++)
                {
                if (!listView.Items[i].Selected)
                    continue;
                for (int j = 0; j < listView.Columns.Count; j++)
                    {
                    str.Append(listView.Items[i].SubItems[j].Text);
                    str.Append("\t");
                    }
                str.Append("\n");
                }
            // The clipboard is emptied even when nothing is selected, and text is set only when at
            // least one header or row was written.
            Clipboard.Clear();
            if (str.Length > 0)
                Clipboard.SetText(str.ToString());
            }
        }
    }
