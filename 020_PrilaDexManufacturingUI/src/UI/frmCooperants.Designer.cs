namespace PrilaDex.Manufacturing.UI.UI
{
    partial class frmCooperants
    {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.xtraTabPage = new DevExpress.XtraTab.XtraTabControl();
            this.tabSelectOperation = new DevExpress.XtraTab.XtraTabPage();
            this.gcCooperantOperations = new DevExpress.XtraGrid.GridControl();
            this.gvCooperantOperations = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tabSelectSource = new DevExpress.XtraTab.XtraTabPage();
            this.gcCooperantProducts = new DevExpress.XtraGrid.GridControl();
            this.gvCooperantProducts = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tabContractorInfo = new DevExpress.XtraTab.XtraTabPage();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.txtEditContactorName = new DevExpress.XtraEditors.TextEdit();
            this.txtEditContactorNIP = new DevExpress.XtraEditors.TextEdit();
            this.dateCreateContractor = new DevExpress.XtraEditors.DateEdit();
            this.datePickUpContractor = new DevExpress.XtraEditors.DateEdit();
            this.memoEditContactorNote = new DevExpress.XtraEditors.MemoEdit();
            this.btnEditContactorCode = new DevExpress.XtraEditors.GridLookUpEdit();
            this.gridLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btnEditContactorState = new DevExpress.XtraEditors.LookUpEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlContractorCode = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlContractorName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlContractorNIP = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlDateCreate = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlDatePickup = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItemState = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControlDoc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabPage)).BeginInit();
            this.xtraTabPage.SuspendLayout();
            this.tabSelectOperation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcCooperantOperations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCooperantOperations)).BeginInit();
            this.tabSelectSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcCooperantProducts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCooperantProducts)).BeginInit();
            this.tabContractorInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtEditContactorName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEditContactorNIP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateCreateContractor.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateCreateContractor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datePickUpContractor.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datePickUpContractor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditContactorNote.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditContactorCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEdit1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditContactorState.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlContractorCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlContractorName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlContractorNIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlDateCreate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlDatePickup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            this.SuspendLayout();
            // 
            // UserPanel
            // 
            this.UserPanel.Controls.Add(this.xtraTabPage);
            this.UserPanel.Size = new System.Drawing.Size(800, 401);
            // 
            // RibbonControlDoc
            // 
            this.RibbonControlDoc.ExpandCollapseItem.Id = 0;
            this.RibbonControlDoc.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControlDoc.SearchEditItem.EditWidth = 150;
            this.RibbonControlDoc.SearchEditItem.Id = -5000;
            this.RibbonControlDoc.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControlDoc.Size = new System.Drawing.Size(800, 49);
            // 
            // xtraTabPage
            // 
            this.xtraTabPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabPage.Location = new System.Drawing.Point(2, 2);
            this.xtraTabPage.Name = "xtraTabPage";
            this.xtraTabPage.SelectedTabPage = this.tabSelectOperation;
            this.xtraTabPage.Size = new System.Drawing.Size(796, 397);
            this.xtraTabPage.TabIndex = 0;
            this.xtraTabPage.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabSelectOperation,
            this.tabSelectSource,
            this.tabContractorInfo});
            // 
            // tabSelectOperation
            // 
            this.tabSelectOperation.Controls.Add(this.gcCooperantOperations);
            this.tabSelectOperation.Name = "tabSelectOperation";
            this.tabSelectOperation.Size = new System.Drawing.Size(790, 369);
            this.tabSelectOperation.Text = "Wskaż operację";
            // 
            // gcCooperantOperations
            // 
            this.gcCooperantOperations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcCooperantOperations.Location = new System.Drawing.Point(0, 0);
            this.gcCooperantOperations.MainView = this.gvCooperantOperations;
            this.gcCooperantOperations.MenuManager = this.RibbonControlDoc;
            this.gcCooperantOperations.Name = "gcCooperantOperations";
            this.gcCooperantOperations.Size = new System.Drawing.Size(790, 369);
            this.gcCooperantOperations.TabIndex = 0;
            this.gcCooperantOperations.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvCooperantOperations});
            // 
            // gvCooperantOperations
            // 
            this.gvCooperantOperations.GridControl = this.gcCooperantOperations;
            this.gvCooperantOperations.Name = "gvCooperantOperations";
            this.gvCooperantOperations.OptionsView.ShowGroupPanel = false;
            // 
            // tabSelectSource
            // 
            this.tabSelectSource.Controls.Add(this.gcCooperantProducts);
            this.tabSelectSource.Name = "tabSelectSource";
            this.tabSelectSource.Size = new System.Drawing.Size(695, 321);
            this.tabSelectSource.Text = "Wskaż surowce";
            // 
            // gcCooperantProducts
            // 
            this.gcCooperantProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcCooperantProducts.Location = new System.Drawing.Point(0, 0);
            this.gcCooperantProducts.MainView = this.gvCooperantProducts;
            this.gcCooperantProducts.MenuManager = this.RibbonControlDoc;
            this.gcCooperantProducts.Name = "gcCooperantProducts";
            this.gcCooperantProducts.Size = new System.Drawing.Size(695, 321);
            this.gcCooperantProducts.TabIndex = 0;
            this.gcCooperantProducts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvCooperantProducts});
            // 
            // gvCooperantProducts
            // 
            this.gvCooperantProducts.GridControl = this.gcCooperantProducts;
            this.gvCooperantProducts.Name = "gvCooperantProducts";
            this.gvCooperantProducts.OptionsView.ShowGroupPanel = false;
            // 
            // tabContractorInfo
            // 
            this.tabContractorInfo.Controls.Add(this.layoutControl1);
            this.tabContractorInfo.Name = "tabContractorInfo";
            this.tabContractorInfo.Size = new System.Drawing.Size(790, 369);
            this.tabContractorInfo.Text = "Dane kontrahenta";
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.txtEditContactorName);
            this.layoutControl1.Controls.Add(this.txtEditContactorNIP);
            this.layoutControl1.Controls.Add(this.dateCreateContractor);
            this.layoutControl1.Controls.Add(this.datePickUpContractor);
            this.layoutControl1.Controls.Add(this.memoEditContactorNote);
            this.layoutControl1.Controls.Add(this.btnEditContactorCode);
            this.layoutControl1.Controls.Add(this.btnEditContactorState);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(790, 369);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // txtEditContactorName
            // 
            this.txtEditContactorName.Location = new System.Drawing.Point(169, 41);
            this.txtEditContactorName.MenuManager = this.RibbonControlDoc;
            this.txtEditContactorName.Name = "txtEditContactorName";
            this.txtEditContactorName.Size = new System.Drawing.Size(609, 20);
            this.txtEditContactorName.StyleController = this.layoutControl1;
            this.txtEditContactorName.TabIndex = 5;
            // 
            // txtEditContactorNIP
            // 
            this.txtEditContactorNIP.Location = new System.Drawing.Point(169, 69);
            this.txtEditContactorNIP.MenuManager = this.RibbonControlDoc;
            this.txtEditContactorNIP.Name = "txtEditContactorNIP";
            this.txtEditContactorNIP.Size = new System.Drawing.Size(609, 20);
            this.txtEditContactorNIP.StyleController = this.layoutControl1;
            this.txtEditContactorNIP.TabIndex = 6;
            // 
            // dateCreateContractor
            // 
            this.dateCreateContractor.EditValue = null;
            this.dateCreateContractor.Location = new System.Drawing.Point(169, 97);
            this.dateCreateContractor.MenuManager = this.RibbonControlDoc;
            this.dateCreateContractor.Name = "dateCreateContractor";
            this.dateCreateContractor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateCreateContractor.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateCreateContractor.Size = new System.Drawing.Size(130, 20);
            this.dateCreateContractor.StyleController = this.layoutControl1;
            this.dateCreateContractor.TabIndex = 7;
            // 
            // datePickUpContractor
            // 
            this.datePickUpContractor.EditValue = null;
            this.datePickUpContractor.Location = new System.Drawing.Point(169, 125);
            this.datePickUpContractor.MenuManager = this.RibbonControlDoc;
            this.datePickUpContractor.Name = "datePickUpContractor";
            this.datePickUpContractor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.datePickUpContractor.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.datePickUpContractor.Size = new System.Drawing.Size(130, 20);
            this.datePickUpContractor.StyleController = this.layoutControl1;
            this.datePickUpContractor.TabIndex = 8;
            // 
            // memoEditContactorNote
            // 
            this.memoEditContactorNote.Location = new System.Drawing.Point(169, 154);
            this.memoEditContactorNote.MenuManager = this.RibbonControlDoc;
            this.memoEditContactorNote.Name = "memoEditContactorNote";
            this.memoEditContactorNote.Size = new System.Drawing.Size(609, 140);
            this.memoEditContactorNote.StyleController = this.layoutControl1;
            this.memoEditContactorNote.TabIndex = 9;
            // 
            // btnEditContactorCode
            // 
            this.btnEditContactorCode.Location = new System.Drawing.Point(169, 12);
            this.btnEditContactorCode.MenuManager = this.RibbonControlDoc;
            this.btnEditContactorCode.Name = "btnEditContactorCode";
            this.btnEditContactorCode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.btnEditContactorCode.Properties.NullText = "";
            this.btnEditContactorCode.Properties.PopupView = this.gridLookUpEdit1View;
            this.btnEditContactorCode.Size = new System.Drawing.Size(385, 20);
            this.btnEditContactorCode.StyleController = this.layoutControl1;
            this.btnEditContactorCode.TabIndex = 4;
            // 
            // gridLookUpEdit1View
            // 
            this.gridLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridLookUpEdit1View.Name = "gridLookUpEdit1View";
            this.gridLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // btnEditContactorState
            // 
            this.btnEditContactorState.Location = new System.Drawing.Point(169, 298);
            this.btnEditContactorState.MenuManager = this.RibbonControlDoc;
            this.btnEditContactorState.Name = "btnEditContactorState";
            this.btnEditContactorState.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.btnEditContactorState.Properties.NullText = "";
            this.btnEditContactorState.Properties.PopupSizeable = false;
            this.btnEditContactorState.Size = new System.Drawing.Size(130, 20);
            this.btnEditContactorState.StyleController = this.layoutControl1;
            this.btnEditContactorState.TabIndex = 10;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlContractorCode,
            this.layoutControlContractorName,
            this.layoutControlContractorNIP,
            this.layoutControlDateCreate,
            this.layoutControlDatePickup,
            this.layoutControlDescription,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.emptySpaceItem3,
            this.emptySpaceItem5,
            this.layoutControlItemState,
            this.emptySpaceItem4});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(790, 369);
            this.Root.TextVisible = false;
            // 
            // layoutControlContractorCode
            // 
            this.layoutControlContractorCode.Control = this.btnEditContactorCode;
            this.layoutControlContractorCode.Location = new System.Drawing.Point(0, 0);
            this.layoutControlContractorCode.MinSize = new System.Drawing.Size(50, 25);
            this.layoutControlContractorCode.Name = "layoutControlContractorCode";
            this.layoutControlContractorCode.Size = new System.Drawing.Size(546, 29);
            this.layoutControlContractorCode.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlContractorCode.Text = "Kontrahent kod:";
            this.layoutControlContractorCode.TextSize = new System.Drawing.Size(153, 13);
            // 
            // layoutControlContractorName
            // 
            this.layoutControlContractorName.Control = this.txtEditContactorName;
            this.layoutControlContractorName.Location = new System.Drawing.Point(0, 29);
            this.layoutControlContractorName.MinSize = new System.Drawing.Size(211, 24);
            this.layoutControlContractorName.Name = "layoutControlContractorName";
            this.layoutControlContractorName.Size = new System.Drawing.Size(770, 28);
            this.layoutControlContractorName.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlContractorName.Text = "Nazwa:";
            this.layoutControlContractorName.TextSize = new System.Drawing.Size(153, 13);
            // 
            // layoutControlContractorNIP
            // 
            this.layoutControlContractorNIP.Control = this.txtEditContactorNIP;
            this.layoutControlContractorNIP.Location = new System.Drawing.Point(0, 57);
            this.layoutControlContractorNIP.MinSize = new System.Drawing.Size(211, 24);
            this.layoutControlContractorNIP.Name = "layoutControlContractorNIP";
            this.layoutControlContractorNIP.Size = new System.Drawing.Size(770, 28);
            this.layoutControlContractorNIP.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlContractorNIP.Text = "NIP:";
            this.layoutControlContractorNIP.TextSize = new System.Drawing.Size(153, 13);
            // 
            // layoutControlDateCreate
            // 
            this.layoutControlDateCreate.Control = this.dateCreateContractor;
            this.layoutControlDateCreate.Location = new System.Drawing.Point(0, 85);
            this.layoutControlDateCreate.MinSize = new System.Drawing.Size(211, 24);
            this.layoutControlDateCreate.Name = "layoutControlDateCreate";
            this.layoutControlDateCreate.Size = new System.Drawing.Size(291, 28);
            this.layoutControlDateCreate.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlDateCreate.Text = "Data wystawienia:";
            this.layoutControlDateCreate.TextSize = new System.Drawing.Size(153, 13);
            // 
            // layoutControlDatePickup
            // 
            this.layoutControlDatePickup.Control = this.datePickUpContractor;
            this.layoutControlDatePickup.Location = new System.Drawing.Point(0, 113);
            this.layoutControlDatePickup.MinSize = new System.Drawing.Size(211, 24);
            this.layoutControlDatePickup.Name = "layoutControlDatePickup";
            this.layoutControlDatePickup.Size = new System.Drawing.Size(291, 29);
            this.layoutControlDatePickup.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlDatePickup.Text = "Data odbioru:";
            this.layoutControlDatePickup.TextSize = new System.Drawing.Size(153, 13);
            // 
            // layoutControlDescription
            // 
            this.layoutControlDescription.Control = this.memoEditContactorNote;
            this.layoutControlDescription.Location = new System.Drawing.Point(0, 142);
            this.layoutControlDescription.MinSize = new System.Drawing.Size(171, 20);
            this.layoutControlDescription.Name = "layoutControlDescription";
            this.layoutControlDescription.Size = new System.Drawing.Size(770, 144);
            this.layoutControlDescription.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlDescription.Text = "Opis:";
            this.layoutControlDescription.TextSize = new System.Drawing.Size(153, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(546, 0);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(104, 24);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(224, 29);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(291, 85);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(104, 24);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(479, 28);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(291, 113);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(104, 24);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(479, 29);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 315);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(770, 34);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItemState
            // 
            this.layoutControlItemState.AllowHtmlStringInCaption = true;
            this.layoutControlItemState.Control = this.btnEditContactorState;
            this.layoutControlItemState.Location = new System.Drawing.Point(0, 286);
            this.layoutControlItemState.MinSize = new System.Drawing.Size(50, 25);
            this.layoutControlItemState.Name = "layoutControlItemState";
            this.layoutControlItemState.Size = new System.Drawing.Size(291, 29);
            this.layoutControlItemState.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemState.Text = "Czy oznaczyć zlecenie statusem";
            this.layoutControlItemState.TextSize = new System.Drawing.Size(153, 13);
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(291, 286);
            this.emptySpaceItem4.MinSize = new System.Drawing.Size(104, 24);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(479, 29);
            this.emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // frmCooperants
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.IconOptions.ShowIcon = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmCooperants";
            this.Text = "Kooperant";
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControlDoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabPage)).EndInit();
            this.xtraTabPage.ResumeLayout(false);
            this.tabSelectOperation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcCooperantOperations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCooperantOperations)).EndInit();
            this.tabSelectSource.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcCooperantProducts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCooperantProducts)).EndInit();
            this.tabContractorInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtEditContactorName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEditContactorNIP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateCreateContractor.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateCreateContractor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datePickUpContractor.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datePickUpContractor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditContactorNote.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditContactorCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEdit1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditContactorState.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlContractorCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlContractorName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlContractorNIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlDateCreate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlDatePickup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public DevExpress.XtraTab.XtraTabControl xtraTabPage;
        public DevExpress.XtraTab.XtraTabPage tabSelectOperation;
        public DevExpress.XtraTab.XtraTabPage tabSelectSource;
        public DevExpress.XtraTab.XtraTabPage tabContractorInfo;

        public DevExpress.XtraGrid.GridControl gcCooperantOperations;
        public DevExpress.XtraGrid.Views.Grid.GridView gvCooperantOperations;

        public DevExpress.XtraGrid.GridControl gcCooperantProducts;
        public DevExpress.XtraGrid.Views.Grid.GridView gvCooperantProducts;

        public DevExpress.XtraLayout.LayoutControl layoutControl1;
        public DevExpress.XtraEditors.TextEdit txtEditContactorName;
        public DevExpress.XtraEditors.TextEdit txtEditContactorNIP;
        public DevExpress.XtraEditors.DateEdit dateCreateContractor;
        public DevExpress.XtraEditors.DateEdit datePickUpContractor;
        public DevExpress.XtraEditors.MemoEdit memoEditContactorNote;
        public DevExpress.XtraLayout.LayoutControlGroup Root;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlContractorCode;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlContractorName;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlContractorNIP;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlDateCreate;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlDatePickup;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlDescription;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        public DevExpress.XtraEditors.GridLookUpEdit btnEditContactorCode;

        public DevExpress.XtraGrid.Views.Grid.GridView gridLookUpEdit1View;
        public DevExpress.XtraEditors.LookUpEdit btnEditContactorState;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemState;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
    }
}
