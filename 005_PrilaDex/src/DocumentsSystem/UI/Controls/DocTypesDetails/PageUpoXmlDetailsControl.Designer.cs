namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
    partial class PageUpoXmlDetailsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser1;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.iUpoConfirmableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.iUpoConfirmableBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // iUpoConfirmableBindingSource
            // 
            this.iUpoConfirmableBindingSource.DataSource = typeof(IUpoConfirmable);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(150, 150);
            this.webBrowser1.TabIndex = 0;
            // 
            // PageUpoXmlDetailsControl
            // 
            this.Controls.Add(this.webBrowser1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iUpoConfirmableBindingSource, "Upo", true));
            this.Name = "PageUpoXmlDetailsControl";
            ((System.ComponentModel.ISupportInitialize)(this.iUpoConfirmableBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource iUpoConfirmableBindingSource;
    }
}
