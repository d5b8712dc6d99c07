/*
 * Shows the progress of a run of items. Each added IProgressItem goes into the embedded
 * ProgresElementsList, and the progress bar and the "count z total" label follow that list's
 * count. An optional details control, set through InitializeByDetails, shares the progress group
 * box with the list panel. The show-details button swaps which of the two is visible and hides the
 * copy button while the details are shown. The constructor must run first, so the image list holds
 * its two status icons before the list is bound to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    public partial class ProgresDetails : UserControl

    {
        private Control _ctrl_details = null;
        public ProgresDetails()
            {
            InitializeComponent();
            // Order matters here: Error_16 becomes image index 0 and Info_16 becomes index 1, and
            // those are the values an item's IconIndex selects.
            statusSmallIconList.Images.Add(PrilaDex.UI.Resources.CoreImageResource.Error_16);
            statusSmallIconList.Images.Add(PrilaDex.UI.Resources.CoreImageResource.Info_16);
            ucProgresItemsList.InitializeByImageList(statusSmallIconList);
            }
        public void InitializeByDetails(Control crtl)
            {
            // When an earlier details control is replaced, the view is first put back into list
            // mode, so the new hidden control does not leave the list panel hidden as well.
            if (_ctrl_details != null)
                {
                tlpPerform.Visible = true;
                btnShowDetails.Text = "Pokaż podsumowanie";
                btnCopy2Clipboard.Visible = true;
                grbProgres.Controls.Remove(_ctrl_details);
                }
            _ctrl_details = crtl;
            _ctrl_details.Visible = false;
            _ctrl_details.Dock = DockStyle.Fill;
            grbProgres.Controls.Add(_ctrl_details);
            }
        public bool AddItem(IProgressItem item)
            {
            bool retVal = ucProgresItemsList.AddItem(item);
            if (retVal)
                {
                // ProgressBar rejects a Value above Maximum, so Maximum grows with the count.
                // After Clear sets Maximum to 100, the 101st item raises it to 101.
                if(progresBar.Maximum < ucProgresItemsList.Count)
                    {
                    progresBar.Maximum = ucProgresItemsList.Count; 
                   }
                progresBar.Value = ucProgresItemsList.Count;
                // Shows the current count against the maximum, for example "3 z 10".
                lblCounts.Text = string.Format("{0} z {1}", ucProgresItemsList.Count,progresBar.Maximum);
                }
            return retVal;
            }
        public void Clear()
            {
            ucProgresItemsList.Clear();
            progresBar.Maximum = 100;
            progresBar.Value = 0;
            }

        /// <summary>
        /// Sets the expected total ahead of time. The label then shows how many items are already
        /// listed against that total.
        /// </summary>
        public void SetItemsCount(int count)
            {
            progresBar.Maximum = count;
            lblCounts.Text = string.Format("{0} z {1}", ucProgresItemsList.Count, count);
            }
        public String Title
            {
            set
                {
                grbProgres.Text = value;
                }
            }
        public bool MultiSelect
            {
            get
                {
                return ucProgresItemsList.MultiSelect;
                }
            set
                {
                ucProgresItemsList.MultiSelect = value;
                }
            }
        private void btnShowDetails_Click(object sender, EventArgs e)
            {
            // Without a details control, the button does nothing.
            if(_ctrl_details != null)
                {
                // The details control and the list panel are kept mutually exclusive, and the
                // button label and the copy button switch with them.
                if (_ctrl_details.Visible)
                    {
                    _ctrl_details.Visible = false;
                    tlpPerform.Visible = true;
                    btnShowDetails.Text = "Pokaż podsumowanie";
                    btnCopy2Clipboard.Visible = true;
                    }
                else

                    {
                    _ctrl_details.Visible = true;
                    _ctrl_details.Refresh();
                    tlpPerform.Visible = false;
                    btnShowDetails.Text = "Ukryj podsumowanie";
                     btnCopy2Clipboard.Visible = false;
                    }
                }

            }

        private void btnCopy2Clipboard_Click(object sender, EventArgs e)
            {
            ucProgresItemsList.CopySelectedItems2Clipboard(false);
            }

        private void btClose_Click(object sender, EventArgs e)
            {
            // Closes the whole form hosting this control, not just the control.
            this.ParentForm.Close();
            }
        }
    }
