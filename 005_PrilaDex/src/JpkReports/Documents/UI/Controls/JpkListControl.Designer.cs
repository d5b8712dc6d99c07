using System.Windows.Forms;
using PrilaDex.Documents.UI;

namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    partial class JpkListControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JpkListControl));
            this.imageListStatuses = new System.Windows.Forms.ImageList(this.components);
            this.listView = new PrilaDex.Documents.UI.SortedListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colSystemCode = new System.Windows.Forms.ColumnHeader();
            this.colForPeriod = new System.Windows.Forms.ColumnHeader();
            this.colPurpose = new System.Windows.Forms.ColumnHeader();
            this.colTaxPayerName = new System.Windows.Forms.ColumnHeader();
            this.colTaxPayerNIP = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // imageListStatuses
            // 
            this.imageListStatuses.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStatuses.ImageStream")));
            this.imageListStatuses.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListStatuses.Images.SetKeyName(0, "Validate.png");
            this.imageListStatuses.Images.SetKeyName(1, "Signed.png");
            this.imageListStatuses.Images.SetKeyName(2, "Send.png");
            this.imageListStatuses.Images.SetKeyName(3, "Confirm.png");
            this.imageListStatuses.Images.SetKeyName(4, "Error.png");
            this.imageListStatuses.Images.SetKeyName(5, "Warning.png");
            this.imageListStatuses.Images.SetKeyName(6, "NoDoc.png");
            // 
            // listView
            // 
            this.listView.CheckBoxes = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colType,
            this.colSystemCode,
            this.colForPeriod,
            this.colPurpose,
            this.colTaxPayerName,
            this.colTaxPayerNIP});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.ShowItemToolTips = true;
            this.listView.Size = new System.Drawing.Size(413, 112);
            this.listView.SmallImageList = this.imageListStatuses;
            this.listView.SortColumn = 0;
            this.listView.SortColumnOrder = System.Windows.Forms.SortOrder.None;
            this.listView.SortedColumns = true;
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // colName
            // 
            this.colName.Text = "Nazwa";
            this.colName.Width = 150;
            // 
            // colType
            // 
            this.colType.Text = "Rodzaj";
            // 
            // colSystemCode
            // 
            this.colSystemCode.Text = "Kod formularza";
            // 
            // colForPeriod
            // 
            this.colForPeriod.Text = "Za okres";
            // 
            // colPurpose
            // 
            this.colPurpose.Text = "Cel";
            // 
            // colTaxPayerName
            // 
            this.colTaxPayerName.Text = "Nazwa płatnika/podatnika";
            this.colTaxPayerName.Width = 150;
            // 
            // colTaxPayerNIP
            // 
            this.colTaxPayerNIP.Text = "NIP";
            this.colTaxPayerNIP.Width = 80;
            // 
            // JpkListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView);
            this.Name = "JpkListControl";
            this.Size = new System.Drawing.Size(413, 112);
            this.ResumeLayout(false);

        }
        #endregion

        private SortedListView listView;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colSystemCode;
        private System.Windows.Forms.ColumnHeader colPurpose;
        private System.Windows.Forms.ColumnHeader colForPeriod;
        private System.Windows.Forms.ColumnHeader colTaxPayerName;
        private ColumnHeader colTaxPayerNIP;
        private ImageList imageListStatuses;
    }
}
