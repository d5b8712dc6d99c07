namespace PrilaDex.Manufacturing.UI
{
    partial class frmItemCard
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

        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.PointSeriesLabel pointSeriesLabel1 = new DevExpress.XtraCharts.PointSeriesLabel();
            DevExpress.XtraCharts.SplineSeriesView splineSeriesView1 = new DevExpress.XtraCharts.SplineSeriesView();
            DevExpress.XtraCharts.RegressionLine regressionLine1 = new DevExpress.XtraCharts.RegressionLine();
            DevExpress.XtraCharts.PointSeriesLabel pointSeriesLabel2 = new DevExpress.XtraCharts.PointSeriesLabel();
            DevExpress.XtraCharts.PointSeriesView pointSeriesView1 = new DevExpress.XtraCharts.PointSeriesView();
            this.txtWeight = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlMain = new DevExpress.XtraLayout.LayoutControl();
            this.gcClassyficationsProduct = new DevExpress.XtraGrid.GridControl();
            this.gvClassyficationsProduct = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cmbItemGroup = new DevExpress.XtraEditors.LookUpEdit();
            this.grdSalesOrders = new DevExpress.XtraGrid.GridControl();
            this.gvSalesOrders = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grdOrders = new DevExpress.XtraGrid.GridControl();
            this.gvOrders = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grdReceiptBOMs = new DevExpress.XtraGrid.GridControl();
            this.gvReceiptBOMs = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grdReceipts = new DevExpress.XtraGrid.GridControl();
            this.gvReceipts = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cmbQTYPrecision = new DevExpress.XtraEditors.LookUpEdit();
            this.cmbDefaultReceipt = new DevExpress.XtraEditors.LookUpEdit();
            this.chkLotNumbers = new DevExpress.XtraEditors.CheckEdit();
            this.txtSequencePattern = new DevExpress.XtraEditors.TextEdit();
            this.chkSerialNumbers = new DevExpress.XtraEditors.CheckEdit();
            this.txtVolume = new DevExpress.XtraEditors.TextEdit();
            this.ChartControl1 = new DevExpress.XtraCharts.ChartControl();
            this.txtItemCode = new DevExpress.XtraEditors.TextEdit();
            this.txtItemMax = new DevExpress.XtraEditors.TextEdit();
            this.txtItemMin = new DevExpress.XtraEditors.TextEdit();
            this.txtDeliveryDays = new DevExpress.XtraEditors.TextEdit();
            this.txtItemName = new DevExpress.XtraEditors.TextEdit();
            this.txtPrice = new DevExpress.XtraEditors.TextEdit();
            this.txtUoM = new DevExpress.XtraEditors.TextEdit();
            this.txtHeight = new DevExpress.XtraEditors.TextEdit();
            this.txtLength = new DevExpress.XtraEditors.TextEdit();
            this.txtWidth = new DevExpress.XtraEditors.TextEdit();
            this.txtBarcode = new DevExpress.XtraEditors.TextEdit();
            this.txtSupplierID = new DevExpress.XtraEditors.TextEdit();
            this.ckActive = new DevExpress.XtraEditors.CheckEdit();
            this.traceabilityCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.reservationOfOrderDeliveryNumberCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tabGroupMain = new DevExpress.XtraLayout.TabbedControlGroup();
            this.controlGroupData = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemActive = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlSupplierCode = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlGroup5 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemWidth = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemLength = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemVolume = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleSeparator2 = new DevExpress.XtraLayout.SimpleSeparator();
            this.layoutControlItemSequencePattern = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemQTYPrecision = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemLotNumbers = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHeight = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemDeliveryDays = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemGroup = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemWeight = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemSerialNumbers = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.tpReceipts = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
            this.tpReceiptBOMs = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
            this.tpOrders = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlHistory = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.tpSaleOrders = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
            this.tpClassificationsProduct = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.cmbNumerationType = new DevExpress.XtraEditors.LookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControlDoc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).BeginInit();
            this.layoutControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcClassyficationsProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvClassyficationsProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbItemGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSalesOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSalesOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdReceiptBOMs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReceiptBOMs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdReceipts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReceipts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbQTYPrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDefaultReceipt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLotNumbers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSequencePattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSerialNumbers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVolume.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(splineSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(regressionLine1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDeliveryDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUoM.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBarcode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSupplierID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckActive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.traceabilityCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reservationOfOrderDeliveryNumberCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.controlGroupData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlSupplierCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSequencePattern)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYPrecision)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemLotNumbers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemDeliveryDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSerialNumbers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpReceipts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpReceiptBOMs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpSaleOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem25)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpClassificationsProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbNumerationType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // UserPanel
            // 
            this.UserPanel.Controls.Add(this.layoutControlMain);
            this.UserPanel.Size = new System.Drawing.Size(1197, 559);
            // 
            // RibbonControlDoc
            // 
            this.RibbonControlDoc.ExpandCollapseItem.Id = 0;
            this.RibbonControlDoc.SearchEditItem.AccessibleName = "Search Item";
            this.RibbonControlDoc.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.RibbonControlDoc.SearchEditItem.EditWidth = 150;
            this.RibbonControlDoc.SearchEditItem.Id = -5000;
            this.RibbonControlDoc.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControlDoc.Size = new System.Drawing.Size(1197, 58);
            // 
            // txtWeight
            // 
            this.txtWeight.Location = new System.Drawing.Point(726, 200);
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.Size = new System.Drawing.Size(187, 20);
            this.txtWeight.StyleController = this.layoutControlMain;
            this.txtWeight.TabIndex = 0;
            // 
            // layoutControlMain
            // 
            this.layoutControlMain.AllowCustomization = false;
            this.layoutControlMain.Controls.Add(this.gcClassyficationsProduct);
            this.layoutControlMain.Controls.Add(this.cmbItemGroup);
            this.layoutControlMain.Controls.Add(this.grdSalesOrders);
            this.layoutControlMain.Controls.Add(this.grdOrders);
            this.layoutControlMain.Controls.Add(this.grdReceiptBOMs);
            this.layoutControlMain.Controls.Add(this.grdReceipts);
            this.layoutControlMain.Controls.Add(this.cmbQTYPrecision);
            this.layoutControlMain.Controls.Add(this.cmbDefaultReceipt);
            this.layoutControlMain.Controls.Add(this.chkLotNumbers);
            this.layoutControlMain.Controls.Add(this.txtSequencePattern);
            this.layoutControlMain.Controls.Add(this.chkSerialNumbers);
            this.layoutControlMain.Controls.Add(this.txtWeight);
            this.layoutControlMain.Controls.Add(this.txtVolume);
            this.layoutControlMain.Controls.Add(this.ChartControl1);
            this.layoutControlMain.Controls.Add(this.txtItemCode);
            this.layoutControlMain.Controls.Add(this.txtItemMax);
            this.layoutControlMain.Controls.Add(this.txtItemMin);
            this.layoutControlMain.Controls.Add(this.txtDeliveryDays);
            this.layoutControlMain.Controls.Add(this.txtItemName);
            this.layoutControlMain.Controls.Add(this.txtPrice);
            this.layoutControlMain.Controls.Add(this.txtUoM);
            this.layoutControlMain.Controls.Add(this.txtHeight);
            this.layoutControlMain.Controls.Add(this.txtLength);
            this.layoutControlMain.Controls.Add(this.txtWidth);
            this.layoutControlMain.Controls.Add(this.txtBarcode);
            this.layoutControlMain.Controls.Add(this.txtSupplierID);
            this.layoutControlMain.Controls.Add(this.ckActive);
            this.layoutControlMain.Controls.Add(this.traceabilityCheckEdit);
            this.layoutControlMain.Controls.Add(this.reservationOfOrderDeliveryNumberCheckEdit);
            this.layoutControlMain.Controls.Add(this.cmbNumerationType);
            this.layoutControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlMain.Location = new System.Drawing.Point(2, 2);
            this.layoutControlMain.Name = "layoutControlMain";
            this.layoutControlMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(220, 361, 746, 577);
            this.layoutControlMain.OptionsView.UseDefaultDragAndDropRendering = false;
            this.layoutControlMain.Root = this.layoutControlGroup1;
            this.layoutControlMain.Size = new System.Drawing.Size(1193, 555);
            this.layoutControlMain.TabIndex = 3;
            this.layoutControlMain.Text = "layoutControl1";
            // 
            // gcClassyficationsProduct
            // 
            this.gcClassyficationsProduct.Location = new System.Drawing.Point(24, 47);
            this.gcClassyficationsProduct.MainView = this.gvClassyficationsProduct;
            this.gcClassyficationsProduct.MenuManager = this.RibbonControlDoc.Manager;
            this.gcClassyficationsProduct.Name = "gcClassyficationsProduct";
            this.gcClassyficationsProduct.Size = new System.Drawing.Size(1145, 484);
            this.gcClassyficationsProduct.TabIndex = 11;
            this.gcClassyficationsProduct.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvClassyficationsProduct});
            // 
            // gvClassyficationsProduct
            // 
            this.gvClassyficationsProduct.GridControl = this.gcClassyficationsProduct;
            this.gvClassyficationsProduct.Name = "gvClassyficationsProduct";
            this.gvClassyficationsProduct.OptionsView.ShowGroupPanel = false;
            // 
            // cmbItemGroup
            // 
            this.cmbItemGroup.Location = new System.Drawing.Point(1034, 224);
            this.cmbItemGroup.MenuManager = this.RibbonControlDoc.Manager;
            this.cmbItemGroup.Name = "cmbItemGroup";
            this.cmbItemGroup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbItemGroup.Size = new System.Drawing.Size(123, 20);
            this.cmbItemGroup.StyleController = this.layoutControlMain;
            this.cmbItemGroup.TabIndex = 10;
            // 
            // grdSalesOrders
            // 
            this.grdSalesOrders.Location = new System.Drawing.Point(24, 47);
            this.grdSalesOrders.MainView = this.gvSalesOrders;
            this.grdSalesOrders.MenuManager = this.RibbonControlDoc.Manager;
            this.grdSalesOrders.Name = "grdSalesOrders";
            this.grdSalesOrders.Size = new System.Drawing.Size(1145, 484);
            this.grdSalesOrders.TabIndex = 9;
            this.grdSalesOrders.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvSalesOrders});
            // 
            // gvSalesOrders
            // 
            this.gvSalesOrders.GridControl = this.grdSalesOrders;
            this.gvSalesOrders.Name = "gvSalesOrders";
            // 
            // grdOrders
            // 
            this.grdOrders.Location = new System.Drawing.Point(24, 47);
            this.grdOrders.MainView = this.gvOrders;
            this.grdOrders.MenuManager = this.RibbonControlDoc.Manager;
            this.grdOrders.Name = "grdOrders";
            this.grdOrders.Size = new System.Drawing.Size(1145, 484);
            this.grdOrders.TabIndex = 8;
            this.grdOrders.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvOrders});
            // 
            // gvOrders
            // 
            this.gvOrders.GridControl = this.grdOrders;
            this.gvOrders.Name = "gvOrders";
            // 
            // grdReceiptBOMs
            // 
            this.grdReceiptBOMs.Location = new System.Drawing.Point(24, 47);
            this.grdReceiptBOMs.MainView = this.gvReceiptBOMs;
            this.grdReceiptBOMs.MenuManager = this.RibbonControlDoc.Manager;
            this.grdReceiptBOMs.Name = "grdReceiptBOMs";
            this.grdReceiptBOMs.Size = new System.Drawing.Size(1145, 484);
            this.grdReceiptBOMs.TabIndex = 7;
            this.grdReceiptBOMs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvReceiptBOMs});
            // 
            // gvReceiptBOMs
            // 
            this.gvReceiptBOMs.GridControl = this.grdReceiptBOMs;
            this.gvReceiptBOMs.Name = "gvReceiptBOMs";
            // 
            // grdReceipts
            // 
            this.grdReceipts.Location = new System.Drawing.Point(24, 47);
            this.grdReceipts.MainView = this.gvReceipts;
            this.grdReceipts.MenuManager = this.RibbonControlDoc.Manager;
            this.grdReceipts.Name = "grdReceipts";
            this.grdReceipts.Size = new System.Drawing.Size(1145, 484);
            this.grdReceipts.TabIndex = 6;
            this.grdReceipts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvReceipts});
            // 
            // gvReceipts
            // 
            this.gvReceipts.GridControl = this.grdReceipts;
            this.gvReceipts.Name = "gvReceipts";
            // 
            // cmbQTYPrecision
            // 
            this.cmbQTYPrecision.Location = new System.Drawing.Point(1034, 200);
            this.cmbQTYPrecision.MenuManager = this.RibbonControlDoc.Manager;
            this.cmbQTYPrecision.Name = "cmbQTYPrecision";
            this.cmbQTYPrecision.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbQTYPrecision.Size = new System.Drawing.Size(123, 20);
            this.cmbQTYPrecision.StyleController = this.layoutControlMain;
            this.cmbQTYPrecision.TabIndex = 5;
            // 
            // cmbDefaultReceipt
            // 
            this.cmbDefaultReceipt.Location = new System.Drawing.Point(1034, 176);
            this.cmbDefaultReceipt.MenuManager = this.RibbonControlDoc.Manager;
            this.cmbDefaultReceipt.Name = "cmbDefaultReceipt";
            this.cmbDefaultReceipt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbDefaultReceipt.Properties.PopupWidth = 300;
            this.cmbDefaultReceipt.Size = new System.Drawing.Size(123, 20);
            this.cmbDefaultReceipt.StyleController = this.layoutControlMain;
            this.cmbDefaultReceipt.TabIndex = 4;
            // 
            // chkLotNumbers
            // 
            this.chkLotNumbers.Location = new System.Drawing.Point(918, 104);
            this.chkLotNumbers.Name = "chkLotNumbers";
            this.chkLotNumbers.Properties.Caption = "Generowanie nr partii";
            this.chkLotNumbers.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.chkLotNumbers.Size = new System.Drawing.Size(239, 20);
            this.chkLotNumbers.StyleController = this.layoutControlMain;
            this.chkLotNumbers.TabIndex = 3;
            this.chkLotNumbers.CheckStateChanged += new System.EventHandler(this.ChkLotNumbers_CheckStateChanged_1);
            // 
            // txtSequencePattern
            // 
            this.txtSequencePattern.Location = new System.Drawing.Point(1034, 128);
            this.txtSequencePattern.Name = "txtSequencePattern";
            this.txtSequencePattern.Size = new System.Drawing.Size(123, 20);
            this.txtSequencePattern.StyleController = this.layoutControlMain;
            superToolTip1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem1.Appearance.Options.UseImage = true;
            toolTipTitleItem1.Text = "Szablony numeracji serii/partii";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "#n kolejny numer\r\n#z numer zlecenia\r\n#m lub #M miesiąc\r\n#r lub #R rok\r\n#W magazyn\r\n#T numer tygodnia wg ISO\r\n#t numer dnia tygodnia\r\n#d lub #D dzień\r\n#Data(format daty np: yyyy-MM-dd)";
            toolTipTitleItem2.LeftIndent = 6;
            toolTipTitleItem2.Text = "Niewypełniony szablon powoduje wpisanie na dokumencie numeru zlecenia";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipTitleItem2);
            this.txtSequencePattern.SuperTip = superToolTip1;
            this.txtSequencePattern.TabIndex = 0;
            // 
            // chkSerialNumbers
            // 
            this.chkSerialNumbers.Location = new System.Drawing.Point(918, 80);
            this.chkSerialNumbers.Name = "chkSerialNumbers";
            this.chkSerialNumbers.Properties.Caption = "Generowanie nr seryjnych";
            this.chkSerialNumbers.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.chkSerialNumbers.Size = new System.Drawing.Size(239, 20);
            this.chkSerialNumbers.StyleController = this.layoutControlMain;
            this.chkSerialNumbers.TabIndex = 3;
            this.chkSerialNumbers.CheckStateChanged += new System.EventHandler(this.ChkSerialNumbers_CheckStateChanged_1);
            // 
            // txtVolume
            // 
            this.txtVolume.Location = new System.Drawing.Point(726, 152);
            this.txtVolume.Name = "txtVolume";
            this.txtVolume.Size = new System.Drawing.Size(187, 20);
            this.txtVolume.StyleController = this.layoutControlMain;
            this.txtVolume.TabIndex = 0;
            // 
            // ChartControl1
            // 
            this.ChartControl1.AppearanceNameSerializable = "Light";
            xyDiagram1.AxisX.AutoScaleBreaks.MaxCount = 4;
            xyDiagram1.AxisX.Label.Angle = 45;
            xyDiagram1.AxisX.Label.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.DefaultPane.ScrollBarOptions.XAxisScrollBarVisible = false;
            xyDiagram1.DefaultPane.ScrollBarOptions.YAxisScrollBarVisible = false;
            this.ChartControl1.Diagram = xyDiagram1;
            this.ChartControl1.Legend.Name = "Default Legend";
            this.ChartControl1.Location = new System.Drawing.Point(24, 47);
            this.ChartControl1.Name = "ChartControl1";
            this.ChartControl1.PaletteName = "Foundry";
            series1.ArgumentDataMember = "PurchaseDate";
            series1.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
            pointSeriesLabel1.Angle = 90;
            series1.Label = pointSeriesLabel1;
            series1.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            series1.Name = "Series 1";
            series1.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.Ascending;
            series1.ShowInLegend = false;
            series1.ValueDataMembersSerializable = "ItemPrice";
            splineSeriesView1.ColorEach = true;
            regressionLine1.Color = System.Drawing.Color.Green;
            regressionLine1.LineStyle.DashStyle = DevExpress.XtraCharts.DashStyle.Dash;
            regressionLine1.Name = "Regression Line 1";
            splineSeriesView1.Indicators.AddRange(new DevExpress.XtraCharts.Indicator[] {
            regressionLine1});
            splineSeriesView1.LineMarkerOptions.Size = 8;
            series1.View = splineSeriesView1;
            this.ChartControl1.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
            series1};
            pointSeriesLabel2.Angle = 90;
            this.ChartControl1.SeriesTemplate.Label = pointSeriesLabel2;
            this.ChartControl1.SeriesTemplate.View = pointSeriesView1;
            this.ChartControl1.Size = new System.Drawing.Size(1145, 484);
            this.ChartControl1.TabIndex = 0;
            // 
            // txtItemCode
            // 
            this.txtItemCode.Location = new System.Drawing.Point(152, 80);
            this.txtItemCode.Name = "txtItemCode";
            this.txtItemCode.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtItemCode.Properties.Appearance.Options.UseFont = true;
            this.txtItemCode.Size = new System.Drawing.Size(305, 20);
            this.txtItemCode.StyleController = this.layoutControlMain;
            this.txtItemCode.TabIndex = 0;
            // 
            // txtItemMax
            // 
            this.txtItemMax.Location = new System.Drawing.Point(427, 200);
            this.txtItemMax.Name = "txtItemMax";
            this.txtItemMax.Size = new System.Drawing.Size(155, 20);
            this.txtItemMax.StyleController = this.layoutControlMain;
            this.txtItemMax.TabIndex = 0;
            // 
            // txtItemMin
            // 
            this.txtItemMin.Location = new System.Drawing.Point(152, 200);
            this.txtItemMin.Name = "txtItemMin";
            this.txtItemMin.Size = new System.Drawing.Size(155, 20);
            this.txtItemMin.StyleController = this.layoutControlMain;
            this.txtItemMin.TabIndex = 0;
            // 
            // txtDeliveryDays
            // 
            this.txtDeliveryDays.Location = new System.Drawing.Point(726, 176);
            this.txtDeliveryDays.Name = "txtDeliveryDays";
            this.txtDeliveryDays.Size = new System.Drawing.Size(187, 20);
            this.txtDeliveryDays.StyleController = this.layoutControlMain;
            this.txtDeliveryDays.TabIndex = 0;
            // 
            // txtItemName
            // 
            this.txtItemName.Location = new System.Drawing.Point(152, 104);
            this.txtItemName.Name = "txtItemName";
            this.txtItemName.Size = new System.Drawing.Size(430, 20);
            this.txtItemName.StyleController = this.layoutControlMain;
            this.txtItemName.TabIndex = 0;
            // 
            // txtPrice
            // 
            this.txtPrice.Location = new System.Drawing.Point(427, 128);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(155, 20);
            this.txtPrice.StyleController = this.layoutControlMain;
            this.txtPrice.TabIndex = 0;
            // 
            // txtUoM
            // 
            this.txtUoM.Location = new System.Drawing.Point(152, 128);
            this.txtUoM.Name = "txtUoM";
            this.txtUoM.Size = new System.Drawing.Size(155, 20);
            this.txtUoM.StyleController = this.layoutControlMain;
            this.txtUoM.TabIndex = 0;
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(726, 128);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(187, 20);
            this.txtHeight.StyleController = this.layoutControlMain;
            this.txtHeight.TabIndex = 0;
            // 
            // txtLength
            // 
            this.txtLength.Location = new System.Drawing.Point(726, 104);
            this.txtLength.Name = "txtLength";
            this.txtLength.Size = new System.Drawing.Size(187, 20);
            this.txtLength.StyleController = this.layoutControlMain;
            this.txtLength.TabIndex = 0;
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new System.Drawing.Point(726, 80);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(187, 20);
            this.txtWidth.StyleController = this.layoutControlMain;
            this.txtWidth.TabIndex = 0;
            // 
            // txtBarcode
            // 
            this.txtBarcode.Location = new System.Drawing.Point(152, 152);
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.Size = new System.Drawing.Size(430, 20);
            this.txtBarcode.StyleController = this.layoutControlMain;
            this.txtBarcode.TabIndex = 0;
            // 
            // txtSupplierID
            // 
            this.txtSupplierID.Location = new System.Drawing.Point(152, 176);
            this.txtSupplierID.Name = "txtSupplierID";
            this.txtSupplierID.Size = new System.Drawing.Size(430, 20);
            this.txtSupplierID.StyleController = this.layoutControlMain;
            this.txtSupplierID.TabIndex = 0;
            // 
            // ckActive
            // 
            this.ckActive.Location = new System.Drawing.Point(461, 80);
            this.ckActive.Name = "ckActive";
            this.ckActive.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ckActive.Properties.Appearance.ForeColor = System.Drawing.Color.Red;
            this.ckActive.Properties.Appearance.Options.UseFont = true;
            this.ckActive.Properties.Appearance.Options.UseForeColor = true;
            this.ckActive.Properties.Caption = "Aktywny";
            this.ckActive.Size = new System.Drawing.Size(121, 20);
            this.ckActive.StyleController = this.layoutControlMain;
            this.ckActive.TabIndex = 2;
            // 
            // traceabilityCheckEdit
            // 
            this.traceabilityCheckEdit.Location = new System.Drawing.Point(610, 224);
            this.traceabilityCheckEdit.MenuManager = this.RibbonControlDoc.Manager;
            this.traceabilityCheckEdit.Name = "traceabilityCheckEdit";
            this.traceabilityCheckEdit.Properties.Caption = "Traceability";
            this.traceabilityCheckEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.traceabilityCheckEdit.Size = new System.Drawing.Size(303, 20);
            this.traceabilityCheckEdit.StyleController = this.layoutControlMain;
            this.traceabilityCheckEdit.TabIndex = 12;
            // 
            // reservationOfOrderDeliveryNumberCheckEdit
            // 
            this.reservationOfOrderDeliveryNumberCheckEdit.Location = new System.Drawing.Point(610, 248);
            this.reservationOfOrderDeliveryNumberCheckEdit.MenuManager = this.RibbonControlDoc.Manager;
            this.reservationOfOrderDeliveryNumberCheckEdit.Name = "reservationOfOrderDeliveryNumberCheckEdit";
            this.reservationOfOrderDeliveryNumberCheckEdit.Properties.Caption = "ReservationOfOrderDeliveryNumber";
            this.reservationOfOrderDeliveryNumberCheckEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.reservationOfOrderDeliveryNumberCheckEdit.Size = new System.Drawing.Size(547, 20);
            this.reservationOfOrderDeliveryNumberCheckEdit.StyleController = this.layoutControlMain;
            this.reservationOfOrderDeliveryNumberCheckEdit.TabIndex = 12;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "Root";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.tabGroupMain});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(1193, 555);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // tabGroupMain
            // 
            this.tabGroupMain.CustomizationFormText = "tabbedControlGroup1";
            this.tabGroupMain.Location = new System.Drawing.Point(0, 0);
            this.tabGroupMain.Name = "tabGroupMain";
            this.tabGroupMain.SelectedTabPage = this.controlGroupData;
            this.tabGroupMain.Size = new System.Drawing.Size(1173, 535);
            this.tabGroupMain.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.controlGroupData,
            this.tpReceipts,
            this.tpReceiptBOMs,
            this.tpOrders,
            this.layoutControlHistory,
            this.tpSaleOrders,
            this.tpClassificationsProduct});
            this.tabGroupMain.Text = "Historia zleceń";
            // 
            // controlGroupData
            // 
            this.controlGroupData.CustomizationFormText = "Dane";
            this.controlGroupData.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup3,
            this.layoutControlGroup5});
            this.controlGroupData.Location = new System.Drawing.Point(0, 0);
            this.controlGroupData.Name = "controlGroupData";
            this.controlGroupData.Size = new System.Drawing.Size(1149, 488);
            this.controlGroupData.Text = "Dane";
            // 
            // layoutControlGroup3
            // 
            this.layoutControlGroup3.CustomizationFormText = "Dane kartoteki Handel";
            this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItemActive,
            this.layoutControlItem3,
            this.layoutControlItem4,
            this.layoutControlItem6,
            this.layoutControlItem7,
            this.layoutControlSupplierCode,
            this.layoutControlItem18,
            this.layoutControlItem19,
            this.emptySpaceItem5});
            this.layoutControlGroup3.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup3.Name = "layoutControlGroup3";
            this.layoutControlGroup3.Size = new System.Drawing.Size(574, 488);
            this.layoutControlGroup3.Text = "Dane kartoteki Handel";
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.txtItemCode;
            this.layoutControlItem1.CustomizationFormText = "Kod";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(425, 24);
            this.layoutControlItem1.Text = "Kod";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItemActive
            // 
            this.layoutControlItemActive.Control = this.ckActive;
            this.layoutControlItemActive.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItemActive.Location = new System.Drawing.Point(425, 0);
            this.layoutControlItemActive.Name = "layoutControlItemActive";
            this.layoutControlItemActive.Size = new System.Drawing.Size(125, 24);
            this.layoutControlItemActive.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemActive.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.txtItemName;
            this.layoutControlItem3.CustomizationFormText = "Nazwa";
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(550, 24);
            this.layoutControlItem3.Text = "Nazwa";
            this.layoutControlItem3.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.txtUoM;
            this.layoutControlItem4.CustomizationFormText = "JM";
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(275, 24);
            this.layoutControlItem4.Text = "JM";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.txtPrice;
            this.layoutControlItem6.CustomizationFormText = "Cena zakupu";
            this.layoutControlItem6.Location = new System.Drawing.Point(275, 48);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(275, 24);
            this.layoutControlItem6.Text = "Cena zakupu";
            this.layoutControlItem6.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.txtBarcode;
            this.layoutControlItem7.CustomizationFormText = "Kod paskowy";
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 72);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(550, 24);
            this.layoutControlItem7.Text = "Kod paskowy";
            this.layoutControlItem7.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlSupplierCode
            // 
            this.layoutControlSupplierCode.Control = this.txtSupplierID;
            this.layoutControlSupplierCode.CustomizationFormText = "Kod dostawcy";
            this.layoutControlSupplierCode.Location = new System.Drawing.Point(0, 96);
            this.layoutControlSupplierCode.Name = "layoutControlSupplierCode";
            this.layoutControlSupplierCode.Size = new System.Drawing.Size(550, 24);
            this.layoutControlSupplierCode.Text = "Kod dostawcy";
            this.layoutControlSupplierCode.TextSize = new System.Drawing.Size(104, 13);
            this.layoutControlSupplierCode.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItem18
            // 
            this.layoutControlItem18.Control = this.txtItemMin;
            this.layoutControlItem18.CustomizationFormText = "Stan min";
            this.layoutControlItem18.Location = new System.Drawing.Point(0, 120);
            this.layoutControlItem18.Name = "layoutControlItem18";
            this.layoutControlItem18.Size = new System.Drawing.Size(275, 24);
            this.layoutControlItem18.Text = "Stan min";
            this.layoutControlItem18.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItem19
            // 
            this.layoutControlItem19.Control = this.txtItemMax;
            this.layoutControlItem19.CustomizationFormText = "Stan max";
            this.layoutControlItem19.Location = new System.Drawing.Point(275, 120);
            this.layoutControlItem19.Name = "layoutControlItem19";
            this.layoutControlItem19.Size = new System.Drawing.Size(275, 24);
            this.layoutControlItem19.Text = "Stan max";
            this.layoutControlItem19.TextSize = new System.Drawing.Size(104, 13);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.CustomizationFormText = "emptySpaceItem5";
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 144);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(550, 299);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlGroup5
            // 
            this.layoutControlGroup5.CustomizationFormText = "Parametry dodatkowe";
            this.layoutControlGroup5.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemWidth,
            this.layoutControlItemLength,
            this.layoutControlItemVolume,
            this.simpleSeparator2,
            this.layoutControlItemSequencePattern,
            this.emptySpaceItem1,
            this.layoutControlItem20,
            this.layoutControlItemQTYPrecision,
            this.layoutControlItemHeight,
            this.layoutControlItem10,
            this.layoutControlItemDeliveryDays,
            this.layoutControlItemGroup,
            this.layoutControlItem8,
            this.layoutControlItemWeight,
            this.layoutControlItemSerialNumbers,
            this.layoutControlItem9,
            this.layoutControlItemLotNumbers});
            this.layoutControlGroup5.Location = new System.Drawing.Point(574, 0);
            this.layoutControlGroup5.Name = "layoutControlGroup5";
            this.layoutControlGroup5.Size = new System.Drawing.Size(575, 488);
            this.layoutControlGroup5.Text = "Parametry dodatkowe";
            // 
            // layoutControlItemWidth
            // 
            this.layoutControlItemWidth.Control = this.txtWidth;
            this.layoutControlItemWidth.CustomizationFormText = "Szerokość";
            this.layoutControlItemWidth.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemWidth.Name = "layoutControlItemWidth";
            this.layoutControlItemWidth.Size = new System.Drawing.Size(307, 24);
            this.layoutControlItemWidth.Text = "Szerokość";
            this.layoutControlItemWidth.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItemLength
            // 
            this.layoutControlItemLength.Control = this.txtLength;
            this.layoutControlItemLength.CustomizationFormText = "Długość";
            this.layoutControlItemLength.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemLength.Name = "layoutControlItemLength";
            this.layoutControlItemLength.Size = new System.Drawing.Size(307, 24);
            this.layoutControlItemLength.Text = "Długość";
            this.layoutControlItemLength.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItemVolume
            // 
            this.layoutControlItemVolume.Control = this.txtVolume;
            this.layoutControlItemVolume.CustomizationFormText = "Objętość";
            this.layoutControlItemVolume.Location = new System.Drawing.Point(0, 72);
            this.layoutControlItemVolume.Name = "layoutControlItemVolume";
            this.layoutControlItemVolume.Size = new System.Drawing.Size(307, 24);
            this.layoutControlItemVolume.Text = "Objętość";
            this.layoutControlItemVolume.TextSize = new System.Drawing.Size(104, 13);
            // 
            // simpleSeparator2
            // 
            this.simpleSeparator2.AllowHotTrack = false;
            this.simpleSeparator2.CustomizationFormText = "simpleSeparator2";
            this.simpleSeparator2.Location = new System.Drawing.Point(307, 0);
            this.simpleSeparator2.Name = "simpleSeparator2";
            this.simpleSeparator2.Size = new System.Drawing.Size(1, 168);
            // 
            // layoutControlItemSequencePattern
            // 
            this.layoutControlItemSequencePattern.Control = this.txtSequencePattern;
            this.layoutControlItemSequencePattern.CustomizationFormText = "Szablon numeracji";
            this.layoutControlItemSequencePattern.Location = new System.Drawing.Point(308, 48);
            this.layoutControlItemSequencePattern.Name = "layoutControlItemSequencePattern";
            this.layoutControlItemSequencePattern.Size = new System.Drawing.Size(243, 24);
            this.layoutControlItemSequencePattern.Text = "Szablon numeracji";
            this.layoutControlItemSequencePattern.TextSize = new System.Drawing.Size(104, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 192);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(551, 251);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem20
            // 
            this.layoutControlItem20.Control = this.cmbDefaultReceipt;
            this.layoutControlItem20.CustomizationFormText = "Domyślna technologia";
            this.layoutControlItem20.Location = new System.Drawing.Point(308, 96);
            this.layoutControlItem20.Name = "layoutControlItem20";
            this.layoutControlItem20.Size = new System.Drawing.Size(243, 24);
            this.layoutControlItem20.Text = "Domyślna technologia";
            this.layoutControlItem20.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItemQTYPrecision
            // 
            this.layoutControlItemQTYPrecision.Control = this.cmbQTYPrecision;
            this.layoutControlItemQTYPrecision.CustomizationFormText = "Precyzja JM";
            this.layoutControlItemQTYPrecision.Location = new System.Drawing.Point(308, 120);
            this.layoutControlItemQTYPrecision.Name = "layoutControlItemQTYPrecision";
            this.layoutControlItemQTYPrecision.Size = new System.Drawing.Size(243, 24);
            this.layoutControlItemQTYPrecision.Text = "Precyzja JM";
            this.layoutControlItemQTYPrecision.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItemLotNumbers
            // 
            this.layoutControlItemLotNumbers.Control = this.chkLotNumbers;
            this.layoutControlItemLotNumbers.CustomizationFormText = "layoutControlItem16";
            this.layoutControlItemLotNumbers.Location = new System.Drawing.Point(308, 24);
            this.layoutControlItemLotNumbers.Name = "layoutControlItemLotNumbers";
            this.layoutControlItemLotNumbers.Size = new System.Drawing.Size(243, 24);
            this.layoutControlItemLotNumbers.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemLotNumbers.TextVisible = false;
            // 
            // layoutControlItemHeight
            // 
            this.layoutControlItemHeight.Control = this.txtHeight;
            this.layoutControlItemHeight.CustomizationFormText = "Wysokość";
            this.layoutControlItemHeight.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItemHeight.Name = "layoutControlItemHeight";
            this.layoutControlItemHeight.Size = new System.Drawing.Size(307, 24);
            this.layoutControlItemHeight.Text = "Wysokość";
            this.layoutControlItemHeight.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.cmbNumerationType;
            this.layoutControlItem10.CustomizationFormText = "Numeracja";
            this.layoutControlItem10.Location = new System.Drawing.Point(308, 72);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(243, 24);
            this.layoutControlItem10.Text = "Numeracja";
            this.layoutControlItem10.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItemDeliveryDays
            // 
            this.layoutControlItemDeliveryDays.Control = this.txtDeliveryDays;
            this.layoutControlItemDeliveryDays.CustomizationFormText = "Dni dostawy";
            this.layoutControlItemDeliveryDays.Location = new System.Drawing.Point(0, 96);
            this.layoutControlItemDeliveryDays.Name = "layoutControlItemDeliveryDays";
            this.layoutControlItemDeliveryDays.Size = new System.Drawing.Size(307, 24);
            this.layoutControlItemDeliveryDays.Text = "Dni dostawy";
            this.layoutControlItemDeliveryDays.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItemGroup
            // 
            this.layoutControlItemGroup.Control = this.cmbItemGroup;
            this.layoutControlItemGroup.CustomizationFormText = "Grupa wyrobów";
            this.layoutControlItemGroup.Location = new System.Drawing.Point(308, 144);
            this.layoutControlItemGroup.Name = "layoutControlItemGroup";
            this.layoutControlItemGroup.Size = new System.Drawing.Size(243, 24);
            this.layoutControlItemGroup.Text = "Grupa wyrobów";
            this.layoutControlItemGroup.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.traceabilityCheckEdit;
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 144);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(307, 24);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // layoutControlItemWeight
            // 
            this.layoutControlItemWeight.Control = this.txtWeight;
            this.layoutControlItemWeight.CustomizationFormText = "Waga";
            this.layoutControlItemWeight.Location = new System.Drawing.Point(0, 120);
            this.layoutControlItemWeight.Name = "layoutControlItemWeight";
            this.layoutControlItemWeight.Size = new System.Drawing.Size(307, 24);
            this.layoutControlItemWeight.Text = "Waga";
            this.layoutControlItemWeight.TextSize = new System.Drawing.Size(104, 13);
            // 
            // layoutControlItemSerialNumbers
            // 
            this.layoutControlItemSerialNumbers.Control = this.chkSerialNumbers;
            this.layoutControlItemSerialNumbers.CustomizationFormText = "layoutControlItem15";
            this.layoutControlItemSerialNumbers.Location = new System.Drawing.Point(308, 0);
            this.layoutControlItemSerialNumbers.Name = "layoutControlItemSerialNumbers";
            this.layoutControlItemSerialNumbers.Size = new System.Drawing.Size(243, 24);
            this.layoutControlItemSerialNumbers.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemSerialNumbers.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.reservationOfOrderDeliveryNumberCheckEdit;
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 168);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(551, 24);
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // tpReceipts
            // 
            this.tpReceipts.CustomizationFormText = "Technologie";
            this.tpReceipts.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem22});
            this.tpReceipts.Location = new System.Drawing.Point(0, 0);
            this.tpReceipts.Name = "tpReceipts";
            this.tpReceipts.Size = new System.Drawing.Size(1149, 488);
            this.tpReceipts.Text = "Technologie";
            // 
            // layoutControlItem22
            // 
            this.layoutControlItem22.Control = this.grdReceipts;
            this.layoutControlItem22.CustomizationFormText = "layoutControlItem22";
            this.layoutControlItem22.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem22.Name = "layoutControlItem22";
            this.layoutControlItem22.Size = new System.Drawing.Size(1149, 488);
            this.layoutControlItem22.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem22.TextVisible = false;
            // 
            // tpReceiptBOMs
            // 
            this.tpReceiptBOMs.CustomizationFormText = "Składniki technologii";
            this.tpReceiptBOMs.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem23});
            this.tpReceiptBOMs.Location = new System.Drawing.Point(0, 0);
            this.tpReceiptBOMs.Name = "tpReceiptBOMs";
            this.tpReceiptBOMs.Size = new System.Drawing.Size(1149, 488);
            this.tpReceiptBOMs.Text = "Składniki technologii";
            // 
            // layoutControlItem23
            // 
            this.layoutControlItem23.Control = this.grdReceiptBOMs;
            this.layoutControlItem23.CustomizationFormText = "layoutControlItem23";
            this.layoutControlItem23.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem23.Name = "layoutControlItem23";
            this.layoutControlItem23.Size = new System.Drawing.Size(1149, 488);
            this.layoutControlItem23.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem23.TextVisible = false;
            // 
            // tpOrders
            // 
            this.tpOrders.CustomizationFormText = "Historia zleceń";
            this.tpOrders.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem24});
            this.tpOrders.Location = new System.Drawing.Point(0, 0);
            this.tpOrders.Name = "tpOrders";
            this.tpOrders.Size = new System.Drawing.Size(1149, 488);
            this.tpOrders.Text = "Historia zleceń";
            // 
            // layoutControlItem24
            // 
            this.layoutControlItem24.Control = this.grdOrders;
            this.layoutControlItem24.CustomizationFormText = "layoutControlItem24";
            this.layoutControlItem24.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem24.Name = "layoutControlItem24";
            this.layoutControlItem24.Size = new System.Drawing.Size(1149, 488);
            this.layoutControlItem24.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem24.TextVisible = false;
            // 
            // layoutControlHistory
            // 
            this.layoutControlHistory.CustomizationFormText = "Historia cen";
            this.layoutControlHistory.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem5});
            this.layoutControlHistory.Location = new System.Drawing.Point(0, 0);
            this.layoutControlHistory.Name = "layoutControlHistory";
            this.layoutControlHistory.Size = new System.Drawing.Size(1149, 488);
            this.layoutControlHistory.Text = "Historia cen";
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.ChartControl1;
            this.layoutControlItem5.CustomizationFormText = "layoutControlItem5";
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(1149, 488);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // tpSaleOrders
            // 
            this.tpSaleOrders.CustomizationFormText = "Zamówienia";
            this.tpSaleOrders.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem25});
            this.tpSaleOrders.Location = new System.Drawing.Point(0, 0);
            this.tpSaleOrders.Name = "tpSaleOrders";
            this.tpSaleOrders.Size = new System.Drawing.Size(1149, 488);
            this.tpSaleOrders.Text = "Zamówienia";
            this.tpSaleOrders.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItem25
            // 
            this.layoutControlItem25.Control = this.grdSalesOrders;
            this.layoutControlItem25.CustomizationFormText = "layoutControlItem25";
            this.layoutControlItem25.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem25.Name = "layoutControlItem25";
            this.layoutControlItem25.Size = new System.Drawing.Size(1149, 488);
            this.layoutControlItem25.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem25.TextVisible = false;
            // 
            // tpClassificationsProduct
            // 
            this.tpClassificationsProduct.CustomizationFormText = "Wymiary analityczne";
            this.tpClassificationsProduct.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2});
            this.tpClassificationsProduct.Location = new System.Drawing.Point(0, 0);
            this.tpClassificationsProduct.Name = "tpClassificationsProduct";
            this.tpClassificationsProduct.Size = new System.Drawing.Size(1149, 488);
            this.tpClassificationsProduct.Text = "Wymiary analityczne";
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.gcClassyficationsProduct;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(1149, 488);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // cmbNumerationType
            // 
            this.cmbNumerationType.Location = new System.Drawing.Point(1034, 152);
            this.cmbNumerationType.MenuManager = this.RibbonControlDoc;
            this.cmbNumerationType.Name = "cmbNumerationType";
            this.cmbNumerationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbNumerationType.Properties.NullText = "";
            this.cmbNumerationType.Properties.PopupSizeable = false;
            this.cmbNumerationType.Size = new System.Drawing.Size(123, 20);
            this.cmbNumerationType.StyleController = this.layoutControlMain;
            this.cmbNumerationType.TabIndex = 13;
            // 
            // frmItemCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1197, 617);
            this.IconOptions.ShowIcon = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmItemCard";
            this.Text = "Kartoteka towarowa";
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControlDoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).EndInit();
            this.layoutControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcClassyficationsProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvClassyficationsProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbItemGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSalesOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSalesOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdReceiptBOMs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReceiptBOMs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdReceipts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReceipts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbQTYPrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDefaultReceipt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLotNumbers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSequencePattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSerialNumbers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVolume.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(regressionLine1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(splineSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDeliveryDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUoM.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBarcode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSupplierID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckActive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.traceabilityCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reservationOfOrderDeliveryNumberCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabGroupMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.controlGroupData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlSupplierCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSequencePattern)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYPrecision)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemLotNumbers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemDeliveryDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSerialNumbers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpReceipts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpReceiptBOMs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpSaleOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem25)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpClassificationsProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbNumerationType.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
