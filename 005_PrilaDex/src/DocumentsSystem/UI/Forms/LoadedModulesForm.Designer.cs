namespace PrilaDex.DocumentsSystem.UI.Forms
{
    partial class LoadedModulesForm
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
            this.lvModules = new System.Windows.Forms.ListView();
            this.ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderProducent = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderWersja = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lvModules
            // 
            this.lvModules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderName,
            this.ColumnHeaderProducent,
            this.ColumnHeaderWersja});
            this.lvModules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvModules.GridLines = true;
            this.lvModules.Location = new System.Drawing.Point(12, 12);
            this.lvModules.Name = "lvModules";
            this.lvModules.Size = new System.Drawing.Size(535, 478);
            this.lvModules.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvModules.TabIndex = 0;
            this.lvModules.UseCompatibleStateImageBehavior = false;
            this.lvModules.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeaderName
            // 
            this.ColumnHeaderName.Text = "Name";
            this.ColumnHeaderName.Width = 157;
            // 
            // ColumnHeaderProducent
            // 
            this.ColumnHeaderProducent.Text = "Producent";
            this.ColumnHeaderProducent.Width = 141;
            // 
            // ColumnHeaderWersja
            // 
            this.ColumnHeaderWersja.Text = "Wersja";
            this.ColumnHeaderWersja.Width = 96;
            // 
            // LoadedModulesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 502);
            this.Controls.Add(this.lvModules);
            this.Name = "LoadedModulesForm";
            this.Padding = new System.Windows.Forms.Padding(12);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Załadowane moduły";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvModules;
        private System.Windows.Forms.ColumnHeader ColumnHeaderName;
        private System.Windows.Forms.ColumnHeader ColumnHeaderProducent;
        private System.Windows.Forms.ColumnHeader ColumnHeaderWersja;
    }
}
