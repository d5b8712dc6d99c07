namespace PrilaDex.Manufacturing.UI.UIDictionaries
{
    partial class UICooperant
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).BeginInit();
            this.UserPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DictGrid
            // 
            this.DictGrid.Size = new System.Drawing.Size(788, 458);
            // 
            // DictView
            // 
            this.DictView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.DictView.OptionsCustomization.AllowQuickHideColumns = false;
            this.DictView.OptionsDetail.EnableMasterViewMode = false;
            this.DictView.OptionsFilter.AllowFilterEditor = false;
            this.DictView.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
            this.DictView.OptionsMenu.EnableColumnMenu = false;
            this.DictView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.DictView.OptionsView.ColumnAutoWidth = false;
            this.DictView.OptionsView.EnableAppearanceEvenRow = true;
            this.DictView.OptionsView.HeaderFilterButtonShowMode = DevExpress.XtraEditors.Controls.FilterButtonShowMode.Button;
            this.DictView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // 
            // UserPanel
            // 
            this.UserPanel.Size = new System.Drawing.Size(788, 458);
            // 
            // UICooperant
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(788, 458);
            this.Name = "UICooperant";
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
            this.UserPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
