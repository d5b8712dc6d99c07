namespace PrilaDex.DocumentsSystem.UI.Forms
{
    partial class DocumentsSystemPluginListForUpdateForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblLogoSecurity = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnExecute = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tlpPlugins = new System.Windows.Forms.TableLayoutPanel();
            this.pnlNot = new System.Windows.Forms.Panel();
            this.elvNot = new System.Windows.Forms.ListView();
            this.chNameNot = new System.Windows.Forms.ColumnHeader();
            this.chInstalledNot = new System.Windows.Forms.ColumnHeader();
            this.chLoadedNot = new System.Windows.Forms.ColumnHeader();
            this.lblNot = new System.Windows.Forms.Label();
            this.pnlActual = new System.Windows.Forms.Panel();
            this.elvActual = new System.Windows.Forms.ListView();
            this.chNameActual = new System.Windows.Forms.ColumnHeader();
            this.chInstalledActual = new System.Windows.Forms.ColumnHeader();
            this.chLoadedActual = new System.Windows.Forms.ColumnHeader();
            this.lblActual = new System.Windows.Forms.Label();
            this.pnlToInstall = new System.Windows.Forms.Panel();
            this.elvToInstall = new System.Windows.Forms.ListView();
            this.chUpdate = new System.Windows.Forms.ColumnHeader();
            this.chNameToInstall = new System.Windows.Forms.ColumnHeader();
            this.chInstalledToInstall = new System.Windows.Forms.ColumnHeader();
            this.chCurrentToInstall = new System.Windows.Forms.ColumnHeader();
            this.lblToInstall = new System.Windows.Forms.Label();
            this.tlpMain.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.tlpPlugins.SuspendLayout();
            this.pnlNot.SuspendLayout();
            this.pnlActual.SuspendLayout();
            this.pnlToInstall.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.pnlTitle, 0, 0);
            this.tlpMain.Controls.Add(this.pnlButtons, 0, 2);
            this.tlpMain.Controls.Add(this.tlpPlugins, 0, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Size = new System.Drawing.Size(595, 407);
            this.tlpMain.TabIndex = 1;
            // 
            // pnlTitle
            // 
            this.tlpMain.SetColumnSpan(this.pnlTitle, 2);
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.lblLogoSecurity);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.pnlTitle.Size = new System.Drawing.Size(595, 45);
            this.pnlTitle.TabIndex = 4;
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(339, 44);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLogoSecurity
            // 
            this.lblLogoSecurity.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblLogoSecurity.Location = new System.Drawing.Point(339, 0);
            this.lblLogoSecurity.MaximumSize = new System.Drawing.Size(256, 0);
            this.lblLogoSecurity.Name = "lblLogoSecurity";
            this.lblLogoSecurity.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblLogoSecurity.Size = new System.Drawing.Size(256, 44);
            this.lblLogoSecurity.TabIndex = 2;
            this.lblLogoSecurity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlButtons.Controls.Add(this.btnExecute);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlButtons.Location = new System.Drawing.Point(0, 357);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(0);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(595, 50);
            this.pnlButtons.TabIndex = 3;
            // 
            // btnExecute
            // 
            this.btnExecute.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnExecute.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnExecute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnExecute.Location = new System.Drawing.Point(408, 12);
            this.btnExecute.Margin = new System.Windows.Forms.Padding(7);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(80, 26);
            this.btnExecute.TabIndex = 3;
            this.btnExecute.Text = "Wykonaj";
            this.btnExecute.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnCancel.Location = new System.Drawing.Point(502, 12);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Anuluj";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tlpPlugins
            // 
            this.tlpPlugins.ColumnCount = 1;
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPlugins.Controls.Add(this.pnlNot, 0, 5);
            this.tlpPlugins.Controls.Add(this.lblNot, 0, 4);
            this.tlpPlugins.Controls.Add(this.pnlActual, 0, 3);
            this.tlpPlugins.Controls.Add(this.lblActual, 0, 2);
            this.tlpPlugins.Controls.Add(this.pnlToInstall, 0, 1);
            this.tlpPlugins.Controls.Add(this.lblToInstall, 0, 0);
            this.tlpPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPlugins.Location = new System.Drawing.Point(3, 48);
            this.tlpPlugins.Name = "tlpPlugins";
            this.tlpPlugins.RowCount = 6;
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpPlugins.Size = new System.Drawing.Size(589, 306);
            this.tlpPlugins.TabIndex = 5;
            // 
            // pnlNot
            // 
            this.pnlNot.Controls.Add(this.elvNot);
            this.pnlNot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlNot.Location = new System.Drawing.Point(0, 234);
            this.pnlNot.Margin = new System.Windows.Forms.Padding(0);
            this.pnlNot.Name = "pnlNot";
            this.pnlNot.Padding = new System.Windows.Forms.Padding(10);
            this.pnlNot.Size = new System.Drawing.Size(589, 72);
            this.pnlNot.TabIndex = 12;
            // 
            // elvNot
            // 
            this.elvNot.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chNameNot,
            this.chInstalledNot,
            this.chLoadedNot});
            this.elvNot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elvNot.FullRowSelect = true;
            this.elvNot.GridLines = true;
            this.elvNot.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.elvNot.Location = new System.Drawing.Point(10, 10);
            this.elvNot.MultiSelect = false;
            this.elvNot.Name = "elvNot";
            this.elvNot.ShowGroups = false;
            this.elvNot.Size = new System.Drawing.Size(569, 52);
            this.elvNot.TabIndex = 1;
            this.elvNot.UseCompatibleStateImageBehavior = false;
            this.elvNot.View = System.Windows.Forms.View.Details;
            // 
            // chNameNot
            // 
            this.chNameNot.Text = "Nazwa plugina";
            this.chNameNot.Width = 180;
            // 
            // chInstalledNot
            // 
            this.chInstalledNot.Text = "Wersja zainstalowana";
            this.chInstalledNot.Width = 115;
            // 
            // chLoadedNot
            // 
            this.chLoadedNot.Text = "Wersja załadowana";
            this.chLoadedNot.Width = 115;
            // 
            // lblNot
            // 
            this.lblNot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNot.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblNot.Location = new System.Drawing.Point(3, 204);
            this.lblNot.Name = "lblNot";
            this.lblNot.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblNot.Size = new System.Drawing.Size(583, 30);
            this.lblNot.TabIndex = 11;
            this.lblNot.Text = "Pluginy, które nie mogą zostać zaktualizowane:";
            this.lblNot.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlActual
            // 
            this.pnlActual.Controls.Add(this.elvActual);
            this.pnlActual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlActual.Location = new System.Drawing.Point(0, 132);
            this.pnlActual.Margin = new System.Windows.Forms.Padding(0);
            this.pnlActual.Name = "pnlActual";
            this.pnlActual.Padding = new System.Windows.Forms.Padding(10);
            this.pnlActual.Size = new System.Drawing.Size(589, 72);
            this.pnlActual.TabIndex = 9;
            // 
            // elvActual
            // 
            this.elvActual.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chNameActual,
            this.chInstalledActual,
            this.chLoadedActual});
            this.elvActual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elvActual.FullRowSelect = true;
            this.elvActual.GridLines = true;
            this.elvActual.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.elvActual.Location = new System.Drawing.Point(10, 10);
            this.elvActual.MultiSelect = false;
            this.elvActual.Name = "elvActual";
            this.elvActual.ShowGroups = false;
            this.elvActual.Size = new System.Drawing.Size(569, 52);
            this.elvActual.TabIndex = 1;
            this.elvActual.UseCompatibleStateImageBehavior = false;
            this.elvActual.View = System.Windows.Forms.View.Details;
            // 
            // chNameActual
            // 
            this.chNameActual.Text = "Nazwa plugina";
            this.chNameActual.Width = 180;
            // 
            // chInstalledActual
            // 
            this.chInstalledActual.Text = "Wersja zainstalowana";
            this.chInstalledActual.Width = 115;
            // 
            // chLoadedActual
            // 
            this.chLoadedActual.Text = "Wersja załadowana";
            this.chLoadedActual.Width = 115;
            // 
            // lblActual
            // 
            this.lblActual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblActual.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblActual.Location = new System.Drawing.Point(3, 102);
            this.lblActual.Name = "lblActual";
            this.lblActual.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblActual.Size = new System.Drawing.Size(583, 30);
            this.lblActual.TabIndex = 10;
            this.lblActual.Text = "Pluginy aktualne:";
            this.lblActual.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlToInstall
            // 
            this.pnlToInstall.Controls.Add(this.elvToInstall);
            this.pnlToInstall.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlToInstall.Location = new System.Drawing.Point(0, 30);
            this.pnlToInstall.Margin = new System.Windows.Forms.Padding(0);
            this.pnlToInstall.Name = "pnlToInstall";
            this.pnlToInstall.Padding = new System.Windows.Forms.Padding(10);
            this.pnlToInstall.Size = new System.Drawing.Size(589, 72);
            this.pnlToInstall.TabIndex = 7;
            // 
            // elvToInstall
            // 
            this.elvToInstall.CheckBoxes = true;
            this.elvToInstall.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chUpdate,
            this.chNameToInstall,
            this.chInstalledToInstall,
            this.chCurrentToInstall});
            this.elvToInstall.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elvToInstall.FullRowSelect = true;
            this.elvToInstall.GridLines = true;
            this.elvToInstall.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.elvToInstall.Location = new System.Drawing.Point(10, 10);
            this.elvToInstall.MultiSelect = false;
            this.elvToInstall.Name = "elvToInstall";
            this.elvToInstall.ShowGroups = false;
            this.elvToInstall.Size = new System.Drawing.Size(569, 52);
            this.elvToInstall.TabIndex = 0;
            this.elvToInstall.UseCompatibleStateImageBehavior = false;
            this.elvToInstall.View = System.Windows.Forms.View.Details;
            this.elvToInstall.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.elvPlugins_ItemChecked);
            // 
            // chUpdate
            // 
            this.chUpdate.Text = "";
            this.chUpdate.Width = 20;
            // 
            // chNameToInstall
            // 
            this.chNameToInstall.Text = "Nazwa plugina";
            this.chNameToInstall.Width = 180;
            // 
            // chInstalledToInstall
            // 
            this.chInstalledToInstall.Text = "Wersja zainstalowana";
            this.chInstalledToInstall.Width = 115;
            // 
            // chCurrentToInstall
            // 
            this.chCurrentToInstall.Text = "Wersja załadowana";
            this.chCurrentToInstall.Width = 115;
            // 
            // lblToInstall
            // 
            this.lblToInstall.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblToInstall.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblToInstall.Location = new System.Drawing.Point(3, 0);
            this.lblToInstall.Name = "lblToInstall";
            this.lblToInstall.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblToInstall.Size = new System.Drawing.Size(583, 30);
            this.lblToInstall.TabIndex = 8;
            this.lblToInstall.Text = "Wybierz pluginy, które mają zostać zaktualizowane do bieżącej wersji:";
            this.lblToInstall.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocumentsSystemPluginListForUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(595, 407);
            this.ControlBox = false;
            this.Controls.Add(this.tlpMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.Name = "DocumentsSystemPluginListForUpdateForm";
            this.ShowIcon = false;
            this.Text = "Pluginy Systemu Dokumentów";
            this.Load += new System.EventHandler(this.DocumentsSystemPluginListForUpdateForm_Load);
            this.tlpMain.ResumeLayout(false);
            this.pnlTitle.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.tlpPlugins.ResumeLayout(false);
            this.pnlNot.ResumeLayout(false);
            this.pnlActual.ResumeLayout(false);
            this.pnlToInstall.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblLogoSecurity;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TableLayoutPanel tlpPlugins;
        private System.Windows.Forms.Panel pnlToInstall;
        private System.Windows.Forms.ListView elvToInstall;
        private System.Windows.Forms.ColumnHeader chUpdate;
        private System.Windows.Forms.ColumnHeader chNameToInstall;
        private System.Windows.Forms.ColumnHeader chInstalledToInstall;
        private System.Windows.Forms.ColumnHeader chCurrentToInstall;
        private System.Windows.Forms.Label lblToInstall;
        private System.Windows.Forms.Label lblActual;
        private System.Windows.Forms.Panel pnlActual;
        private System.Windows.Forms.Panel pnlNot;
        private System.Windows.Forms.Label lblNot;
        private System.Windows.Forms.ListView elvNot;
        private System.Windows.Forms.ColumnHeader chNameNot;
        private System.Windows.Forms.ColumnHeader chInstalledNot;
        private System.Windows.Forms.ColumnHeader chLoadedNot;
        private System.Windows.Forms.ListView elvActual;
        private System.Windows.Forms.ColumnHeader chNameActual;
        private System.Windows.Forms.ColumnHeader chInstalledActual;
        private System.Windows.Forms.ColumnHeader chLoadedActual;
    }
}
