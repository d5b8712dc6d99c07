/*
 * Configures the form's standalone toolbars and click handlers, then ends deferred initialization
 * and resumes layout.
 */
namespace PrilaDex.Manufacturing.UI {
    partial class frmReceipt {
        /// <summary>
        /// EndInit and ResumeLayout must stay after every property assignment.
        /// </summary>
        private void InitializeComponentPart4() {
            FormResourceManager resources = new FormResourceManager(typeof(frmReceipt));
            this.layoutControlItem49.Size = new System.Drawing.Size(255, 26);
            this.layoutControlItem49.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem49.TextVisible = false;
            this.tbAttachments.Location = new System.Drawing.Point(0, 0);
            this.tbAttachments.Name = "tbAttachments";
            this.tbAttachments.Size = new System.Drawing.Size(1014, 420);
            this.tbAttachments.Text = "Załączniki";
            // 
            // barReceiptOperations
            // 
            this.barReceiptOperations.BarName = "BarReceiptOperations";
            this.barReceiptOperations.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.barReceiptOperations.DockCol = 0;
            this.barReceiptOperations.DockRow = 0;
            this.barReceiptOperations.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barReceiptOperations.FloatLocation = new System.Drawing.Point(479, 741);
            this.barReceiptOperations.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddOperation),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemoveOperation, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAttachments),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonOperationUp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonOperationDown)});
            this.barReceiptOperations.OptionsBar.AllowQuickCustomization = false;
            this.barReceiptOperations.OptionsBar.DisableClose = true;
            this.barReceiptOperations.OptionsBar.DisableCustomization = true;
            this.barReceiptOperations.OptionsBar.UseWholeRow = true;
            this.barReceiptOperations.StandaloneBarDockControl = this.standaloneBarDockControlReceiptOperation;
            this.barReceiptOperations.Text = "BarReceiptOperations";
            // 
            // btnAddOperation
            // 
            this.btnAddOperation.Caption = "Dodaj operację";
            this.btnAddOperation.Id = 1;
            this.btnAddOperation.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAddOperation.ImageOptions.DisabledImage")));
            this.btnAddOperation.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddOperation.ImageOptions.DisabledLargeImage")));
            this.btnAddOperation.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddOperation.ImageOptions.Image")));
            this.btnAddOperation.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddOperation.ImageOptions.LargeImage")));
            this.btnAddOperation.Name = "btnAddOperation";
            this.btnAddOperation.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddOperation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAddOperation_ItemClick);
            // 
            // btnRemoveOperation
            // 
            this.btnRemoveOperation.Caption = "Usuń operację";
            this.btnRemoveOperation.Id = 4;
            this.btnRemoveOperation.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveOperation.ImageOptions.DisabledImage")));
            this.btnRemoveOperation.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveOperation.ImageOptions.DisabledLargeImage")));
            this.btnRemoveOperation.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveOperation.ImageOptions.Image")));
            this.btnRemoveOperation.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveOperation.ImageOptions.LargeImage")));
            this.btnRemoveOperation.Name = "btnRemoveOperation";
            this.btnRemoveOperation.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRemoveOperation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnRemoveOperation_ItemClick);
            // 
            // barButtonItemAttachments
            // 
            this.barButtonItemAttachments.Caption = "Załączniki";
            this.barButtonItemAttachments.Id = 24;
            this.barButtonItemAttachments.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItemAttachments.ImageOptions.Image")));
            this.barButtonItemAttachments.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItemAttachments.ImageOptions.LargeImage")));
            this.barButtonItemAttachments.Name = "barButtonItemAttachments";
            this.barButtonItemAttachments.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemAttachments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemAttachments_ItemClick);
            // 
            // barButtonOperationUp
            // 
            this.barButtonOperationUp.Id = 26;
            this.barButtonOperationUp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonOperationUp.ImageOptions.Image")));
            this.barButtonOperationUp.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonOperationUp.ImageOptions.LargeImage")));
            this.barButtonOperationUp.Name = "barButtonOperationUp";
            this.barButtonOperationUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonOperationUp_ItemClick);
            // 
            // barButtonOperationDown
            // 
            this.barButtonOperationDown.Id = 27;
            this.barButtonOperationDown.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonOperationDown.ImageOptions.Image")));
            this.barButtonOperationDown.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonOperationDown.ImageOptions.LargeImage")));
            this.barButtonOperationDown.Name = "barButtonOperationDown";
            this.barButtonOperationDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonOperationDown_ItemClick);
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "barEditItem1";
            this.barEditItem1.Edit = this.repositoryItemTextEdit1;
            this.barEditItem1.Id = 2;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // BarReceiptRelations
            // 
            this.BarReceiptRelations.BarName = "BerReceiptRelations";
            this.BarReceiptRelations.DockCol = 0;
            this.BarReceiptRelations.DockRow = 0;
            this.BarReceiptRelations.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.BarReceiptRelations.FloatLocation = new System.Drawing.Point(519, 419);
            this.BarReceiptRelations.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddRelation),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemoveRelation, true)});
            this.BarReceiptRelations.OptionsBar.AllowQuickCustomization = false;
            this.BarReceiptRelations.OptionsBar.DisableClose = true;
            this.BarReceiptRelations.OptionsBar.DisableCustomization = true;
            this.BarReceiptRelations.OptionsBar.UseWholeRow = true;
            this.BarReceiptRelations.StandaloneBarDockControl = this.standaloneBarDockControlRelations;
            this.BarReceiptRelations.Text = "BerReceiptRelations";
            // 
            // btnAddRelation
            // 
            this.btnAddRelation.Caption = "Dodaj poprzednik";
            this.btnAddRelation.Id = 5;
            this.btnAddRelation.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAddRelation.ImageOptions.DisabledImage")));
            this.btnAddRelation.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddRelation.ImageOptions.DisabledLargeImage")));
            this.btnAddRelation.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddRelation.ImageOptions.Image")));
            this.btnAddRelation.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddRelation.ImageOptions.LargeImage")));
            this.btnAddRelation.Name = "btnAddRelation";
            this.btnAddRelation.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddRelation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAddRelation_ItemClick);
            // 
            // btnRemoveRelation
            // 
            this.btnRemoveRelation.Caption = "Usuń";
            this.btnRemoveRelation.Id = 6;
            this.btnRemoveRelation.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveRelation.ImageOptions.DisabledImage")));
            this.btnRemoveRelation.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveRelation.ImageOptions.DisabledLargeImage")));
            this.btnRemoveRelation.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveRelation.ImageOptions.Image")));
            this.btnRemoveRelation.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveRelation.ImageOptions.LargeImage")));
            this.btnRemoveRelation.Name = "btnRemoveRelation";
            this.btnRemoveRelation.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRemoveRelation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnRemoveRelation_ItemClick);
            // 
            // barReceiptBOM
            // 
            this.barReceiptBOM.BarName = "BarReceiptBOM";
            this.barReceiptBOM.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.barReceiptBOM.DockCol = 0;
            this.barReceiptBOM.DockRow = 0;
            this.barReceiptBOM.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barReceiptBOM.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddMaterial),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItemMaterialCode, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemoveMaterial, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnShowDetailCard, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.SubstitutesButton)});
            this.barReceiptBOM.OptionsBar.AllowQuickCustomization = false;
            this.barReceiptBOM.OptionsBar.DisableClose = true;
            this.barReceiptBOM.OptionsBar.DisableCustomization = true;
            this.barReceiptBOM.OptionsBar.UseWholeRow = true;
            this.barReceiptBOM.StandaloneBarDockControl = this.standaloneBarDockControlBOM;
            this.barReceiptBOM.Text = "BarReceiptBOM";
            // 
            // btnAddMaterial
            // 
            this.btnAddMaterial.Caption = "Dodaj ze słownika";
            this.btnAddMaterial.Id = 7;
            this.btnAddMaterial.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAddMaterial.ImageOptions.DisabledImage")));
            this.btnAddMaterial.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddMaterial.ImageOptions.DisabledLargeImage")));
            this.btnAddMaterial.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddMaterial.ImageOptions.Image")));
            this.btnAddMaterial.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddMaterial.ImageOptions.LargeImage")));
            this.btnAddMaterial.Name = "btnAddMaterial";
            this.btnAddMaterial.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddMaterial.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAddMaterial_ItemClick);
            // 
            // barEditItemMaterialCode
            // 
            this.barEditItemMaterialCode.Caption = "Dodaj kod:";
            this.barEditItemMaterialCode.Edit = this.repositoryItemButtonMaterialCode;
            this.barEditItemMaterialCode.EditWidth = 170;
            this.barEditItemMaterialCode.Id = 14;
            this.barEditItemMaterialCode.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barEditItemMaterialCode.ImageOptions.DisabledLargeImage")));
            this.barEditItemMaterialCode.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barEditItemMaterialCode.ImageOptions.LargeImage")));
            this.barEditItemMaterialCode.Name = "barEditItemMaterialCode";
            this.barEditItemMaterialCode.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemButtonMaterialCode
            // 
            this.repositoryItemButtonMaterialCode.AutoHeight = false;
            this.repositoryItemButtonMaterialCode.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
            this.repositoryItemButtonMaterialCode.Name = "repositoryItemButtonMaterialCode";
            // 
            // btnRemoveMaterial
            // 
            this.btnRemoveMaterial.Caption = "Usuń materiał";
            this.btnRemoveMaterial.Id = 8;
            this.btnRemoveMaterial.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveMaterial.ImageOptions.DisabledImage")));
            this.btnRemoveMaterial.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveMaterial.ImageOptions.DisabledLargeImage")));
            this.btnRemoveMaterial.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveMaterial.ImageOptions.Image")));
            this.btnRemoveMaterial.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveMaterial.ImageOptions.LargeImage")));
            this.btnRemoveMaterial.Name = "btnRemoveMaterial";
            this.btnRemoveMaterial.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRemoveMaterial.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnRemoveMaterial_ItemClick);
            // 
            // btnShowDetailCard
            // 
            this.btnShowDetailCard.Caption = "Wyświetl technologię";
            this.btnShowDetailCard.Id = 18;
            this.btnShowDetailCard.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnShowDetailCard.ImageOptions.DisabledImage")));
            this.btnShowDetailCard.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnShowDetailCard.ImageOptions.DisabledLargeImage")));
            this.btnShowDetailCard.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnShowDetailCard.ImageOptions.Image")));
            this.btnShowDetailCard.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnShowDetailCard.ImageOptions.LargeImage")));
            this.btnShowDetailCard.Name = "btnShowDetailCard";
            this.btnShowDetailCard.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnShowDetailCard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnShowDetailCard_ItemClick);
            // 
            // SubstitutesButton
            // 
            this.SubstitutesButton.Border = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.SubstitutesButton.Caption = "Zamienniki";
            this.SubstitutesButton.Enabled = false;
            this.SubstitutesButton.Id = 25;
            this.SubstitutesButton.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("SubstitutesButton.ImageOptions.Image")));
            this.SubstitutesButton.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("SubstitutesButton.ImageOptions.LargeImage")));
            this.SubstitutesButton.Name = "SubstitutesButton";
            this.SubstitutesButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.SubstitutesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SubstitutesButton_ItemClick);
            // 
            // barReceiptTrash
            // 
            this.barReceiptTrash.BarName = "BarReceiptTrash";
            this.barReceiptTrash.DockCol = 0;
            this.barReceiptTrash.DockRow = 0;
            this.barReceiptTrash.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barReceiptTrash.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddTrash),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItemTrashCode, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemoveTrash, true)});
            this.barReceiptTrash.OptionsBar.AllowQuickCustomization = false;
            this.barReceiptTrash.OptionsBar.AllowRename = true;
            this.barReceiptTrash.OptionsBar.DisableClose = true;
            this.barReceiptTrash.OptionsBar.DisableCustomization = true;
            this.barReceiptTrash.OptionsBar.UseWholeRow = true;
            this.barReceiptTrash.StandaloneBarDockControl = this.standaloneBarDockControlTrash;
            this.barReceiptTrash.Text = "BarReceiptTrash";
            // 
            // btnAddTrash
            // 
            this.btnAddTrash.Caption = "Dodaj ze słownika";
            this.btnAddTrash.Id = 9;
            this.btnAddTrash.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAddTrash.ImageOptions.DisabledImage")));
            this.btnAddTrash.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddTrash.ImageOptions.DisabledLargeImage")));
            this.btnAddTrash.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddTrash.ImageOptions.Image")));
            this.btnAddTrash.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddTrash.ImageOptions.LargeImage")));
            this.btnAddTrash.Name = "btnAddTrash";
            this.btnAddTrash.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddTrash.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAddTrash_ItemClick);
            // 
            // barEditItemTrashCode
            // 
            this.barEditItemTrashCode.Caption = "Dodaj kod:";
            this.barEditItemTrashCode.Edit = this.repositoryItemButtonTrashCode;
            this.barEditItemTrashCode.EditWidth = 170;
            this.barEditItemTrashCode.Id = 17;
            this.barEditItemTrashCode.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barEditItemTrashCode.ImageOptions.DisabledLargeImage")));
            this.barEditItemTrashCode.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barEditItemTrashCode.ImageOptions.LargeImage")));
            this.barEditItemTrashCode.Name = "barEditItemTrashCode";
            this.barEditItemTrashCode.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemButtonTrashCode
            // 
            this.repositoryItemButtonTrashCode.AutoHeight = false;
            this.repositoryItemButtonTrashCode.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
            this.repositoryItemButtonTrashCode.Name = "repositoryItemButtonTrashCode";
            // 
            // btnRemoveTrash
            // 
            this.btnRemoveTrash.Caption = "Usuń pozycję";
            this.btnRemoveTrash.Id = 10;
            this.btnRemoveTrash.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveTrash.ImageOptions.DisabledImage")));
            this.btnRemoveTrash.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveTrash.ImageOptions.DisabledLargeImage")));
            this.btnRemoveTrash.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveTrash.ImageOptions.Image")));
            this.btnRemoveTrash.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveTrash.ImageOptions.LargeImage")));
            this.btnRemoveTrash.Name = "btnRemoveTrash";
            this.btnRemoveTrash.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRemoveTrash.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnRemoveTrash_ItemClick);
            // 
            // barReceiptCosts
            // 
            this.barReceiptCosts.BarName = "BarReceiptCosts";
            this.barReceiptCosts.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.barReceiptCosts.DockCol = 0;
            this.barReceiptCosts.DockRow = 0;
            this.barReceiptCosts.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barReceiptCosts.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddCost),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemoveCost, true)});
            this.barReceiptCosts.OptionsBar.AllowQuickCustomization = false;
            this.barReceiptCosts.OptionsBar.DisableClose = true;
            this.barReceiptCosts.OptionsBar.DisableCustomization = true;
            this.barReceiptCosts.OptionsBar.UseWholeRow = true;
            this.barReceiptCosts.StandaloneBarDockControl = this.standaloneBarDockControlCosts;
            this.barReceiptCosts.Text = "BarReceiptCosts";
            // 
            // btnAddCost
            // 
            this.btnAddCost.Caption = "Dodaj koszt";
            this.btnAddCost.Id = 15;
            this.btnAddCost.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAddCost.ImageOptions.DisabledImage")));
            this.btnAddCost.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddCost.ImageOptions.DisabledLargeImage")));
            this.btnAddCost.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddCost.ImageOptions.Image")));
            this.btnAddCost.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddCost.ImageOptions.LargeImage")));
            this.btnAddCost.Name = "btnAddCost";
            this.btnAddCost.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddCost.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAddCost_ItemClick);
            // 
            // btnRemoveCost
            // 
            this.btnRemoveCost.Caption = "Usuń koszt";
            this.btnRemoveCost.Id = 16;
            this.btnRemoveCost.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveCost.ImageOptions.DisabledImage")));
            this.btnRemoveCost.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveCost.ImageOptions.DisabledLargeImage")));
            this.btnRemoveCost.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveCost.ImageOptions.Image")));
            this.btnRemoveCost.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveCost.ImageOptions.LargeImage")));
            this.btnRemoveCost.Name = "btnRemoveCost";
            this.btnRemoveCost.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRemoveCost.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnRemoveCost_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Przepisz do karty";
            this.barButtonItem1.Id = 19;
            this.barButtonItem1.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.Image")));
            this.barButtonItem1.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.LargeImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // textEditDestSiteCode
            // 
            this.textEditDestSiteCode.Location = new System.Drawing.Point(696, 36);
            this.textEditDestSiteCode.Name = "textEditDestSiteCode";
            this.textEditDestSiteCode.Properties.ReadOnly = true;
            this.textEditDestSiteCode.Size = new System.Drawing.Size(111, 20);
            this.textEditDestSiteCode.StyleController = this.layoutControlMain;
            this.textEditDestSiteCode.TabIndex = 25;
            // 
            // layoutControlDestSiteCode
            // 
            this.layoutControlDestSiteCode.Control = this.textEditDestSiteCode;
            this.layoutControlDestSiteCode.Location = new System.Drawing.Point(544, 24);
            this.layoutControlDestSiteCode.Name = "layoutControlDestSiteCode";
            this.layoutControlDestSiteCode.Size = new System.Drawing.Size(255, 24);
            this.layoutControlDestSiteCode.Text = "Magazyn";
            this.layoutControlDestSiteCode.TextSize = new System.Drawing.Size(138, 13);
            // 
            // frmReceipt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1062, 611);
            this.IconOptions.ShowIcon = false;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmReceipt";
            this.Text = "Karta technologiczna";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmReceipt_FormClosed);
            this.Load += new System.EventHandler(this.FrmReceipt_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManagerDoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).EndInit();
            this.layoutControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbParentReceiptDelayType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdReceiptStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtModifiedDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtModifiedDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtCreateDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtCreateDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPicture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartOperations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartMaterials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartCosts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdCosts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCosts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdTrash)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTrash)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSumOperation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMaterials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMaterials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQTYToMake.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSumMaterials.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel1)).EndInit();
            this.splitContainerControl2.Panel1.ResumeLayout(false);
            this.splitContainerControl2.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel2)).EndInit();
            this.splitContainerControl2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).EndInit();
            this.splitContainerControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdOperations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvOperations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdRelations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvRelations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeTotal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSumCostsFixed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnitTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSumCosts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSumTotal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCalcSalePrice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSaleMargin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLotSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnitCalculatePrice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDepartmentID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCharge.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRevision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReceiptCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReceiptName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestSiteID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPriceCalculateType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnitPrice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWorkhours.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMaterialFlushMethod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUoM.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbReceiptGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWorkUnit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtParentReceiptDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbQTYPrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCreatedBy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtModifiedBy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUoMDefault.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUoMDefault.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUoMAdd1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUoMAdd1Converter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUoMAdd1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUoMAdd2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUoMAdd2Converter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUoMAdd2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUoMRegister.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGroupPositions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbParameters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWorkUoM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemParentReceiptDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemParentReceiptDelayType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem25)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMDefault)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMSelectedDef)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMAdd1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMAdd1Converter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMSelectedAdd1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMAdd2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMAdd2Converter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMSelectedAdd2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMRegister)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelItemUoMRegistert1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelItemUoMRegistert2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AdditionalFieldsGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOperations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem26)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaterials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem28)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem27)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTrash)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem30)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem29)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbCosts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem31)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem32)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem44)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem45)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem46)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem47)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem38)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem39)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem42)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem43)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem34)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem36)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem37)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem35)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem33)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem40)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem41)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem49)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAttachments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonMaterialCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonTrashCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDestSiteCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlDestSiteCode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
