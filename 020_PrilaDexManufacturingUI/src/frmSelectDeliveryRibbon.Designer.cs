namespace PrilaDex.Manufacturing.UI
{
	partial class frmSelectDeliveryRibbon
	{
    public DevExpress.XtraGrid.GridControl grdDeliveries;
    public DevExpress.XtraGrid.Views.Grid.GridView gvDeliveries;
    public DevExpress.XtraLayout.LayoutControl layoutControlMain;
    public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
    public DevExpress.XtraEditors.TextEdit txtItemCode;
    public DevExpress.XtraEditors.TextEdit txtSiteCode;
    public DevExpress.XtraEditors.TextEdit txtItemName;
    public DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
    public DevExpress.XtraLayout.LayoutControlItem layoutControlItemSideCode;
    public DevExpress.XtraLayout.LayoutControlItem layoutControlItemName;
    public DevExpress.XtraLayout.LayoutControlItem layoutControlItemCode;
    public DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEditQTY;
    public DevExpress.XtraEditors.TextEdit txtQTYIssued;
    public DevExpress.XtraEditors.TextEdit txtQTYPlanned;
    public DevExpress.XtraLayout.LayoutControlItem layoutControlItemQTYPlaned;
    public DevExpress.XtraLayout.LayoutControlItem layoutControlItemQTYIssue;
    public DevExpress.XtraEditors.TextEdit txtQTYRemaining;
    public DevExpress.XtraLayout.LayoutControlItem layoutControlItemQTYAvailable;
    public DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
    public DevExpress.XtraEditors.TextEdit txtSiteName;
    public DevExpress.XtraLayout.LayoutControlItem layoutControlItemSideName;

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
    #region Kod generowany przez Projektanta formularzy systemu Windows

    /// <summary>
    /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
    /// jej zawartości w edytorze kodu.
    /// </summary>
    private void InitializeComponent()
    {
            this.grdDeliveries = new DevExpress.XtraGrid.GridControl();
            this.gvDeliveries = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.repositoryItemCalcEditQTY = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.layoutControlMain = new DevExpress.XtraLayout.LayoutControl();
            this.txtQTYRemaining = new DevExpress.XtraEditors.TextEdit();
            this.txtQTYIssued = new DevExpress.XtraEditors.TextEdit();
            this.txtQTYPlanned = new DevExpress.XtraEditors.TextEdit();
            this.txtItemCode = new DevExpress.XtraEditors.TextEdit();
            this.txtSiteCode = new DevExpress.XtraEditors.TextEdit();
            this.txtItemName = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemSideCode = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemQTYPlaned = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemQTYIssue = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemQTYAvailable = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemCode = new DevExpress.XtraLayout.LayoutControlItem();
            this.txtSiteName = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlItemSideName = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControlDoc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdDeliveries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDeliveries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEditQTY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).BeginInit();
            this.layoutControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtQTYRemaining.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQTYIssued.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQTYPlanned.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSiteCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSideCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYPlaned)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYIssue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYAvailable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSiteName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSideName)).BeginInit();
            this.SuspendLayout();
            // 
            // UserPanel
            // 
            this.UserPanel.Size = new System.Drawing.Size(730, 438);
            // 
            // RibbonControlDoc
            // 
            this.RibbonControlDoc.ExpandCollapseItem.Id = 0;
            this.RibbonControlDoc.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControlDoc.SearchEditItem.EditWidth = 150;
            this.RibbonControlDoc.SearchEditItem.Id = -5000;
            this.RibbonControlDoc.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this.RibbonControlDoc.Size = new System.Drawing.Size(730, 58);
            // 
            // grdDeliveries
            // 
            this.grdDeliveries.Location = new System.Drawing.Point(12, 96);
            this.grdDeliveries.MainView = this.gvDeliveries;
            this.grdDeliveries.Name = "grdDeliveries";
            this.grdDeliveries.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCalcEditQTY,
            this.repositoryItemDateEdit1});
            this.grdDeliveries.Size = new System.Drawing.Size(706, 330);
            this.grdDeliveries.TabIndex = 1;
            this.grdDeliveries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvDeliveries});
            // 
            // gvDeliveries
            // 
            this.gvDeliveries.GridControl = this.grdDeliveries;
            this.gvDeliveries.Name = "gvDeliveries";
            this.gvDeliveries.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvDeliveries.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvDeliveries.OptionsBehavior.SummariesIgnoreNullValues = true;
            this.gvDeliveries.OptionsCustomization.AllowFilter = false;
            this.gvDeliveries.OptionsCustomization.AllowGroup = false;
            this.gvDeliveries.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvDeliveries.OptionsSelection.MultiSelect = true;
            this.gvDeliveries.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gvDeliveries.OptionsView.ColumnAutoWidth = false;
            this.gvDeliveries.OptionsView.ShowAutoFilterRow = true;
            this.gvDeliveries.OptionsView.ShowFooter = true;
            this.gvDeliveries.OptionsView.ShowGroupPanel = false;
            // 
            // repositoryItemCalcEditQTY
            // 
            this.repositoryItemCalcEditQTY.AutoHeight = false;
            this.repositoryItemCalcEditQTY.DisplayFormat.FormatString = "n4";
            this.repositoryItemCalcEditQTY.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEditQTY.EditFormat.FormatString = "n4";
            this.repositoryItemCalcEditQTY.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEditQTY.Mask.EditMask = "n4";
            this.repositoryItemCalcEditQTY.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemCalcEditQTY.Name = "repositoryItemCalcEditQTY";
            this.repositoryItemCalcEditQTY.Precision = 4;
            // 
            // repositoryItemDateEdit1
            // 
            this.repositoryItemDateEdit1.AutoHeight = false;
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.DisplayFormat.FormatString = "yyyy-MM-dd";
            this.repositoryItemDateEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            this.repositoryItemDateEdit1.ReadOnly = true;
            // 
            // layoutControlMain
            // 
            this.layoutControlMain.Controls.Add(this.txtQTYRemaining);
            this.layoutControlMain.Controls.Add(this.txtQTYIssued);
            this.layoutControlMain.Controls.Add(this.txtQTYPlanned);
            this.layoutControlMain.Controls.Add(this.txtItemCode);
            this.layoutControlMain.Controls.Add(this.txtSiteCode);
            this.layoutControlMain.Controls.Add(this.txtItemName);
            this.layoutControlMain.Controls.Add(this.grdDeliveries);
            this.layoutControlMain.Controls.Add(this.txtSiteName);
            this.layoutControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlMain.Location = new System.Drawing.Point(0, 58);
            this.layoutControlMain.Name = "layoutControlMain";
            this.layoutControlMain.Root = this.layoutControlGroup2;
            this.layoutControlMain.Size = new System.Drawing.Size(730, 438);
            this.layoutControlMain.TabIndex = 7;
            this.layoutControlMain.Text = "layoutControl2";
            // 
            // txtQTYRemaining
            // 
            this.txtQTYRemaining.Location = new System.Drawing.Point(589, 68);
            this.txtQTYRemaining.Name = "txtQTYRemaining";
            this.txtQTYRemaining.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.txtQTYRemaining.Properties.Appearance.Options.UseFont = true;
            this.txtQTYRemaining.Properties.ReadOnly = true;
            this.txtQTYRemaining.Size = new System.Drawing.Size(129, 24);
            this.txtQTYRemaining.StyleController = this.layoutControlMain;
            this.txtQTYRemaining.TabIndex = 9;
            // 
            // txtQTYIssued
            // 
            this.txtQTYIssued.Location = new System.Drawing.Point(352, 68);
            this.txtQTYIssued.Name = "txtQTYIssued";
            this.txtQTYIssued.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.txtQTYIssued.Properties.Appearance.Options.UseFont = true;
            this.txtQTYIssued.Properties.Appearance.Options.UseTextOptions = true;
            this.txtQTYIssued.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtQTYIssued.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtQTYIssued.Properties.ReadOnly = true;
            this.txtQTYIssued.Size = new System.Drawing.Size(144, 24);
            this.txtQTYIssued.StyleController = this.layoutControlMain;
            this.txtQTYIssued.TabIndex = 8;
            // 
            // txtQTYPlanned
            // 
            this.txtQTYPlanned.Location = new System.Drawing.Point(101, 68);
            this.txtQTYPlanned.Name = "txtQTYPlanned";
            this.txtQTYPlanned.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.txtQTYPlanned.Properties.Appearance.Options.UseFont = true;
            this.txtQTYPlanned.Properties.Appearance.Options.UseTextOptions = true;
            this.txtQTYPlanned.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtQTYPlanned.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtQTYPlanned.Properties.ReadOnly = true;
            this.txtQTYPlanned.Size = new System.Drawing.Size(158, 24);
            this.txtQTYPlanned.StyleController = this.layoutControlMain;
            this.txtQTYPlanned.TabIndex = 7;
            // 
            // txtItemCode
            // 
            this.txtItemCode.Location = new System.Drawing.Point(101, 12);
            this.txtItemCode.Name = "txtItemCode";
            this.txtItemCode.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtItemCode.Properties.Appearance.Options.UseFont = true;
            this.txtItemCode.Properties.ReadOnly = true;
            this.txtItemCode.Size = new System.Drawing.Size(299, 24);
            this.txtItemCode.StyleController = this.layoutControlMain;
            this.txtItemCode.TabIndex = 6;
            // 
            // txtSiteCode
            // 
            this.txtSiteCode.Location = new System.Drawing.Point(493, 12);
            this.txtSiteCode.Name = "txtSiteCode";
            this.txtSiteCode.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.txtSiteCode.Properties.Appearance.Options.UseFont = true;
            this.txtSiteCode.Properties.ReadOnly = true;
            this.txtSiteCode.Size = new System.Drawing.Size(66, 24);
            this.txtSiteCode.StyleController = this.layoutControlMain;
            this.txtSiteCode.TabIndex = 5;
            // 
            // txtItemName
            // 
            this.txtItemName.Location = new System.Drawing.Point(101, 40);
            this.txtItemName.Name = "txtItemName";
            this.txtItemName.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.txtItemName.Properties.Appearance.Options.UseFont = true;
            this.txtItemName.Properties.ReadOnly = true;
            this.txtItemName.Size = new System.Drawing.Size(617, 24);
            this.txtItemName.StyleController = this.layoutControlMain;
            this.txtItemName.TabIndex = 4;
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.CustomizationFormText = "layoutControlGroup2";
            this.layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItemSideCode,
            this.layoutControlItemName,
            this.layoutControlItemQTYPlaned,
            this.layoutControlItemQTYIssue,
            this.layoutControlItemQTYAvailable,
            this.layoutControlItemCode,
            this.layoutControlItemSideName});
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Size = new System.Drawing.Size(730, 438);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.grdDeliveries;
            this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 84);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(710, 334);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItemSideCode
            // 
            this.layoutControlItemSideCode.Control = this.txtSiteCode;
            this.layoutControlItemSideCode.CustomizationFormText = "Magazyn";
            this.layoutControlItemSideCode.Location = new System.Drawing.Point(392, 0);
            this.layoutControlItemSideCode.Name = "layoutControlItemSideCode";
            this.layoutControlItemSideCode.Size = new System.Drawing.Size(159, 28);
            this.layoutControlItemSideCode.Text = "Magazyn";
            this.layoutControlItemSideCode.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemName
            // 
            this.layoutControlItemName.Control = this.txtItemName;
            this.layoutControlItemName.CustomizationFormText = "Nazwa";
            this.layoutControlItemName.Location = new System.Drawing.Point(0, 28);
            this.layoutControlItemName.Name = "layoutControlItemName";
            this.layoutControlItemName.Size = new System.Drawing.Size(710, 28);
            this.layoutControlItemName.Text = "Nazwa";
            this.layoutControlItemName.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemQTYPlaned
            // 
            this.layoutControlItemQTYPlaned.Control = this.txtQTYPlanned;
            this.layoutControlItemQTYPlaned.CustomizationFormText = "Ilość planowana";
            this.layoutControlItemQTYPlaned.Location = new System.Drawing.Point(0, 56);
            this.layoutControlItemQTYPlaned.Name = "layoutControlItemQTYPlaned";
            this.layoutControlItemQTYPlaned.Size = new System.Drawing.Size(251, 28);
            this.layoutControlItemQTYPlaned.Text = "Ilość planowana";
            this.layoutControlItemQTYPlaned.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemQTYIssue
            // 
            this.layoutControlItemQTYIssue.Control = this.txtQTYIssued;
            this.layoutControlItemQTYIssue.CustomizationFormText = "Ilość wydana";
            this.layoutControlItemQTYIssue.Location = new System.Drawing.Point(251, 56);
            this.layoutControlItemQTYIssue.Name = "layoutControlItemQTYIssue";
            this.layoutControlItemQTYIssue.Size = new System.Drawing.Size(237, 28);
            this.layoutControlItemQTYIssue.Text = "Ilość wydana";
            this.layoutControlItemQTYIssue.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemQTYAvailable
            // 
            this.layoutControlItemQTYAvailable.Control = this.txtQTYRemaining;
            this.layoutControlItemQTYAvailable.CustomizationFormText = "Pozostało";
            this.layoutControlItemQTYAvailable.Location = new System.Drawing.Point(488, 56);
            this.layoutControlItemQTYAvailable.Name = "layoutControlItemQTYAvailable";
            this.layoutControlItemQTYAvailable.Size = new System.Drawing.Size(222, 28);
            this.layoutControlItemQTYAvailable.Text = "Pozostało";
            this.layoutControlItemQTYAvailable.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemCode
            // 
            this.layoutControlItemCode.Control = this.txtItemCode;
            this.layoutControlItemCode.CustomizationFormText = "Towar";
            this.layoutControlItemCode.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemCode.Name = "layoutControlItemCode";
            this.layoutControlItemCode.Size = new System.Drawing.Size(392, 28);
            this.layoutControlItemCode.Text = "Towar";
            this.layoutControlItemCode.TextSize = new System.Drawing.Size(77, 13);
            // 
            // txtSiteName
            // 
            this.txtSiteName.Location = new System.Drawing.Point(563, 12);
            this.txtSiteName.MenuManager = this.RibbonControlDoc;
            this.txtSiteName.Name = "txtSiteName";
            this.txtSiteName.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtSiteName.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtSiteName.Properties.Appearance.Options.UseBackColor = true;
            this.txtSiteName.Properties.Appearance.Options.UseFont = true;
            this.txtSiteName.Size = new System.Drawing.Size(155, 24);
            this.txtSiteName.StyleController = this.layoutControlMain;
            this.txtSiteName.TabIndex = 10;
            // 
            // layoutControlItemSideName
            // 
            this.layoutControlItemSideName.Control = this.txtSiteName;
            this.layoutControlItemSideName.Location = new System.Drawing.Point(551, 0);
            this.layoutControlItemSideName.Name = "layoutControlItemSideName";
            this.layoutControlItemSideName.Size = new System.Drawing.Size(159, 28);
            this.layoutControlItemSideName.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemSideName.TextVisible = false;
            // 
            // frmSelectDeliveryRibbon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(730, 496);
            this.Controls.Add(this.layoutControlMain);
            this.IconOptions.ShowIcon = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmSelectDeliveryRibbon";
            this.Text = "Wybór dostaw";
            this.Controls.SetChildIndex(this.RibbonControlDoc, 0);
            this.Controls.SetChildIndex(this.UserPanel, 0);
            this.Controls.SetChildIndex(this.layoutControlMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControlDoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdDeliveries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDeliveries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEditQTY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).EndInit();
            this.layoutControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtQTYRemaining.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQTYIssued.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQTYPlanned.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSiteCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSideCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYPlaned)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYIssue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYAvailable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSiteName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSideName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
    }
    #endregion
  }
}
