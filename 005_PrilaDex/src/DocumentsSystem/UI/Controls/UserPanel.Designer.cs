namespace PrilaDex.DocumentsSystem.UI.Controls
{
    partial class UserPanel
    {
        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpDetails;
        private System.Windows.Forms.TabPage tpSignatures;
        private System.Windows.Forms.TabPage tpRights;
        private UserDetails userDetailsPanel;
        private Symfonia.Common.Users.UI.UserBankAccountsPermissionsControl userBankAccountsPerms;
        private PrilaDex.UI.Controls.Listed ctrlSignatures;
        private System.Windows.Forms.Label lblOthersSignaturesHidden;
        private UserRightEditor ctrlEditor;
        private System.Windows.Forms.Label lblOthersPermissionsHidden;
        private System.Windows.Forms.TabPage tpBankAccountsPerms;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpDetails = new System.Windows.Forms.TabPage();
            this.userDetailsPanel = new UserDetails();
            this.tpSignatures = new System.Windows.Forms.TabPage();
            this.lblOthersSignaturesHidden = new System.Windows.Forms.Label();
            this.ctrlSignatures = new PrilaDex.UI.Controls.Listed();
            this.tpRights = new System.Windows.Forms.TabPage();
            this.lblOthersPermissionsHidden = new System.Windows.Forms.Label();
            this.ctrlEditor = new UserRightEditor();
            this.tpBankAccountsPerms = new System.Windows.Forms.TabPage();
            this.userBankAccountsPerms = new Symfonia.Common.Users.UI.UserBankAccountsPermissionsControl();
            this.tcMain.SuspendLayout();
            this.tpDetails.SuspendLayout();
            this.tpSignatures.SuspendLayout();
            this.tpRights.SuspendLayout();
            this.tpBankAccountsPerms.SuspendLayout();
            this.userBankAccountsPerms.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpDetails);
            this.tcMain.Controls.Add(this.tpSignatures);
            this.tcMain.Controls.Add(this.tpRights);
            this.tcMain.Controls.Add(this.tpBankAccountsPerms);
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(465, 267);
            this.tcMain.TabIndex = 0;
            this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
            this.tcMain.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tcMain_Selecting);
            // 
            // tpDetails
            // 
            this.tpDetails.Controls.Add(this.userDetailsPanel);
            this.tpDetails.Location = new System.Drawing.Point(4, 22);
            this.tpDetails.Name = "tpDetails";
            this.tpDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tpDetails.Size = new System.Drawing.Size(457, 241);
            this.tpDetails.TabIndex = 0;
            this.tpDetails.Text = "Szczegóły";
            this.tpDetails.UseVisualStyleBackColor = true;
            // 
            // userDetailsPanel
            // 
            this.userDetailsPanel.Active = false;
            this.userDetailsPanel.AutoScroll = true;
            this.userDetailsPanel.CanEditLogin = false;
            this.userDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userDetailsPanel.LastName = "";
            this.userDetailsPanel.Location = new System.Drawing.Point(3, 3);
            this.userDetailsPanel.Login = "";
            this.userDetailsPanel.Name = "userDetailsPanel";
            this.userDetailsPanel.Pesel = "";
            this.userDetailsPanel.ShowActivity = true;
            this.userDetailsPanel.Size = new System.Drawing.Size(451, 235);
            this.userDetailsPanel.TabIndex = 0;
            this.userDetailsPanel.User = null;
            this.userDetailsPanel.UserName = "";
            this.userDetailsPanel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.userDetailsPanel_PropertyChanged);
            // 
            // tpSignatures
            // 
            this.tpSignatures.Controls.Add(this.lblOthersSignaturesHidden);
            this.tpSignatures.Controls.Add(this.ctrlSignatures);
            this.tpSignatures.Location = new System.Drawing.Point(4, 22);
            this.tpSignatures.Name = "tpSignatures";
            this.tpSignatures.Padding = new System.Windows.Forms.Padding(3);
            this.tpSignatures.Size = new System.Drawing.Size(457, 241);
            this.tpSignatures.TabIndex = 1;
            this.tpSignatures.Text = "e-Podpisy";
            this.tpSignatures.UseVisualStyleBackColor = true;
            // 
            // lblOthersSignaturesHidden
            // 
            this.lblOthersSignaturesHidden.AutoSize = true;
            this.lblOthersSignaturesHidden.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblOthersSignaturesHidden.Location = new System.Drawing.Point(13, 15);
            this.lblOthersSignaturesHidden.Name = "lblOthersSignaturesHidden";
            this.lblOthersSignaturesHidden.Size = new System.Drawing.Size(0, 18);
            this.lblOthersSignaturesHidden.TabIndex = 2;
            this.lblOthersSignaturesHidden.Visible = false;
            // 
            // ctrlSignatures
            // 
            this.ctrlSignatures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlSignatures.Location = new System.Drawing.Point(3, 3);
            this.ctrlSignatures.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlSignatures.Name = "ctrlSignatures";
            this.ctrlSignatures.Size = new System.Drawing.Size(451, 235);
            this.ctrlSignatures.TabIndex = 1;
            // 
            // tpRights
            // 
            this.tpRights.AutoScroll = true;
            this.tpRights.Controls.Add(this.lblOthersPermissionsHidden);
            this.tpRights.Controls.Add(this.ctrlEditor);
            this.tpRights.Location = new System.Drawing.Point(4, 22);
            this.tpRights.Name = "tpRights";
            this.tpRights.Padding = new System.Windows.Forms.Padding(3);
            this.tpRights.Size = new System.Drawing.Size(457, 241);
            this.tpRights.TabIndex = 2;
            this.tpRights.Text = "Uprawnienia";
            this.tpRights.UseVisualStyleBackColor = true;
            this.tpRights.Click += new System.EventHandler(this.tpRights_Click);
            // 
            // lblOthersPermissionsHidden
            // 
            this.lblOthersPermissionsHidden.AutoSize = true;
            this.lblOthersPermissionsHidden.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.lblOthersPermissionsHidden.Location = new System.Drawing.Point(13, 15);
            this.lblOthersPermissionsHidden.Name = "lblOthersPermissionsHidden";
            this.lblOthersPermissionsHidden.Size = new System.Drawing.Size(0, 18);
            this.lblOthersPermissionsHidden.TabIndex = 1;
            this.lblOthersPermissionsHidden.Visible = false;
            // 
            // ctrlEditor
            // 
            this.ctrlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlEditor.Location = new System.Drawing.Point(3, 3);
            this.ctrlEditor.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlEditor.Name = "ctrlEditor";
            this.ctrlEditor.Padding = new System.Windows.Forms.Padding(1);
            this.ctrlEditor.SelectionState = UserRightEditorState.unknown;
            this.ctrlEditor.Size = new System.Drawing.Size(451, 235);
            this.ctrlEditor.TabIndex = 0;
            this.ctrlEditor.Table = null;
            this.ctrlEditor.UserId = null;
            this.ctrlEditor.PermissionChanged += new PrilaDex.NotifyEventHandler(this.ctrlEditor_PermisionChanged);
            // 
            // tpBankAccountsPerms
            // 
            this.tpBankAccountsPerms.Controls.Add(this.userBankAccountsPerms);
            this.tpBankAccountsPerms.Location = new System.Drawing.Point(4, 22);
            this.tpBankAccountsPerms.Name = "tpBankAccountsPerms";
            this.tpBankAccountsPerms.Padding = new System.Windows.Forms.Padding(3);
            this.tpBankAccountsPerms.Size = new System.Drawing.Size(457, 241);
            this.tpBankAccountsPerms.TabIndex = 3;
            this.tpBankAccountsPerms.Text = "Uprawnienia do rachunków";
            this.tpBankAccountsPerms.UseVisualStyleBackColor = true;
            // 
            // userBankAccountsPerms
            // 
            this.userBankAccountsPerms.AddDeleteButtonsLocation = Symfonia.Common.UI.Controls.SdcToolStripItemLocation.None;
            this.userBankAccountsPerms.CloseButtonLocation = Symfonia.Common.UI.Controls.SdcToolStripItemLocation.None;
            this.userBankAccountsPerms.Cursor = System.Windows.Forms.Cursors.Default;
            this.userBankAccountsPerms.DetailsButtonLocation = Symfonia.Common.UI.Controls.SdcToolStripItemLocation.None;
            this.userBankAccountsPerms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userBankAccountsPerms.EditMode = Symfonia.Common.UI.Controls.EditModeType.Explicit;
            this.userBankAccountsPerms.ExplicitEditMode = true;
            this.userBankAccountsPerms.Icon = null;
            this.userBankAccountsPerms.ImageIndex = 0;
            this.userBankAccountsPerms.ImageKey = null;
            this.userBankAccountsPerms.IsMainDetailControl = false;
            this.userBankAccountsPerms.IsMasterControl = true;
            this.userBankAccountsPerms.ItemSelectionDelay = 50;
            this.userBankAccountsPerms.Label = "Prawa do rachunków bankowych";
            this.userBankAccountsPerms.LoadOnEnter = false;
            this.userBankAccountsPerms.Location = new System.Drawing.Point(3, 3);
            this.userBankAccountsPerms.MaximumSize = new System.Drawing.Size(2048, 2048);
            this.userBankAccountsPerms.Name = "userBankAccountsPerms";
            this.userBankAccountsPerms.PreferredSize = new System.Drawing.Size(0, 0);
            this.userBankAccountsPerms.ReadOnLoad = false;
            this.userBankAccountsPerms.ReadOnly = false;
            this.userBankAccountsPerms.SaveCancelButtonsLocation = Symfonia.Common.UI.Controls.SdcToolStripItemLocation.Right;
            this.userBankAccountsPerms.SelectButtonsLocation = Symfonia.Common.UI.Controls.SdcToolStripItemLocation.Left;
            this.userBankAccountsPerms.Size = new System.Drawing.Size(451, 235);
            this.userBankAccountsPerms.TabIndex = 0;
            this.userBankAccountsPerms.UseButtonLocation = Symfonia.Common.UI.Controls.SdcToolStripItemLocation.None;
            this.userBankAccountsPerms.UserID = null;
            this.userBankAccountsPerms.Verbose = true;
            this.userBankAccountsPerms.WorkAsSelectionWindow = Symfonia.Common.UI.Controls.WorkAsSelectionWindowMode.None;
            this.userBankAccountsPerms.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.userBankAccountsPerms_PropertyChanged);
            // 
            // UserPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tcMain);
            this.Name = "UserPanel";
            this.Size = new System.Drawing.Size(465, 267);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.UserPanel_PreviewKeyDown);
            this.tcMain.ResumeLayout(false);
            this.tpDetails.ResumeLayout(false);
            this.tpSignatures.ResumeLayout(false);
            this.tpSignatures.PerformLayout();
            this.tpRights.ResumeLayout(false);
            this.tpRights.PerformLayout();
            this.tpBankAccountsPerms.ResumeLayout(false);
            this.userBankAccountsPerms.ResumeLayout(false);
            this.userBankAccountsPerms.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
