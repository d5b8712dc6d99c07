using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Provides a list of documents management plugins involved in the upgrade process.
    /// </summary>
    public class DocumentsSystemPluginListForUpgrade : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public DocumentsSystemPluginListForUpgrade()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }

        /// <summary>
        /// The Load handler is wired up in InitializeComponent but has an empty body, so loading
        /// does nothing.
        /// </summary>
        private void DocumentsSystemPluginListForUpgrade_Load(object sender, System.EventArgs e)
        {

        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps a fixed 690x384 design size and scales by font using 6x13 base units.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DocumentsSystemPluginListForUpgrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DocumentsSystemPluginListForUpgrade";
            this.Size = new System.Drawing.Size(690, 384);
            this.Load += new System.EventHandler(this.DocumentsSystemPluginListForUpgrade_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
