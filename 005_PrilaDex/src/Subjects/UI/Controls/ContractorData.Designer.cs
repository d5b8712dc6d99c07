using System;
using System.Windows.Forms;

namespace PrilaDex.Subjects.UI.Controls
{
    partial class ContractorData
    {
        /// <summary> 
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny być zlikwidowane; Fałsz w przeciwnym wypadku.</param>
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
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować 
        /// zawartość tej metody z edytorem kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpDetails = new System.Windows.Forms.TabPage();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.ctrlDetails = new ContractorControl();
            this.tpSignatures = new System.Windows.Forms.TabPage();
            this.ctrlSignatures = new PrilaDex.UI.Controls.Listed();
            this.tpAgreements = new System.Windows.Forms.TabPage();
            this.ctrlAgreements = new PrilaDex.UI.Controls.Listed();
            this.tpDocuments = new System.Windows.Forms.TabPage();
            this.ctrlDocuments = new PrilaDex.UI.Controls.Listed();
            this.tpTransfers = new System.Windows.Forms.TabPage();
            this.ctrlTransfers = new PrilaDex.UI.Controls.Listed();
            this.tcMain.SuspendLayout();
            this.tpDetails.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.tpSignatures.SuspendLayout();
            this.tpAgreements.SuspendLayout();
            this.tpDocuments.SuspendLayout();
            this.tpTransfers.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpDetails);
            this.tcMain.Controls.Add(this.tpSignatures);
            this.tcMain.Controls.Add(this.tpAgreements);
            this.tcMain.Controls.Add(this.tpDocuments);
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.HotTrack = true;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Multiline = true;
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(660, 560);
            this.tcMain.TabIndex = 0;
            // 
            // tpDetails
            // 
            this.tpDetails.Controls.Add(this.pnlDetails);
            this.tpDetails.Location = new System.Drawing.Point(4, 22);
            this.tpDetails.Name = "tpDetails";
            this.tpDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tpDetails.Size = new System.Drawing.Size(652, 534);
            this.tpDetails.TabIndex = 0;
            this.tpDetails.Text = "tpDetails";
            this.tpDetails.UseVisualStyleBackColor = true;
            // 
            // pnlDetails
            // 
            this.pnlDetails.AutoSize = true;
            this.pnlDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlDetails.AutoScroll = true;
            this.pnlDetails.AutoScrollMinSize = new System.Drawing.Size(640, 525);
            this.pnlDetails.Controls.Add(this.ctrlDetails);
            this.pnlDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetails.Location = new System.Drawing.Point(3, 3);
            this.pnlDetails.Name = "pnlDetails";
            this.pnlDetails.Size = new System.Drawing.Size(644, 528);
            this.pnlDetails.TabIndex = 1;
            // 
            // ctrlDetails
            // 
            this.ctrlDetails.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            this.ctrlDetails.Location = new System.Drawing.Point(0, 0);
            this.ctrlDetails.Name = "ctrlDetails";
            this.ctrlDetails.MinimumSize = new System.Drawing.Size(642, 578);
            this.ctrlDetails.Size = new System.Drawing.Size(642, 578);
            this.ctrlDetails.TabIndex = 1;
            this.ctrlDetails.UnsavedChanges = false;
            // 
            // tpSignatures
            // 
            this.tpSignatures.Controls.Add(this.ctrlSignatures);
            this.tpSignatures.Location = new System.Drawing.Point(4, 22);
            this.tpSignatures.Name = "tpSignatures";
            this.tpSignatures.Padding = new System.Windows.Forms.Padding(3);
            this.tpSignatures.Size = new System.Drawing.Size(650, 534);
            this.tpSignatures.TabIndex = 1;
            this.tpSignatures.Text = "tpSignatures";
            this.tpSignatures.UseVisualStyleBackColor = true;
            // 
            // ctrlSignatures
            // 
            this.ctrlSignatures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlSignatures.Location = new System.Drawing.Point(3, 3);
            this.ctrlSignatures.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlSignatures.Name = "ctrlSignatures";
            this.ctrlSignatures.Size = new System.Drawing.Size(644, 528);
            this.ctrlSignatures.TabIndex = 0;
            this.ctrlSignatures.DoubleClickSelection += new NotifyEventHandler<PrilaDex.UI.ListedEventArgs>(this.ctrlSignatures_DoubleClickSelection);
            // 
            // tpAgreements
            // 
            this.tpAgreements.Controls.Add(this.ctrlAgreements);
            this.tpAgreements.Location = new System.Drawing.Point(4, 22);
            this.tpAgreements.Name = "tpAgreements";
            this.tpAgreements.Padding = new System.Windows.Forms.Padding(3);
            this.tpAgreements.Size = new System.Drawing.Size(650, 534);
            this.tpAgreements.TabIndex = 3;
            this.tpAgreements.Text = "tpAgreements";
            this.tpAgreements.UseVisualStyleBackColor = true;
            // 
            // ctrlAgreements
            // 
            this.ctrlAgreements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlAgreements.Location = new System.Drawing.Point(3, 3);
            this.ctrlAgreements.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlAgreements.Name = "ctrlAgreements";
            this.ctrlAgreements.Size = new System.Drawing.Size(644, 528);
            this.ctrlAgreements.TabIndex = 0;
            this.ctrlAgreements.DoubleClickSelection += new NotifyEventHandler<PrilaDex.UI.ListedEventArgs>(this.ctrlAgreements_DoubleClickSelection);
            // 
            // tpDocuments
            // 
            this.tpDocuments.Controls.Add(this.ctrlDocuments);
            this.tpDocuments.Location = new System.Drawing.Point(4, 22);
            this.tpDocuments.Name = "tpDocuments";
            this.tpDocuments.Padding = new System.Windows.Forms.Padding(3);
            this.tpDocuments.Size = new System.Drawing.Size(650, 534);
            this.tpDocuments.TabIndex = 4;
            this.tpDocuments.Text = "tpDocuments";
            this.tpDocuments.UseVisualStyleBackColor = true;
            // 
            // ctrlDocuments
            // 
            this.ctrlDocuments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlDocuments.Location = new System.Drawing.Point(3, 3);
            this.ctrlDocuments.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlDocuments.Name = "ctrlDocuments";
            this.ctrlDocuments.Size = new System.Drawing.Size(644, 528);
            this.ctrlDocuments.TabIndex = 0;
            this.ctrlDocuments.DoubleClickSelection += new NotifyEventHandler<PrilaDex.UI.ListedEventArgs>(this.ctrlDocuments_DoubleClickSelection);
            // 
            // tpTransfers
            // 
            this.tpTransfers.Controls.Add(this.ctrlTransfers);
            this.tpTransfers.Location = new System.Drawing.Point(4, 22);
            this.tpTransfers.Name = "tpTransfers";
            this.tpTransfers.Padding = new System.Windows.Forms.Padding(3);
            this.tpTransfers.Size = new System.Drawing.Size(652, 484);
            this.tpTransfers.TabIndex = 5;
            this.tpTransfers.Text = "tpTransfers";
            this.tpTransfers.UseVisualStyleBackColor = true;
            //
            // ctrlTransfers
            //
            this.ctrlTransfers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlTransfers.Location = new System.Drawing.Point(3, 3);
            this.ctrlTransfers.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlTransfers.Name = "ctrlTransfers";
            this.ctrlTransfers.Size = new System.Drawing.Size(646, 478);
            this.ctrlTransfers.TabIndex = 0;
            this.ctrlTransfers.DoubleClickSelection += new NotifyEventHandler<PrilaDex.UI.ListedEventArgs>(this.ctrlTransfers_DoubleClickSelection);
            // 
            // ContractorData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tcMain);
            this.Name = "ContractorData";
            this.Size = new System.Drawing.Size(660, 560);
            this.Load += new System.EventHandler(this.ContractorDetails_Load);
            this.tcMain.ResumeLayout(false);
            this.tpDetails.ResumeLayout(false);
            this.tpDetails.PerformLayout();
            this.pnlDetails.ResumeLayout(false);
            this.pnlDetails.PerformLayout();
            this.tpSignatures.ResumeLayout(false);
            this.tpAgreements.ResumeLayout(false);
            this.tpDocuments.ResumeLayout(false);
            this.tpTransfers.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpDetails;
        private System.Windows.Forms.TabPage tpSignatures;
        private System.Windows.Forms.TabPage tpAgreements;
        private System.Windows.Forms.TabPage tpDocuments;
        private PrilaDex.UI.Controls.Listed ctrlSignatures;
        private PrilaDex.UI.Controls.Listed ctrlAgreements;
        private PrilaDex.UI.Controls.Listed ctrlDocuments;
        private System.Windows.Forms.TabPage tpTransfers;
        private PrilaDex.UI.Controls.Listed ctrlTransfers;
        private System.Windows.Forms.Panel pnlDetails;
        private ContractorControl ctrlDetails;
    }
}
