/*
 * Shows JPK report records in a sortable, checkable details list and lets the host read back which
 * records are selected, checked or focused. The host stores a private copy of the records through
 * Jpks and an optional filter through JpkFilter. Neither touches the view until RefreshList
 * rebuilds it from scratch or SoftRefreshList updates rows in place. Each row's Tag holds its
 * record, and lookups, removal and the selection properties all find records through that Tag.
 * Double clicks and selection changes on the inner list are raised again as this control's own
 * events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using PrilaDex.JPK.ApplicationLayer.Domain;

namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    public partial class JpkListControl : UserControl
    {
        /// <summary>
        /// Lista JPK ładowanych do kontrolki.
        /// </summary>
        List<IJpkReportRecord> jpks;
        /// <summary>
        /// Both accessors copy: the getter hands out a new array and the setter builds a new list,
        /// so later changes on either side don't carry over. Assigning does not redraw the view;
        /// call RefreshList after it.
        /// </summary>
        public IJpkReportRecord[] Jpks
        {
            get
            {
                if (jpks != null)
                    return jpks.ToArray();
                else
                    return null;
            }
            set
            {
                if (value == null)
                    jpks = null;
                else
                    jpks = new List<IJpkReportRecord>(value);
            }
        }

        IJpkFilter filer = null;
        public IJpkFilter JpkFilter
        {
            get { return filer; }
            set { filer = value; }
        }

        /// <summary>
        /// Returns null, not an empty array, when nothing is selected. Rows whose Tag is not a
        /// record are skipped, so the array can still come out empty.
        /// </summary>
        public IJpkReportRecord[] SelectedDeclarations
        {
            get
            {
                if (listView.SelectedItems.Count > 0)
                {
                    List<IJpkReportRecord> result = new List<IJpkReportRecord>();
                    foreach (ListViewItem item in listView.SelectedItems)
                    { if (item.Tag is IJpkReportRecord) result.Add(item.Tag as IJpkReportRecord); }
                    return result.ToArray();
                }
                else return null;
            }
        }

        /// <summary>
        /// Follows the same null-when-none rule as SelectedDeclarations, but reads the ticked check
        /// boxes, which can differ from the selection.
        /// </summary>
        public IJpkReportRecord[] CheckedJpks
        {
            get
            {
                if (listView.CheckedItems.Count > 0)
                {
                    List<IJpkReportRecord> result = new List<IJpkReportRecord>();
                    foreach (ListViewItem item in listView.CheckedItems)
                    { if (item.Tag is IJpkReportRecord) result.Add(item.Tag as IJpkReportRecord); }
                    return result.ToArray();
                }
                else return null;
            }
        }

        /// <summary>
        /// Uses the focused row, which can be focused without being selected.
        /// </summary>
        public IJpkReportRecord CurrentJpk
        {
            get
            {
                if (listView.FocusedItem != null)
                    return (listView.FocusedItem.Tag as IJpkReportRecord);
                else
                    return null;
            }
        }
        
        public int JpkCount
        {
            get 
            {
                if (listView.Items != null)
                    return listView.Items.Count;
                else
                    return 0;
            }
        }
        public int JpkCheckedCount
        {
            get
            {
                if (listView.Items != null)
                    return listView.CheckedItems.Count;
                else
                    return 0;
            }
        }
        public int SortColumn
        {
            get { return listView.SortColumn; }
            set { listView.SortColumn = value; }
        }

        public SortOrder SortColumnOrder
        {
            get { return listView.SortColumnOrder; }
            set { listView.SortColumnOrder = value; }
        }

        /// <summary>
        /// Scans every row and compares Tag by reference. It returns null whenever the stored list
        /// is null, even if the view still holds rows.
        /// </summary>
        ListViewItem GetItem(IJpkReportRecord jpk)
        {
            if (jpks == null)
                return null;
            foreach (ListViewItem item in listView.Items)
            { if (item.Tag == jpk) return item; }
            return null;
        }
        void AddItem(IJpkReportRecord jpk)
        {
            UpdateItem(null, jpk);
        }
        /// <summary>
        /// With a null item, a new row is built and appended; otherwise the given row is rewritten
        /// in place. Sub-items 1 to 6 fill the columns after the name in the designer's column
        /// order, so an existing row must already have all seven cells, which rows created here do.
        /// </summary>
        void UpdateItem(ListViewItem item, IJpkReportRecord jpk)
        {
            if (jpk == null)
                return;

            bool needInsert = false;
            if (item == null)
            {
                item = new ListViewItem();
                needInsert = true;
            }
            
            // The value -1 shows no image from imageListStatuses, so any earlier status icon is
            // cleared.
            item.ImageIndex = -1;           
            item.Tag = jpk;

            item.Text = jpk.FileName;
  
            (needInsert ? item.SubItems.Add(new ListViewItem.ListViewSubItem()) : item.SubItems[1]).Text = jpk.FormCode;
            (needInsert ? item.SubItems.Add(new ListViewItem.ListViewSubItem()) : item.SubItems[2]).Text = jpk.SystemCode;
            (needInsert ? item.SubItems.Add(new ListViewItem.ListViewSubItem()) : item.SubItems[3]).Text = jpk.FromDate.ToString();
            (needInsert ? item.SubItems.Add(new ListViewItem.ListViewSubItem()) : item.SubItems[4]).Text = jpk.SubmittingPurposeString;
                (needInsert ? item.SubItems.Add(new ListViewItem.ListViewSubItem()) : item.SubItems[5]).Text = jpk.TaxPayerName;
                (needInsert ? item.SubItems.Add(new ListViewItem.ListViewSubItem()) : item.SubItems[6]).Text = jpk.TaxPayerNip;
            if (needInsert)
                listView.Items.Add(item);
        }

        private string GetStatusCodeString(PrilaDex.JPK.ApplicationLayer.Domain.JpkReportRecord jpk)
        {
            return null;
        }

        public event JpkDoubleClickDelegate JpkDoubleClick;
        /// <summary>
        /// DoubleClick is wired here, after InitializeComponent, because the designer wires only
        /// SelectedIndexChanged.
        /// </summary>
        public JpkListControl()
        {
            filer = null;
            InitializeComponent();
            listView.DoubleClick += listView_DoubleClick;
        }

        void listView_DoubleClick(object sender, EventArgs e)
        {            
            ListView l = sender as ListView;
            // The event fires only for rows tagged with the concrete JpkReportRecord type. The
            // sender passed on is the inner ListView, not this control.
            if (l!=null&&l.FocusedItem != null && l.FocusedItem.Tag is JpkReportRecord)
            {                
                if (JpkDoubleClick != null)
                    JpkDoubleClick(sender, (JpkReportRecord)l.FocusedItem.Tag);
            }
        }

        
        /// <summary>
        /// Usuwa JPK z kontrolki.
        /// </summary>
        /// <param name="jpk">JPK</param>
        /// <returns>True gdy nie było błędu usuwania.</returns>
        public bool RemoveJpk(IJpkReportRecord jpk)
        {
            if (jpk == null)
                return false;
            else
                return RemoveJpks(new IJpkReportRecord[] { jpk });
        }

        /// <summary>
        /// Usuwa JPK z kontrolki.
        /// </summary>
        /// <param name="jpks">JPK</param>
        /// <returns>True gdy nie było błędu usuwania.</returns>
        public bool RemoveJpks(IJpkReportRecord[] jpks)
        {
            // The parameter hides the field, hence this.jpks below. An exception ends the loop and
            // yields false, but rows removed before it stay removed. When the stored list is null,
            // this.jpks.Remove throws, so the result is false.
            bool result = true;
            if (jpks == null)
                return false;
            try
            {
                foreach (IJpkReportRecord jpk in jpks)
                {
                    ListViewItem item = GetItem(jpk);
                    if (item != null)
                        listView.Items.Remove(item);
                    this.jpks.Remove(jpk);
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }


        public void ClearList()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                
                // Dropping the stored list means a later RefreshList shows nothing until Jpks is
                // assigned again.
                jpks = null;
                listView.BeginUpdate();
                listView.Items.Clear();
            }
            finally
            {
                listView.EndUpdate();
                this.Cursor = Cursors.Default;
            }
        }

        public void SoftRefreshList()
        {
            SoftRefreshList(Jpks);
        }
        /// <summary>
        /// Updates rows in place instead of rebuilding. A record that passes the filter, or any
        /// record when there is no filter, gets its row rewritten, or appended if GetItem finds
        /// none. A record that fails the filter loses its row but stays in the stored list. When
        /// the stored list is null, GetItem finds nothing, so every record is appended as a new
        /// row. Any exception ends the loop silently and keeps the rows already handled.
        /// </summary>
        public void SoftRefreshList(IJpkReportRecord[] jpks)
        {
            
            try
            {
                if (jpks == null || jpks.Length == 0)
                    return;
                this.Cursor = Cursors.WaitCursor;
                listView.BeginUpdate();
                int i = 0;
                foreach (IJpkReportRecord jpk in jpks)
                {
                    i++;
                    ListViewItem item = GetItem(jpk);
                    if (filer != null)
                    {
                        if (filer.Match(jpk))
                        {
                            UpdateItem(item, jpk);
                        }
                        else
                        {
                            if (item != null)
                            {
                                listView.Items.Remove(item);
                            }
                            
                        }
                    }
                    else
                    {
                        UpdateItem(item, jpk);
                    }
                    // Pumps the message queue every 100 records to keep the window responsive;
                    // with 250 records that happens after the 100th and the 200th.
                    if (i % 100 == 0)
                        Application.DoEvents();
                }
            }
            catch
            {
            }
            finally
            {
                listView.EndUpdate();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the view from the stored list, adding only records the filter matches. With a
        /// null list the early return still passes through finally, so EndUpdate and the cursor
        /// reset run.
        /// </summary>
        public void RefreshList()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                listView.Items.Clear();
                listView.BeginUpdate();
                if (jpks == null)
                    return;
                int i = 0;
                foreach (IJpkReportRecord jpk in jpks)
                {
                    i++;
                    if (filer!=null)
                    {
                        if (filer.Match(jpk))
                                AddItem(jpk);

                    }
                    else AddItem(jpk);
                    if (i % 100 == 0)
                        Application.DoEvents();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                listView.EndUpdate();
                this.Cursor = Cursors.Default;
            }
        }

        public event EventHandler SelectedIndexChanged;
        /// <summary>
        /// Raises the inner list's event again, with the inner ListView as sender.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(sender, e);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
