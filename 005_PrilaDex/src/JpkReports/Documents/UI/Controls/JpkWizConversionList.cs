/*
 * Wraps a JpkListControl in a group box and fills it from a folder. SetConversionData stores the
 * folder and reloads, and the host then reads back all records or only the checked ones.
 */
using System;
using System.Windows.Forms;
using PrilaDex.JPK.ApplicationLayer.Domain;

namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    public class JpkWizConversionList : UserControl
    {
        String PathFolder;
        /// <summary>
        /// Loader raportów JPK.
        /// </summary>
        protected JpkLoader jpkLoader = null;

        private System.ComponentModel.IContainer components = null;

        public JpkWizConversionList()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which sets the list's filter to null; reversing
            // the order would leave the filter null.
            InitializeManager();
        }

        public IJpkReportRecord[] Jpks
        {
            get { return jpkListControl.Jpks; }
            set { jpkListControl.Jpks = value; }
        }

        public IJpkReportRecord[] JpksChecked
        {
            get { return jpkListControl.CheckedJpks; }
        }

        private IJpkFilter JpkFilter
        {
            get { return jpkListControl.JpkFilter; }
            set { jpkListControl.JpkFilter = value; }
        }

        private void InitializeManager()
        {
            jpkListControl.JpkFilter = new JpkFilter();
        }

        /// <summary>
        /// A new loader is created on each call, so a folder with no reports gives null Jpks and an
        /// empty list rather than the previous folder's records. The loader takes the list's
        /// current filter, so the same filter decides both which files are read and which rows are
        /// shown.
        /// </summary>
        private void LoaderJpks()
        {
            if (jpkListControl.JpkCount > 0)
                jpkListControl.ClearList();
            jpkLoader = new JpkLoader(this.JpkFilter);
            jpkLoader.LoadJpks(PathFolder);
            Jpks = jpkLoader.Jpks;
            jpkListControl.RefreshList();
        }

        public int JpkCount()
        {
            return jpkListControl.JpkCount;
        }

        public int JpkCheckedCount()
        {
            return jpkListControl.JpkCheckedCount;
        }

        public void SetConversionData(String _PatchFolder)
        {
            PathFolder = _PatchFolder;
            LoaderJpks();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta składników

        /// <summary> 
        /// Wymagana metoda obsługi projektanta — nie należy modyfikować 
        /// zawartość tej metody z edytorem kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxList = new System.Windows.Forms.GroupBox();
            this.jpkListControl = new PrilaDex.JpkReports.Documents.UI.Controls.JpkListControl();
            this.groupBoxList.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxList
            // 
            this.groupBoxList.AutoSize = true;
            this.groupBoxList.Controls.Add(this.jpkListControl);
            this.groupBoxList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxList.Location = new System.Drawing.Point(0, 0);
            this.groupBoxList.Name = "groupBoxList";
            this.groupBoxList.Size = new System.Drawing.Size(603, 244);
            this.groupBoxList.TabIndex = 0;
            this.groupBoxList.TabStop = false;
            this.groupBoxList.Text = "Raporty JPK";
            // 
            // jpkListControl
            // 
            this.jpkListControl.AutoSize = true;
            this.jpkListControl.JpkFilter = null;
            this.jpkListControl.Jpks = null;
            this.jpkListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jpkListControl.Location = new System.Drawing.Point(3, 16);
            this.jpkListControl.Name = "jpkListControl";
            this.jpkListControl.Size = new System.Drawing.Size(597, 225);
            this.jpkListControl.SortColumn = 0;
            this.jpkListControl.SortColumnOrder = System.Windows.Forms.SortOrder.None;
            this.jpkListControl.TabIndex = 0;
            // 
            // JpkWizConversionList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.groupBoxList);
            this.Name = "JpkWizConversionList";
            this.Size = new System.Drawing.Size(603, 244);
            this.groupBoxList.ResumeLayout(false);
            this.groupBoxList.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxList;
        private JpkListControl jpkListControl;
    }
}
