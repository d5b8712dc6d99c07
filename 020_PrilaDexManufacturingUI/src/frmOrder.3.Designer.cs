using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using PrilaDex.Manufacturing.UIBase.Dictionary;
using PrilaDex.Manufacturing.UIBase.PlanSprint;
using PrilaDex.Manufacturing.UI.UITemplates;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using KSGanttDLL;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmOrder : UIBaseDoc
    {
        public void InitializeComponent()
        {
            FormResourceManager resources = new FormResourceManager(typeof(frmOrder));
            layoutControlMain = new LayoutControl();
            cmbPriority = new LookUpEdit();
            txtMainProduct = new TextEdit();
            cmbMaterialFlushMethod = new LookUpEdit();
            ChartOperations = new ChartControl();
            chartMaterials = new ChartControl();
            grdPlanDemands = new GridControl();
            gvPlanDemands = new GridView();
            panelControl6 = new PanelControl();
            grdDeliveryNumber = new GridControl();
            gvDeliveryNumber = new GridView();
            standaloneBarDockControlDeliveryNumber = new StandaloneBarDockControl();
            panelControl5 = new PanelControl();
            grdStockDocs = new GridControl();
            gvStockDocs = new GridView();
            standaloneBarDockControlInventory = new StandaloneBarDockControl();
            panelControl4 = new PanelControl();
            grdTrash = new GridControl();
            gvTrash = new GridView();
            standaloneBarDockControlTrash = new StandaloneBarDockControl();
            panelControl3 = new PanelControl();
            grdCosts = new GridControl();
            gvCosts = new GridView();
            standaloneBarDockControlCosts = new StandaloneBarDockControl();
            panelControl2 = new PanelControl();
            splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            grdOperations = new GridControl();
            gvOperations = new GridView();
            splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
            grdRelations = new GridControl();
            gvRelations = new GridView();
            grdMachines = new GridControl();
            gvMachines = new GridView();
            standaloneBarDockControlOperations = new StandaloneBarDockControl();
            panelControl1 = new PanelControl();
            grdMaterials = new GridControl();
            gvMaterials = new GridView();
            standaloneBarDockControlBOM = new StandaloneBarDockControl();
            splitContainerControl3 = new DevExpress.XtraEditors.SplitContainerControl();
            grdJobs = new GridControl();
            gvJobs = new GridView();
            standaloneBarDockControlJobs = new StandaloneBarDockControl();
            grdStartedOperation = new GridControl();
            gvStartedOperation = new GridView();
            txtHeaderReceiptCode = new ButtonEdit();
            txtHeaderQTYTrash = new TextEdit();
            txtHeaderQTYAll = new TextEdit();
            txtCreatedBy = new TextEdit();
            txtLotSize = new TextEdit();
            dpPeriod = new DateEdit();
            cmbPriceCalculateType = new LookUpEdit();
            txtHeaderQTYProduced = new TextEdit();
            txtHeaderQTYPlaned = new TextEdit();
            cmbMFOrderStatus = new LookUpEdit();
            dtDateStop = new DateEdit();
            dtDateStart = new DateEdit();
            txtComments = new MemoExEdit();
            dtCreateDate = new DateEdit();
            cmbOrderType = new LookUpEdit();
            txtFullNumber = new TextEdit();
            cmbHeaderDestSiteID = new LookUpEdit();
            dtDueDate = new DateEdit();
            txtHeaderItemCode = new TextEdit();
            txtHeaderItemName = new TextEdit();
            txtMainOrder = new ButtonEdit();
            txtParentOrderLineID = new ButtonEdit();
            txtPlanningID = new ButtonEdit();
            textEditDestSiteCode = new TextEdit();
            textHeaderUoM = new TextEdit();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlGroupProduct = new LayoutControlGroup();
            layoutControlItemHeaderReceiptCode = new LayoutControlItem();
            layoutControlItem6 = new LayoutControlItem();
            layoutControlItemHeaderItemCode = new LayoutControlItem();
            layoutControlGroupOrder = new LayoutControlGroup();
            layoutControlItemFullNumber = new LayoutControlItem();
            layoutControlItemDueDate = new LayoutControlItem();
            layoutControlItemOrderType = new LayoutControlItem();
            layoutControlItemHeaderQTYProduced = new LayoutControlItem();
            layoutControlItemHeaderQTYPlaned = new LayoutControlItem();
            layoutControlItemHeaderDestSiteID = new LayoutControlItem();
            layoutControlItemMFOrderStatus = new LayoutControlItem();
            layoutControlItemCreatedBy = new LayoutControlItem();
            simpleSeparator3 = new SimpleSeparator();
            emptySpaceItem2 = new EmptySpaceItem();
            layoutControlDestSiteCode = new LayoutControlItem();
            tabbedControlGroupPositions = new TabbedControlGroup();
            layoutControlOrderParams = new LayoutControlGroup();
            AdditionalFieldsGroup = new LayoutControlGroup();
            layoutControlGroupQTY = new LayoutControlGroup();
            layoutControlItemHeaderQTYAll = new LayoutControlItem();
            layoutControlItemHeaderQTYTrash = new LayoutControlItem();
            layoutControlItemHeaderUoM = new LayoutControlItem();
            layoutControlGroupGlobalInfo = new LayoutControlGroup();
            layoutControlItemPlanningID = new LayoutControlItem();
            layoutControlItemParentOrderLineID = new LayoutControlItem();
            layoutControlItemComments = new LayoutControlItem();
            layoutControlItemPriceCalculateType = new LayoutControlItem();
            layoutControlItemMaterialFlushMethod = new LayoutControlItem();
            layoutControlItemMainProduct = new LayoutControlItem();
            layoutControlItemMainOrder = new LayoutControlItem();
            simpleSeparator1 = new SimpleSeparator();
            layoutControlItemPriority = new LayoutControlItem();
            layoutControlGroupOrdersAndPlansItem = new LayoutControlGroup();
            layoutControlItem30 = new LayoutControlItem();
            layoutControlGroupDeadline = new LayoutControlGroup();
            layoutControlItemCreateDate = new LayoutControlItem();
            layoutControlItemDateStart = new LayoutControlItem();
            layoutControlItemDateStop = new LayoutControlItem();
            layoutControlItemPeriod = new LayoutControlItem();
            layoutControlItemLotSize = new LayoutControlItem();
            tpOperations = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
            tpMaterials = new LayoutControlGroup();
            layoutControlItem24 = new LayoutControlItem();
            tpCosts = new LayoutControlGroup();
            layoutControlItem26 = new LayoutControlItem();
            tpTrash = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem27 = new DevExpress.XtraLayout.LayoutControlItem();
            tpDeliveryNumber = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem33 = new DevExpress.XtraLayout.LayoutControlItem();
            tpStockDocs = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem28 = new DevExpress.XtraLayout.LayoutControlItem();
            tpJobs = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem29 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlGroup6 = new LayoutControlGroup();
            tabbedControlGroup2 = new TabbedControlGroup();
            layoutControlGroup11 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem31 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlGroup12 = new LayoutControlGroup();
            layoutControlItem32 = new LayoutControlItem();
            tbAttachments = new DevExpress.XtraLayout.LayoutControlGroup();
            Root1 = new DevExpress.XtraLayout.LayoutControlGroup();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            BarBOM = new Bar();
            BarCosts = new Bar();
            BarTrash = new Bar();
            BarDeliveryNumber = new Bar();
            BarJobs = new Bar();
            bar3 = new Bar();
            bar1 = new Bar();
            barButtonItem1 = new BarButtonItem();
            barButtonItem2 = new BarButtonItem();
            standaloneBarDockControlReceiptOperation = new StandaloneBarDockControl();
            bar2 = new Bar();
            barButtonItem3 = new BarButtonItem();
            barButtonItem4 = new BarButtonItem();
            standaloneBarDockControlRelations = new StandaloneBarDockControl();
            bar4 = new Bar();
            barButtonItem5 = new BarButtonItem();
            barEditItem1 = new BarEditItem();
            repositoryItemButtonEdit1 = new RepositoryItemButtonEdit();
            barButtonItem6 = new BarButtonItem();
            barButtonItem7 = new BarButtonItem();
            standaloneBarDockControl1 = new StandaloneBarDockControl();
            bar5 = new Bar();
            barButtonItem8 = new BarButtonItem();
            barEditItem2 = new BarEditItem();
            repositoryItemButtonEdit2 = new RepositoryItemButtonEdit();
            barButtonItem9 = new BarButtonItem();
            standaloneBarDockControl2 = new StandaloneBarDockControl();
            bar6 = new Bar();
            barButtonItem10 = new BarButtonItem();
            barButtonItem11 = new BarButtonItem();
            standaloneBarDockControl3 = new StandaloneBarDockControl();
            barEditItem3 = new BarEditItem();
            repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            BarOperations = new Bar();
            gvDeliveryInfo = new GridView();
            ((System.ComponentModel.ISupportInitialize)this.uow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.UserPanel).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.layoutControlMain).BeginInit();
            this.layoutControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cmbPriority.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtMainProduct.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbMaterialFlushMethod.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ChartOperations).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chartMaterials).BeginInit();
            ((System.ComponentModel.ISupportInitialize)grdPlanDemands).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvPlanDemands).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl6).BeginInit();
            panelControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdDeliveryNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvDeliveryNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl5).BeginInit();
            panelControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdStockDocs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvStockDocs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvDeliveryInfo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl4).BeginInit();
            panelControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdTrash).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvTrash).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl3).BeginInit();
            panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdCosts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvCosts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl2).BeginInit();
            panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl1.Panel1).BeginInit();
            splitContainerControl1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl1.Panel2).BeginInit();
            splitContainerControl1.Panel2.SuspendLayout();
            splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdOperations).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvOperations).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2.Panel1).BeginInit();
            splitContainerControl2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2.Panel2).BeginInit();
            splitContainerControl2.Panel2.SuspendLayout();
            splitContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdRelations).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvRelations).BeginInit();
            ((System.ComponentModel.ISupportInitialize)grdMachines).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvMachines).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdMaterials).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvMaterials).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl3.Panel1).BeginInit();
            splitContainerControl3.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl3.Panel2).BeginInit();
            splitContainerControl3.Panel2.SuspendLayout();
            splitContainerControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdJobs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvJobs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)grdStartedOperation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gvStartedOperation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtHeaderReceiptCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtHeaderQTYTrash.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtHeaderQTYAll.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dpPeriod.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dpPeriod.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbPriceCalculateType.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtHeaderQTYProduced.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtHeaderQTYPlaned.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtCreatedBy.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtLotSize.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbMFOrderStatus.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtDateStop.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtDateStop.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtDateStart.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtDateStart.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtComments.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtCreateDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtCreateDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbOrderType.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtFullNumber.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbHeaderDestSiteID.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtDueDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtDueDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtHeaderItemCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtHeaderItemName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtMainOrder.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtParentOrderLineID.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtPlanningID.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditDestSiteCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textHeaderUoM.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroupProduct).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemHeaderReceiptCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemHeaderItemCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroupOrder).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemFullNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemDueDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemOrderType).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemHeaderQTYProduced).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemHeaderQTYPlaned).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemHeaderDestSiteID).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemMFOrderStatus).BeginInit();
            ((System.ComponentModel.ISupportInitialize)simpleSeparator3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlDestSiteCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tabbedControlGroupPositions).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlOrderParams).BeginInit();
            ((System.ComponentModel.ISupportInitialize)AdditionalFieldsGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroupQTY).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemHeaderQTYAll).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemHeaderQTYTrash).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemHeaderUoM).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroupGlobalInfo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemPlanningID).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemParentOrderLineID).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemComments).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemPriceCalculateType).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemMaterialFlushMethod).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemLotSize).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemMainProduct).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemMainOrder).BeginInit();
            ((System.ComponentModel.ISupportInitialize)simpleSeparator1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemPriority).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroupOrdersAndPlansItem).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem30).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroupDeadline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemCreateDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemDateStart).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemDateStop).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemPeriod).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemCreatedBy).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tpOperations).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem25).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tpMaterials).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem24).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tpCosts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem26).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tpTrash).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem27).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tpDeliveryNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem33).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tpStockDocs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem28).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tpJobs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem29).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tabbedControlGroup2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup11).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem31).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup12).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem32).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tbAttachments).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonEdit2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            this.SuspendLayout();
            // 
            // BarManagerDoc
            // 
            this.BarManagerDoc.AllowCustomization = false;
            this.BarManagerDoc.AllowMoveBarOnToolbar = false;
            this.BarManagerDoc.AllowQuickCustomization = false;
            this.BarManagerDoc.AllowShowToolbarsPopup = false;
            this.BarManagerDoc.Bars.AddRange(new Bar[] {
            this.BarBOM,
            this.BarCosts,
            this.BarTrash,
            this.BarDeliveryNumber,
            this.BarJobs,
            this.bar3,
            this.BarOperations});
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlJobs);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlInventory);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlTrash);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlDeliveryNumber);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlCosts);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlOperations);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlBOM);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlReceiptOperation);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlRelations);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControl1);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControl2);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControl3);
            this.BarManagerDoc.MaxItemId = 20;
            // 
            // UserPanel
            // 
            this.UserPanel.Controls.Add(this.layoutControlMain);
            this.UserPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.UserPanel.Size = new System.Drawing.Size(976, 683);
            // 
            // layoutControlMain
            // 
            this.layoutControlMain.AllowCustomization = false;
            this.layoutControlMain.Controls.Add(this.cmbPriority);
            this.layoutControlMain.Controls.Add(this.txtMainProduct);
            this.layoutControlMain.Controls.Add(this.cmbMaterialFlushMethod);
            this.layoutControlMain.Controls.Add(this.ChartOperations);
            this.layoutControlMain.Controls.Add(this.chartMaterials);
            this.layoutControlMain.Controls.Add(this.grdPlanDemands);
            this.layoutControlMain.Controls.Add(this.panelControl6);
            this.layoutControlMain.Controls.Add(this.panelControl5);
            this.layoutControlMain.Controls.Add(this.panelControl4);
            this.layoutControlMain.Controls.Add(this.panelControl3);
            this.layoutControlMain.Controls.Add(this.panelControl2);
            this.layoutControlMain.Controls.Add(this.panelControl1);
            this.layoutControlMain.Controls.Add(this.splitContainerControl3);
            this.layoutControlMain.Controls.Add(this.txtHeaderReceiptCode);
            this.layoutControlMain.Controls.Add(this.txtHeaderQTYTrash);
            this.layoutControlMain.Controls.Add(this.txtHeaderQTYAll);
            this.layoutControlMain.Controls.Add(this.txtCreatedBy);
            this.layoutControlMain.Controls.Add(this.txtLotSize);
            this.layoutControlMain.Controls.Add(this.dpPeriod);
            this.layoutControlMain.Controls.Add(this.cmbPriceCalculateType);
            this.layoutControlMain.Controls.Add(this.txtHeaderQTYProduced);
            this.layoutControlMain.Controls.Add(this.txtHeaderQTYPlaned);
            this.layoutControlMain.Controls.Add(this.cmbMFOrderStatus);
            this.layoutControlMain.Controls.Add(this.dtDateStop);
            this.layoutControlMain.Controls.Add(this.dtDateStart);
            this.layoutControlMain.Controls.Add(this.txtComments);
            this.layoutControlMain.Controls.Add(this.dtCreateDate);
            this.layoutControlMain.Controls.Add(this.cmbOrderType);
            this.layoutControlMain.Controls.Add(this.txtFullNumber);
            this.layoutControlMain.Controls.Add(this.cmbHeaderDestSiteID);
            this.layoutControlMain.Controls.Add(this.dtDueDate);
            this.layoutControlMain.Controls.Add(this.txtHeaderItemCode);
            this.layoutControlMain.Controls.Add(this.txtHeaderItemName);
            this.layoutControlMain.Controls.Add(this.txtMainOrder);
            this.layoutControlMain.Controls.Add(this.txtParentOrderLineID);
            this.layoutControlMain.Controls.Add(this.txtPlanningID);
            this.layoutControlMain.Controls.Add(this.textEditDestSiteCode);
            this.layoutControlMain.Controls.Add(this.textHeaderUoM);
            this.layoutControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlMain.Location = new System.Drawing.Point(2, 2);
            this.layoutControlMain.Name = "layoutControlMain";
            this.layoutControlMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(948, 312, 250, 350);
            this.layoutControlMain.OptionsView.UseDefaultDragAndDropRendering = false;
            this.layoutControlMain.Root = this.layoutControlGroup1;
            this.layoutControlMain.Size = new System.Drawing.Size(972, 679);
            this.layoutControlMain.TabIndex = 0;
            this.layoutControlMain.Text = "layoutControl1";
            // 
            // cmbPriority
            // 
            this.cmbPriority.Location = new System.Drawing.Point(129, 124);
            this.cmbPriority.MenuManager = this.BarManagerDoc;
            this.cmbPriority.Name = "cmbPriority";
            this.cmbPriority.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.cmbPriority.Properties.Appearance.Options.UseFont = true;
            this.cmbPriority.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPriority.Size = new System.Drawing.Size(192, 20);
            this.cmbPriority.StyleController = this.layoutControlMain;
            this.cmbPriority.TabIndex = 65;
            // 
            // txtMainProduct
            // 
            this.txtMainProduct.Location = new System.Drawing.Point(129, 220);
            this.txtMainProduct.MenuManager = this.BarManagerDoc;
            this.txtMainProduct.Name = "txtMainProduct";
            this.txtMainProduct.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic);
            this.txtMainProduct.Properties.Appearance.Options.UseFont = true;
            this.txtMainProduct.Properties.ReadOnly = true;
            this.txtMainProduct.Size = new System.Drawing.Size(192, 20);
            this.txtMainProduct.StyleController = this.layoutControlMain;
            this.txtMainProduct.TabIndex = 63;
            // 
            // cmbMaterialFlushMethod
            // 
            this.cmbMaterialFlushMethod.Location = new System.Drawing.Point(129, 293);
            this.cmbMaterialFlushMethod.MenuManager = this.BarManagerDoc;
            this.cmbMaterialFlushMethod.Name = "cmbMaterialFlushMethod";
            this.cmbMaterialFlushMethod.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.cmbMaterialFlushMethod.Properties.Appearance.ForeColor = System.Drawing.Color.Red;
            this.cmbMaterialFlushMethod.Properties.Appearance.Options.UseFont = true;
            this.cmbMaterialFlushMethod.Properties.Appearance.Options.UseForeColor = true;
            this.cmbMaterialFlushMethod.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbMaterialFlushMethod.Size = new System.Drawing.Size(192, 20);
            this.cmbMaterialFlushMethod.StyleController = this.layoutControlMain;
            this.cmbMaterialFlushMethod.TabIndex = 62;
            // 
            // ChartOperations
            // 
            this.ChartOperations.AppearanceNameSerializable = "Nature Colors";
            this.ChartOperations.Legend.Name = "Default Legend";
            this.ChartOperations.Location = new System.Drawing.Point(36, 126);
            this.ChartOperations.Name = "ChartOperations";
            this.ChartOperations.SeriesSerializable = new Series[0];
            this.ChartOperations.Size = new System.Drawing.Size(883, 517);
            this.ChartOperations.TabIndex = 9;
            // 
            // chartMaterials
            // 
            this.chartMaterials.AppearanceNameSerializable = "Pastel Kit";
            this.chartMaterials.Legend.Name = "Default Legend";
            this.chartMaterials.Location = new System.Drawing.Point(36, 126);
            this.chartMaterials.Name = "chartMaterials";
            this.chartMaterials.SeriesSerializable = new Series[0];
            this.chartMaterials.Size = new System.Drawing.Size(883, 517);
            this.chartMaterials.TabIndex = 9;
            // 
            // grdPlanDemands
            // 
            this.grdPlanDemands.Location = new System.Drawing.Point(614, 124);
            this.grdPlanDemands.MainView = this.gvPlanDemands;
            this.grdPlanDemands.MenuManager = this.BarManagerDoc;
            this.grdPlanDemands.Name = "grdPlanDemands";
            this.grdPlanDemands.Size = new System.Drawing.Size(305, 519);
            this.grdPlanDemands.TabIndex = 61;
            this.grdPlanDemands.ViewCollection.AddRange(new BaseView[] {
            this.gvPlanDemands});
            // 
            // gvPlanDemands
            // 
            this.gvPlanDemands.GridControl = this.grdPlanDemands;
            this.gvPlanDemands.Name = "gvPlanDemands";
            // 
            // panelControl6
            // 
            this.panelControl6.Controls.Add(this.grdDeliveryNumber);
            this.panelControl6.Controls.Add(this.standaloneBarDockControlDeliveryNumber);
            this.panelControl6.Location = new System.Drawing.Point(24, 91);
            this.panelControl6.Name = "panelControl6";
            this.panelControl6.Size = new System.Drawing.Size(907, 564);
            this.panelControl6.TabIndex = 58;
            // 
            // grdDeliveryNumber
            // 
            this.grdDeliveryNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdDeliveryNumber.Location = new System.Drawing.Point(2, 22);
            this.grdDeliveryNumber.MainView = this.gvDeliveryNumber;
            this.grdDeliveryNumber.MenuManager = this.BarManagerDoc;
            this.grdDeliveryNumber.Name = "grdDeliveryNumber";
            this.grdDeliveryNumber.Size = new System.Drawing.Size(903, 540);
            this.grdDeliveryNumber.TabIndex = 27;
            this.grdDeliveryNumber.ViewCollection.AddRange(new BaseView[] {
            this.gvDeliveryNumber});
            // 
            // gvDeliveryNumber
            // 
            this.gvDeliveryNumber.GridControl = this.grdDeliveryNumber;
            this.gvDeliveryNumber.Name = "gvDeliveryNumber";
            // 
            // standaloneBarDockControlDeliveryNumber
            // 
            this.standaloneBarDockControlDeliveryNumber.AutoSize = true;
            this.standaloneBarDockControlDeliveryNumber.CausesValidation = false;
            this.standaloneBarDockControlDeliveryNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlDeliveryNumber.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlDeliveryNumber.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlDeliveryNumber.Name = "standaloneBarDockControlDeliveryNumber";
            this.standaloneBarDockControlDeliveryNumber.Size = new System.Drawing.Size(903, 20);
            this.standaloneBarDockControlDeliveryNumber.Text = "standaloneBarDockControl2";
            // 
            // panelControl5
            // 
            this.panelControl5.Controls.Add(this.grdStockDocs);
            this.panelControl5.Controls.Add(this.standaloneBarDockControlInventory);
            this.panelControl5.Location = new System.Drawing.Point(24, 91);
            this.panelControl5.Name = "panelControl5";
            this.panelControl5.Size = new System.Drawing.Size(907, 564);
            this.panelControl5.TabIndex = 59;
            // 
            // grdStockDocs
            // 
            this.gvDeliveryInfo.GridControl = grdStockDocs;
            this.gvDeliveryInfo.Name = "gvDeliveryInfo";
            this.gvDeliveryInfo.OptionsSelection.MultiSelect = true;
            this.gvDeliveryInfo.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gvDeliveryInfo.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
            this.gvDeliveryInfo.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            this.grdStockDocs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdStockDocs.Location = new System.Drawing.Point(2, 22);
            this.grdStockDocs.MainView = this.gvStockDocs;
            this.grdStockDocs.MenuManager = this.BarManagerDoc;
            this.grdStockDocs.Name = "grdStockDocs";
            this.grdStockDocs.Size = new System.Drawing.Size(903, 540);
            this.grdStockDocs.TabIndex = 3;
            this.grdStockDocs.ViewCollection.AddRange(new BaseView[] {
            this.gvStockDocs,
            this.gvDeliveryInfo});
            // 
            // gvStockDocs
            // 
            this.gvStockDocs.GridControl = this.grdStockDocs;
            this.gvStockDocs.Name = "gvStockDocs";
            // 
            // standaloneBarDockControlInventory
            // 
            this.standaloneBarDockControlInventory.AutoSize = true;
            this.standaloneBarDockControlInventory.CausesValidation = false;
            this.standaloneBarDockControlInventory.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlInventory.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlInventory.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlInventory.Name = "standaloneBarDockControlInventory";
            this.standaloneBarDockControlInventory.Size = new System.Drawing.Size(903, 20);
            this.standaloneBarDockControlInventory.Text = "standaloneBarDockControl1";
            // 
            // panelControl4
            // 
            this.panelControl4.Controls.Add(this.grdTrash);
            this.panelControl4.Controls.Add(this.standaloneBarDockControlTrash);
            this.panelControl4.Location = new System.Drawing.Point(24, 91);
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new System.Drawing.Size(907, 564);
            this.panelControl4.TabIndex = 58;
            // 
            // grdTrash
            // 
            this.grdTrash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdTrash.Location = new System.Drawing.Point(2, 22);
            this.grdTrash.MainView = this.gvTrash;
            this.grdTrash.MenuManager = this.BarManagerDoc;
            this.grdTrash.Name = "grdTrash";
            this.grdTrash.Size = new System.Drawing.Size(903, 540);
            this.grdTrash.TabIndex = 27;
            this.grdTrash.ViewCollection.AddRange(new BaseView[] {
            this.gvTrash});
            // 
            // gvTrash
            // 
            this.gvTrash.GridControl = this.grdTrash;
            this.gvTrash.Name = "gvTrash";
            // 
            // standaloneBarDockControlTrash
            // 
            this.standaloneBarDockControlTrash.AutoSize = true;
            this.standaloneBarDockControlTrash.CausesValidation = false;
            this.standaloneBarDockControlTrash.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlTrash.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlTrash.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlTrash.Name = "standaloneBarDockControlTrash";
            this.standaloneBarDockControlTrash.Size = new System.Drawing.Size(903, 20);
            this.standaloneBarDockControlTrash.Text = "standaloneBarDockControl1";
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.grdCosts);
            this.panelControl3.Controls.Add(this.standaloneBarDockControlCosts);
            this.panelControl3.Location = new System.Drawing.Point(24, 91);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(907, 564);
            this.panelControl3.TabIndex = 57;
            // 
            // grdCosts
            // 
            this.grdCosts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdCosts.Location = new System.Drawing.Point(2, 22);
            this.grdCosts.MainView = this.gvCosts;
            this.grdCosts.Name = "grdCosts";
            this.grdCosts.Size = new System.Drawing.Size(903, 540);
            this.grdCosts.TabIndex = 29;
            this.grdCosts.ViewCollection.AddRange(new BaseView[] {
            this.gvCosts});
            // 
            // gvCosts
            // 
            this.gvCosts.ActiveFilterEnabled = false;
            this.gvCosts.GridControl = this.grdCosts;
            this.gvCosts.Name = "gvCosts";
            // 
            // standaloneBarDockControlCosts
            // 
            this.standaloneBarDockControlCosts.AutoSize = true;
            this.standaloneBarDockControlCosts.CausesValidation = false;
            this.standaloneBarDockControlCosts.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlCosts.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlCosts.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlCosts.Name = "standaloneBarDockControlCosts";
            this.standaloneBarDockControlCosts.Size = new System.Drawing.Size(903, 20);
            this.standaloneBarDockControlCosts.Text = "standaloneBarDockControl1";
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.splitContainerControl1);
            this.panelControl2.Controls.Add(this.standaloneBarDockControlOperations);
            this.panelControl2.Location = new System.Drawing.Point(24, 91);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(907, 564);
            this.panelControl2.TabIndex = 56;
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(2, 34);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.SplitterPosition = 314;
            this.splitContainerControl1.TabIndex = 33;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.grdOperations);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.splitContainerControl2);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(903, 528);
            // 
            // grdOperations
            // 
            this.grdOperations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdOperations.Location = new System.Drawing.Point(0, 0);
            this.grdOperations.MainView = this.gvOperations;
            this.grdOperations.MenuManager = this.BarManagerDoc;
            this.grdOperations.Name = "grdOperations";
            this.grdOperations.Size = new System.Drawing.Size(903, 314);
            this.grdOperations.TabIndex = 31;
            this.grdOperations.ViewCollection.AddRange(new BaseView[] {
            this.gvOperations});
            // 
            // gvOperations
            // 
            this.gvOperations.GridControl = this.grdOperations;
            this.gvOperations.Name = "gvOperations";
            // 
            // splitContainerControl2
            // 
            this.splitContainerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl2.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl2.Name = "splitContainerControl2";
            this.splitContainerControl2.SplitterPosition = 413;
            this.splitContainerControl2.TabIndex = 0;
            this.splitContainerControl2.Text = "splitContainerControl2";
            // 
            // splitContainerControl2.Panel1
            // 
            this.splitContainerControl2.Panel1.Controls.Add(this.grdRelations);
            this.splitContainerControl2.Panel1.Text = "Panel1";
            // 
            // splitContainerControl2.Panel2
            // 
            this.splitContainerControl2.Panel2.Controls.Add(this.grdMachines);
            this.splitContainerControl2.Panel2.Text = "Panel2";
            this.splitContainerControl2.Size = new System.Drawing.Size(903, 204);
            // 
            // grdRelations
            // 
            this.grdRelations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdRelations.Location = new System.Drawing.Point(0, 0);
            this.grdRelations.MainView = this.gvRelations;
            this.grdRelations.MenuManager = this.BarManagerDoc;
            this.grdRelations.Name = "grdRelations";
            this.grdRelations.Size = new System.Drawing.Size(413, 204);
            this.grdRelations.TabIndex = 0;
            this.grdRelations.ViewCollection.AddRange(new BaseView[] {
            this.gvRelations});
            // 
            // gvRelations
            // 
            this.gvRelations.GridControl = this.grdRelations;
            this.gvRelations.Name = "gvRelations";
            // 
            // grdMachines
            // 
            this.grdMachines.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMachines.Location = new System.Drawing.Point(0, 0);
            this.grdMachines.MainView = this.gvMachines;
            this.grdMachines.MenuManager = this.BarManagerDoc;
            this.grdMachines.Name = "grdMachines";
            this.grdMachines.Size = new System.Drawing.Size(480, 204);
            this.grdMachines.TabIndex = 30;
            this.grdMachines.ViewCollection.AddRange(new BaseView[] {this.gvMachines});
            // 
            // gvMachines
            // 
            this.gvMachines.GridControl = this.grdMachines;
            this.gvMachines.Name = "gvMachines";
            // 
            // standaloneBarDockControlOperations
            // 
            this.standaloneBarDockControlOperations.CausesValidation = false;
            this.standaloneBarDockControlOperations.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlOperations.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlOperations.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlOperations.Name = "standaloneBarDockControlOperations";
            this.standaloneBarDockControlOperations.Size = new System.Drawing.Size(903, 32);
            this.standaloneBarDockControlOperations.Text = "standaloneBarDockControl1";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.grdMaterials);
            this.panelControl1.Controls.Add(this.standaloneBarDockControlBOM);
            this.panelControl1.Location = new System.Drawing.Point(24, 91);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(907, 564);
            this.panelControl1.TabIndex = 55;
            // 
            // grdMaterials
            // 
            this.grdMaterials.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMaterials.Location = new System.Drawing.Point(2, 22);
            this.grdMaterials.MainView = this.gvMaterials;
            this.grdMaterials.MenuManager = this.BarManagerDoc;
            this.grdMaterials.Name = "grdMaterials";
            this.grdMaterials.Size = new System.Drawing.Size(903, 540);
            this.grdMaterials.TabIndex = 25;
            this.grdMaterials.ViewCollection.AddRange(new BaseView[] {
            this.gvMaterials});
            // 
            // gvMaterials
            // 
            this.gvMaterials.GridControl = this.grdMaterials;
            this.gvMaterials.Name = "gvMaterials";
            this.gvMaterials.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GvMaterials_FocusedRowChanged);
            // 
            // standaloneBarDockControlBOM
            // 
            this.standaloneBarDockControlBOM.AutoSize = true;
            this.standaloneBarDockControlBOM.CausesValidation = false;
            this.standaloneBarDockControlBOM.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlBOM.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlBOM.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlBOM.Name = "standaloneBarDockControlBOM";
            this.standaloneBarDockControlBOM.Size = new System.Drawing.Size(903, 20);
            this.standaloneBarDockControlBOM.Text = "standaloneBarDockControl1";
            // 
            // splitContainerControl3
            // 
            this.splitContainerControl3.Horizontal = false;
            this.splitContainerControl3.Location = new System.Drawing.Point(24, 91);
            this.splitContainerControl3.Name = "splitContainerControl3";
            this.splitContainerControl3.SplitterPosition = 281;
            this.splitContainerControl3.TabIndex = 1;
            this.splitContainerControl3.Text = "splitContainerControl3";
            // 
            // splitContainerControl3.Panel1
            // 
            this.splitContainerControl3.Panel1.Controls.Add(this.grdJobs);
            this.splitContainerControl3.Panel1.Controls.Add(this.standaloneBarDockControlJobs);
            this.splitContainerControl3.Panel1.Text = "Panel1";
            // 
            // splitContainerControl3.Panel2
            // 
            this.splitContainerControl3.Panel2.Controls.Add(this.grdStartedOperation);
            this.splitContainerControl3.Panel2.Text = "Panel2";
            this.splitContainerControl3.Size = new System.Drawing.Size(907, 564);
            // 
            // grdJobs
            // 
            this.grdJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdJobs.Location = new System.Drawing.Point(0, 20);
            this.grdJobs.MainView = this.gvJobs;
            this.grdJobs.MenuManager = this.BarManagerDoc;
            this.grdJobs.Name = "grdJobs";
            this.grdJobs.Size = new System.Drawing.Size(907, 261);
            this.grdJobs.TabIndex = 26;
            this.grdJobs.ViewCollection.AddRange(new BaseView[] {
            this.gvJobs});
            // 
            // gvJobs
            // 
            this.gvJobs.GridControl = this.grdJobs;
            this.gvJobs.Name = "gvJobs";
            // 
            // standaloneBarDockControlJobs
            // 
            this.standaloneBarDockControlJobs.AutoSize = true;
            this.standaloneBarDockControlJobs.CausesValidation = false;
            this.standaloneBarDockControlJobs.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlJobs.Location = new System.Drawing.Point(0, 0);
            this.standaloneBarDockControlJobs.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlJobs.Name = "standaloneBarDockControlJobs";
            this.standaloneBarDockControlJobs.Size = new System.Drawing.Size(907, 20);
            this.standaloneBarDockControlJobs.Text = "standaloneBarDockControl1";
            // 
            // grdStartedOperation
            // 
            this.grdStartedOperation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdStartedOperation.Location = new System.Drawing.Point(0, 0);
            this.grdStartedOperation.MainView = this.gvStartedOperation;
            this.grdStartedOperation.MenuManager = this.BarManagerDoc;
            this.grdStartedOperation.Name = "grdStartedOperation";
            this.grdStartedOperation.Size = new System.Drawing.Size(907, 273);
            this.grdStartedOperation.TabIndex = 28;
            this.grdStartedOperation.ViewCollection.AddRange(new BaseView[] {
            this.gvStartedOperation});
            // 
            // gvStartedOperation
            // 
            this.gvStartedOperation.GridControl = this.grdStartedOperation;
            this.gvStartedOperation.Name = "gvStartedOperation";
            // 
            // txtHeaderReceiptCode
            // 
            this.txtHeaderReceiptCode.EditValue = "";
            this.txtHeaderReceiptCode.Location = new System.Drawing.Point(749, -28);
            this.txtHeaderReceiptCode.Name = "txtHeaderReceiptCode";
            this.txtHeaderReceiptCode.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtHeaderReceiptCode.Properties.Appearance.Options.UseFont = true;
            this.txtHeaderReceiptCode.Size = new System.Drawing.Size(182, 20);
            this.txtHeaderReceiptCode.StyleController = this.layoutControlMain;
            this.txtHeaderReceiptCode.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.txtHeaderReceiptCode.TabIndex = 17;
            // 
            // txtHeaderQTYTrash
            // 
            this.txtHeaderQTYTrash.EditValue = "0,00000";
            this.txtHeaderQTYTrash.Location = new System.Drawing.Point(129, 599);
            this.txtHeaderQTYTrash.Name = "txtHeaderQTYTrash";
            this.txtHeaderQTYTrash.Properties.Appearance.Options.UseTextOptions = true;
            this.txtHeaderQTYTrash.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtHeaderQTYTrash.Size = new System.Drawing.Size(192, 20);
            this.txtHeaderQTYTrash.StyleController = this.layoutControlMain;
            this.txtHeaderQTYTrash.TabIndex = 21;
            // 
            // txtHeaderQTYAll
            // 
            this.txtHeaderQTYAll.EditValue = "0,00000";
            this.txtHeaderQTYAll.Location = new System.Drawing.Point(129, 599);
            this.txtHeaderQTYAll.Name = "txtHeaderQTYAll";
            this.txtHeaderQTYAll.Properties.Appearance.Options.UseTextOptions = true;
            this.txtHeaderQTYAll.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtHeaderQTYAll.Size = new System.Drawing.Size(192, 20);
            this.txtHeaderQTYAll.StyleController = this.layoutControlMain;
            this.txtHeaderQTYAll.TabIndex = 21;
            // 
            // dpPeriod
            // 
            this.dpPeriod.EditValue = new System.DateTime(2006, 3, 1, 0, 0, 0, 0);
            this.dpPeriod.Location = new System.Drawing.Point(129, 482);
            this.dpPeriod.Name = "dpPeriod";
            this.dpPeriod.Properties.Appearance.Options.UseTextOptions = true;
            this.dpPeriod.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.dpPeriod.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dpPeriod.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.dpPeriod.Properties.DisplayFormat.FormatString = "y";
            this.dpPeriod.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dpPeriod.Properties.Mask.EditMask = "y";
            this.dpPeriod.Size = new System.Drawing.Size(192, 20);
            this.dpPeriod.StyleController = this.layoutControlMain;
            this.dpPeriod.TabIndex = 3;
            // 
            // cmbPriceCalculateType
            // 
            this.cmbPriceCalculateType.Location = new System.Drawing.Point(129, 269);
            this.cmbPriceCalculateType.Name = "cmbPriceCalculateType";
            this.cmbPriceCalculateType.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.cmbPriceCalculateType.Properties.Appearance.Options.UseFont = true;
            this.cmbPriceCalculateType.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPriceCalculateType.Size = new System.Drawing.Size(192, 20);
            this.cmbPriceCalculateType.StyleController = this.layoutControlMain;
            this.cmbPriceCalculateType.TabIndex = 54;
            // 
            // txtHeaderQTYProduced
            // 
            this.txtHeaderQTYProduced.EditValue = "0,00000";
            this.txtHeaderQTYProduced.Location = new System.Drawing.Point(381, -28);
            this.txtHeaderQTYProduced.Name = "txtHeaderQTYProduced";
            this.txtHeaderQTYProduced.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtHeaderQTYProduced.Properties.Appearance.Options.UseFont = true;
            this.txtHeaderQTYProduced.Properties.Appearance.Options.UseTextOptions = true;
            this.txtHeaderQTYProduced.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtHeaderQTYProduced.Size = new System.Drawing.Size(85, 20);
            this.txtHeaderQTYProduced.StyleController = this.layoutControlMain;
            this.txtHeaderQTYProduced.TabIndex = 21;
            // 
            // txtHeaderQTYPlaned
            // 
            this.txtHeaderQTYPlaned.EditValue = "0,00000";
            this.txtHeaderQTYPlaned.Location = new System.Drawing.Point(535, -28);
            this.txtHeaderQTYPlaned.Name = "txtHeaderQTYPlaned";
            this.txtHeaderQTYPlaned.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtHeaderQTYPlaned.Properties.Appearance.Options.UseFont = true;
            this.txtHeaderQTYPlaned.Properties.Appearance.Options.UseTextOptions = true;
            this.txtHeaderQTYPlaned.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtHeaderQTYPlaned.Size = new System.Drawing.Size(93, 20);
            this.txtHeaderQTYPlaned.StyleController = this.layoutControlMain;
            this.txtHeaderQTYPlaned.TabIndex = 21;
            // 
            // cmbMFOrderStatus
            // 
            this.cmbMFOrderStatus.Location = new System.Drawing.Point(381, 20);
            this.cmbMFOrderStatus.Name = "cmbMFOrderStatus";
            this.cmbMFOrderStatus.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.cmbMFOrderStatus.Properties.Appearance.ForeColor = System.Drawing.Color.Red;
            this.cmbMFOrderStatus.Properties.Appearance.Options.UseFont = true;
            this.cmbMFOrderStatus.Properties.Appearance.Options.UseForeColor = true;
            this.cmbMFOrderStatus.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbMFOrderStatus.Size = new System.Drawing.Size(247, 20);
            this.cmbMFOrderStatus.StyleController = this.layoutControlMain;
            this.cmbMFOrderStatus.TabIndex = 9;
            // 
            // dtDateStop
            // 
            this.dtDateStop.EditValue = null;
            this.dtDateStop.Location = new System.Drawing.Point(129, 530);
            this.dtDateStop.Name = "dtDateStop";
            this.dtDateStop.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtDateStop.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.dtDateStop.Size = new System.Drawing.Size(192, 20);
            this.dtDateStop.StyleController = this.layoutControlMain;
            this.dtDateStop.TabIndex = 13;
            // 
            // dtDateStart
            // 
            this.dtDateStart.EditValue = null;
            this.dtDateStart.Location = new System.Drawing.Point(129, 506);
            this.dtDateStart.Name = "dtDateStart";
            this.dtDateStart.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtDateStart.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.dtDateStart.Size = new System.Drawing.Size(192, 20);
            this.dtDateStart.StyleController = this.layoutControlMain;
            this.dtDateStart.TabIndex = 12;
            // 
            // txtComments
            // 
            this.txtComments.Location = new System.Drawing.Point(129, 245);
            this.txtComments.Name = "txtComments";
            this.txtComments.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtComments.Properties.PopupFormSize = new System.Drawing.Size(350, 150);
            this.txtComments.Properties.ShowIcon = false;
            this.txtComments.Size = new System.Drawing.Size(192, 20);
            this.txtComments.StyleController = this.layoutControlMain;
            this.txtComments.TabIndex = 18;
            // 
            // dtCreateDate
            // 
            this.dtCreateDate.EditValue = new System.DateTime(2006, 3, 1, 0, 0, 0, 0);
            this.dtCreateDate.Location = new System.Drawing.Point(129, 434);
            this.dtCreateDate.Name = "dtCreateDate";
            this.dtCreateDate.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtCreateDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.dtCreateDate.Size = new System.Drawing.Size(192, 20);
            this.dtCreateDate.StyleController = this.layoutControlMain;
            this.dtCreateDate.TabIndex = 3;
            // 
            // txtCreatedBy
            // 
            this.txtCreatedBy.EditValue = "";
            this.txtCreatedBy.Location = new System.Drawing.Point(176, 317);
            this.txtCreatedBy.Name = "txtCreatedBy";
            this.txtCreatedBy.Size = new System.Drawing.Size(192, 20);
            this.txtCreatedBy.StyleController = this.layoutControlMain;
            this.txtCreatedBy.TabIndex = 1;
            // 
            // txtLotSize
            // 
            this.txtLotSize.Location = new System.Drawing.Point(129, 575);
            this.txtLotSize.Name = "txtLotSize";
            this.txtLotSize.Properties.DisplayFormat.FormatString = "n2";
            this.txtLotSize.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtLotSize.Properties.EditFormat.FormatString = "n2";
            this.txtLotSize.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtLotSize.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtLotSize.Size = new System.Drawing.Size(192, 20);
            this.txtLotSize.StyleController = this.layoutControlMain;
            this.txtLotSize.TabIndex = 21;
            // 
            // cmbOrderType
            // 
            this.cmbOrderType.Location = new System.Drawing.Point(126, 20);
            this.cmbOrderType.Name = "cmbOrderType";
            this.cmbOrderType.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbOrderType.Size = new System.Drawing.Size(128, 20);
            this.cmbOrderType.StyleController = this.layoutControlMain;
            this.cmbOrderType.TabIndex = 4;
            // 
            // txtFullNumber
            // 
            this.txtFullNumber.EditValue = "";
            this.txtFullNumber.Location = new System.Drawing.Point(126, -28);
            this.txtFullNumber.Name = "txtFullNumber";
            this.txtFullNumber.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtFullNumber.Properties.Appearance.Options.UseFont = true;
            this.txtFullNumber.Size = new System.Drawing.Size(128, 20);
            this.txtFullNumber.StyleController = this.layoutControlMain;
            this.txtFullNumber.TabIndex = 8;
            // 
            // cmbHeaderDestSiteID
            // 
            this.cmbHeaderDestSiteID.Location = new System.Drawing.Point(470, -4);
            this.cmbHeaderDestSiteID.Name = "cmbHeaderDestSiteID";
            this.cmbHeaderDestSiteID.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbHeaderDestSiteID.Properties.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("SiteCode", "Kod", 41, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default),
            new LookUpColumnInfo("Description", "Nazwa", 42, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default)});
            this.cmbHeaderDestSiteID.Size = new System.Drawing.Size(158, 20);
            this.cmbHeaderDestSiteID.StyleController = this.layoutControlMain;
            this.cmbHeaderDestSiteID.TabIndex = 9;
            // 
            // dtDueDate
            // 
            this.dtDueDate.EditValue = null;
            this.dtDueDate.Location = new System.Drawing.Point(126, -4);
            this.dtDueDate.Name = "dtDueDate";
            this.dtDueDate.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.dtDueDate.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtDueDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.dtDueDate.Size = new System.Drawing.Size(128, 20);
            this.dtDueDate.StyleController = this.layoutControlMain;
            this.dtDueDate.TabIndex = 10;
            // 
            // txtHeaderItemCode
            // 
            this.txtHeaderItemCode.EditValue = "";
            this.txtHeaderItemCode.Location = new System.Drawing.Point(749, -4);
            this.txtHeaderItemCode.Name = "txtHeaderItemCode";
            this.txtHeaderItemCode.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtHeaderItemCode.Properties.Appearance.Options.UseFont = true;
            this.txtHeaderItemCode.Size = new System.Drawing.Size(182, 20);
            this.txtHeaderItemCode.StyleController = this.layoutControlMain;
            this.txtHeaderItemCode.TabIndex = 17;
            // 
            // txtHeaderItemName
            // 
            this.txtHeaderItemName.EditValue = "";
            this.txtHeaderItemName.Location = new System.Drawing.Point(656, 20);
            this.txtHeaderItemName.Name = "txtHeaderItemName";
            this.txtHeaderItemName.Size = new System.Drawing.Size(275, 20);
            this.txtHeaderItemName.StyleController = this.layoutControlMain;
            this.txtHeaderItemName.TabIndex = 17;
            // 
            // txtMainOrder
            // 
            this.txtMainOrder.Location = new System.Drawing.Point(129, 196);
            this.txtMainOrder.MenuManager = this.BarManagerDoc;
            this.txtMainOrder.Name = "txtMainOrder";
            this.txtMainOrder.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic);
            this.txtMainOrder.Properties.Appearance.Options.UseFont = true;
            this.txtMainOrder.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.txtMainOrder.Properties.ReadOnly = true;
            this.txtMainOrder.Size = new System.Drawing.Size(192, 20);
            this.txtMainOrder.StyleController = this.layoutControlMain;
            this.txtMainOrder.TabIndex = 64;
            // 
            // txtParentOrderLineID
            // 
            this.txtParentOrderLineID.EditValue = "";
            this.txtParentOrderLineID.Location = new System.Drawing.Point(129, 172);
            this.txtParentOrderLineID.Name = "txtParentOrderLineID";
            this.txtParentOrderLineID.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtParentOrderLineID.Properties.Appearance.Options.UseFont = true;
            this.txtParentOrderLineID.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.txtParentOrderLineID.Properties.ReadOnly = true;
            this.txtParentOrderLineID.Size = new System.Drawing.Size(192, 20);
            this.txtParentOrderLineID.StyleController = this.layoutControlMain;
            this.txtParentOrderLineID.TabIndex = 10;
            // 
            // txtPlanningID
            // 
            this.txtPlanningID.EditValue = "";
            this.txtPlanningID.Location = new System.Drawing.Point(129, 148);
            this.txtPlanningID.Name = "txtPlanningID";
            this.txtPlanningID.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic);
            this.txtPlanningID.Properties.Appearance.Options.UseFont = true;
            this.txtPlanningID.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.txtPlanningID.Properties.ReadOnly = true;
            this.txtPlanningID.Size = new System.Drawing.Size(192, 20);
            this.txtPlanningID.StyleController = this.layoutControlMain;
            this.txtPlanningID.TabIndex = 1;
            // 
            // textEditDestSiteCode
            // 
            this.textEditDestSiteCode.Location = new System.Drawing.Point(381, -4);
            this.textEditDestSiteCode.Name = "textEditDestSiteCode";
            this.textEditDestSiteCode.Properties.ReadOnly = true;
            this.textEditDestSiteCode.Size = new System.Drawing.Size(85, 20);
            this.textEditDestSiteCode.StyleController = this.layoutControlMain;
            this.textEditDestSiteCode.TabIndex = 66;
            // 
            // textHeaderUoM
            // 
            this.textHeaderUoM.Location = new System.Drawing.Point(129, 647);
            this.textHeaderUoM.MenuManager = this.BarManagerDoc;
            this.textHeaderUoM.Name = "textHeaderUoM";
            this.textHeaderUoM.Size = new System.Drawing.Size(192, 20);
            this.textHeaderUoM.StyleController = this.layoutControlMain;
            this.textHeaderUoM.TabIndex = 67;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlGroupProduct,
            this.layoutControlGroupOrder,
            this.tabbedControlGroupPositions});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(955, 752);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlGroupProduct
            // 
            this.layoutControlGroupProduct.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItemHeaderReceiptCode,
            this.layoutControlItem6,
            this.layoutControlItemHeaderItemCode});
            this.layoutControlGroupProduct.Location = new System.Drawing.Point(632, 0);
            this.layoutControlGroupProduct.Name = "layoutControlGroupProduct";
            this.layoutControlGroupProduct.Size = new System.Drawing.Size(303, 117);
            this.layoutControlGroupProduct.Text = "Produkt";
            // 
            // layoutControlItemHeaderReceiptCode
            // 
            this.layoutControlItemHeaderReceiptCode.Control = this.txtHeaderReceiptCode;
            this.layoutControlItemHeaderReceiptCode.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemHeaderReceiptCode.Name = "layoutControlItemHeaderReceiptCode";
            this.layoutControlItemHeaderReceiptCode.Size = new System.Drawing.Size(279, 24);
            this.layoutControlItemHeaderReceiptCode.Text = "Kod karty";
            this.layoutControlItemHeaderReceiptCode.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.txtHeaderItemName;
            this.layoutControlItem6.CustomizationFormText = "layoutControlItem6";
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(279, 24);
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItemHeaderItemCode
            // 
            this.layoutControlItemHeaderItemCode.Control = this.txtHeaderItemCode;
            this.layoutControlItemHeaderItemCode.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemHeaderItemCode.Name = "layoutControlItemHeaderItemCode";
            this.layoutControlItemHeaderItemCode.Size = new System.Drawing.Size(279, 24);
            this.layoutControlItemHeaderItemCode.Text = "Kod produktu";
            this.layoutControlItemHeaderItemCode.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlGroupOrder
            // 
            this.layoutControlGroupOrder.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItemFullNumber,
            this.layoutControlItemDueDate,
            this.layoutControlItemOrderType,
            this.layoutControlItemHeaderQTYProduced,
            this.layoutControlItemHeaderQTYPlaned,
            this.layoutControlItemHeaderDestSiteID,
            this.layoutControlItemMFOrderStatus,
            this.simpleSeparator3,
            this.emptySpaceItem2,
            this.layoutControlDestSiteCode});
            this.layoutControlGroupOrder.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupOrder.Name = "layoutControlGroupOrder";
            this.layoutControlGroupOrder.OptionsItemText.TextAlignMode = DevExpress.XtraLayout.TextAlignModeGroup.CustomSize;
            this.layoutControlGroupOrder.Size = new System.Drawing.Size(632, 117);
            this.layoutControlGroupOrder.Text = "Zlecenie";
            // 
            // layoutControlItemFullNumber
            // 
            this.layoutControlItemFullNumber.Control = this.txtFullNumber;
            this.layoutControlItemFullNumber.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemFullNumber.MaxSize = new System.Drawing.Size(234, 24);
            this.layoutControlItemFullNumber.MinSize = new System.Drawing.Size(234, 24);
            this.layoutControlItemFullNumber.Name = "layoutControlItemFullNumber";
            this.layoutControlItemFullNumber.Size = new System.Drawing.Size(234, 24);
            this.layoutControlItemFullNumber.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemFullNumber.Text = "Numer";
            this.layoutControlItemFullNumber.TextSize = new System.Drawing.Size(90, 13);
            // 
            // layoutControlItemDueDate
            // 
            this.layoutControlItemDueDate.Control = this.dtDueDate;
            this.layoutControlItemDueDate.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemDueDate.MaxSize = new System.Drawing.Size(234, 24);
            this.layoutControlItemDueDate.MinSize = new System.Drawing.Size(234, 24);
            this.layoutControlItemDueDate.Name = "layoutControlItemDueDate";
            this.layoutControlItemDueDate.Size = new System.Drawing.Size(234, 24);
            this.layoutControlItemDueDate.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemDueDate.Text = "Termin";
            this.layoutControlItemDueDate.TextSize = new System.Drawing.Size(90, 13);
            // 
            // layoutControlItemOrderType
            // 
            this.layoutControlItemOrderType.Control = this.cmbOrderType;
            this.layoutControlItemOrderType.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItemOrderType.MaxSize = new System.Drawing.Size(234, 24);
            this.layoutControlItemOrderType.MinSize = new System.Drawing.Size(234, 24);
            this.layoutControlItemOrderType.Name = "layoutControlItemOrderType";
            this.layoutControlItemOrderType.Size = new System.Drawing.Size(234, 24);
            this.layoutControlItemOrderType.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemOrderType.Text = "Typ";
            this.layoutControlItemOrderType.TextSize = new System.Drawing.Size(90, 13);
            // 
            // layoutControlItemHeaderQTYProduced
            // 
            this.layoutControlItemHeaderQTYProduced.Control = this.txtHeaderQTYProduced;
            this.layoutControlItemHeaderQTYProduced.Location = new System.Drawing.Point(255, 0);
            this.layoutControlItemHeaderQTYProduced.MaxSize = new System.Drawing.Size(191, 24);
            this.layoutControlItemHeaderQTYProduced.MinSize = new System.Drawing.Size(191, 24);
            this.layoutControlItemHeaderQTYProduced.Name = "layoutControlItemHeaderQTYProduced";
            this.layoutControlItemHeaderQTYProduced.Size = new System.Drawing.Size(191, 24);
            this.layoutControlItemHeaderQTYProduced.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemHeaderQTYProduced.Text = "Wyprodukowane   ";
            this.layoutControlItemHeaderQTYProduced.TextSize = new System.Drawing.Size(90, 13);
            // 
            // layoutControlItemHeaderQTYPlaned
            // 
            this.layoutControlItemHeaderQTYPlaned.Control = this.txtHeaderQTYPlaned;
            this.layoutControlItemHeaderQTYPlaned.CustomizationFormText = "Zlecone";
            this.layoutControlItemHeaderQTYPlaned.Location = new System.Drawing.Point(446, 0);
            this.layoutControlItemHeaderQTYPlaned.MinSize = new System.Drawing.Size(147, 24);
            this.layoutControlItemHeaderQTYPlaned.Name = "layoutControlItemHeaderQTYPlaned";
            this.layoutControlItemHeaderQTYPlaned.Size = new System.Drawing.Size(162, 24);
            this.layoutControlItemHeaderQTYPlaned.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemHeaderQTYPlaned.Text = "Zlecone";
            this.layoutControlItemHeaderQTYPlaned.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItemHeaderQTYPlaned.TextSize = new System.Drawing.Size(60, 13);
            this.layoutControlItemHeaderQTYPlaned.TextToControlDistance = 5;
            // 
            // layoutControlItemHeaderDestSiteID
            // 
            this.layoutControlItemHeaderDestSiteID.Control = this.cmbHeaderDestSiteID;
            this.layoutControlItemHeaderDestSiteID.Location = new System.Drawing.Point(446, 24);
            this.layoutControlItemHeaderDestSiteID.MaxSize = new System.Drawing.Size(162, 24);
            this.layoutControlItemHeaderDestSiteID.MinSize = new System.Drawing.Size(162, 24);
            this.layoutControlItemHeaderDestSiteID.Name = "layoutControlItemHeaderDestSiteID";
            this.layoutControlItemHeaderDestSiteID.Size = new System.Drawing.Size(162, 24);
            this.layoutControlItemHeaderDestSiteID.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemHeaderDestSiteID.Text = "Magazyn";
            this.layoutControlItemHeaderDestSiteID.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemHeaderDestSiteID.TextVisible = false;
            // 
            // layoutControlItemMFOrderStatus
            // 
            this.layoutControlItemMFOrderStatus.Control = this.cmbMFOrderStatus;
            this.layoutControlItemMFOrderStatus.Location = new System.Drawing.Point(255, 48);
            this.layoutControlItemMFOrderStatus.MaxSize = new System.Drawing.Size(353, 24);
            this.layoutControlItemMFOrderStatus.MinSize = new System.Drawing.Size(353, 24);
            this.layoutControlItemMFOrderStatus.Name = "layoutControlItemMFOrderStatus";
            this.layoutControlItemMFOrderStatus.Size = new System.Drawing.Size(353, 24);
            this.layoutControlItemMFOrderStatus.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemMFOrderStatus.Text = "Status";
            this.layoutControlItemMFOrderStatus.TextSize = new System.Drawing.Size(90, 13);
            // 
            // simpleSeparator3
            // 
            this.simpleSeparator3.AllowHotTrack = false;
            this.simpleSeparator3.CustomizationFormText = "simpleSeparator3";
            this.simpleSeparator3.Location = new System.Drawing.Point(234, 0);
            this.simpleSeparator3.Name = "simpleSeparator3";
            this.simpleSeparator3.Size = new System.Drawing.Size(1, 72);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
            this.emptySpaceItem2.Location = new System.Drawing.Point(235, 0);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(20, 0);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(20, 10);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(20, 72);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlDestSiteCode
            // 
            this.layoutControlDestSiteCode.Control = this.textEditDestSiteCode;
            this.layoutControlDestSiteCode.Location = new System.Drawing.Point(255, 24);
            this.layoutControlDestSiteCode.MaxSize = new System.Drawing.Size(191, 24);
            this.layoutControlDestSiteCode.MinSize = new System.Drawing.Size(191, 24);
            this.layoutControlDestSiteCode.Name = "layoutControlDestSiteCode";
            this.layoutControlDestSiteCode.Size = new System.Drawing.Size(191, 24);
            this.layoutControlDestSiteCode.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlDestSiteCode.Text = "Magazyn";
            this.layoutControlDestSiteCode.TextSize = new System.Drawing.Size(90, 13);
            // 
            // tabbedControlGroupPositions
            // 
            this.tabbedControlGroupPositions.CustomizationFormText = "tabbedControlGroupPositions";
            this.tabbedControlGroupPositions.Location = new System.Drawing.Point(0, 117);
            this.tabbedControlGroupPositions.Name = "tabbedControlGroupPositions";
            this.tabbedControlGroupPositions.SelectedTabPage = this.layoutControlOrderParams;
            this.tabbedControlGroupPositions.Size = new System.Drawing.Size(935, 615);
            this.tabbedControlGroupPositions.TabPages.AddRange(new BaseLayoutItem[] {
            this.layoutControlOrderParams,
            this.tpOperations,
            this.tpMaterials,
            this.tpCosts,
            this.tpTrash,
            this.tpDeliveryNumber,
            this.tpStockDocs,
            this.tpJobs,
            this.layoutControlGroup6,
            this.tbAttachments});
            // 
            // layoutControlOrderParams
            // 
            this.layoutControlOrderParams.Items.AddRange(new BaseLayoutItem[] {
            this.AdditionalFieldsGroup,
            this.layoutControlGroupQTY,
            this.layoutControlGroupGlobalInfo,
            this.layoutControlGroupOrdersAndPlansItem,
            this.layoutControlGroupDeadline});
            this.layoutControlOrderParams.Location = new System.Drawing.Point(0, 0);
            this.layoutControlOrderParams.Name = "layoutControlOrderParams";
            this.layoutControlOrderParams.Size = new System.Drawing.Size(911, 568);
            this.layoutControlOrderParams.Text = "Parametry zlecenia";
            // 
            // AdditionalFieldsGroup
            // 
            this.AdditionalFieldsGroup.ContentImageOptions.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.AdditionalFieldsGroup.ExpandButtonMode = DevExpress.Utils.Controls.ExpandButtonMode.Inverted;
            this.AdditionalFieldsGroup.ExpandButtonVisible = true;
            this.AdditionalFieldsGroup.Location = new System.Drawing.Point(313, 0);
            this.AdditionalFieldsGroup.Name = "AdditionalFieldsGroup";
            this.AdditionalFieldsGroup.Size = new System.Drawing.Size(265, 568);
            this.AdditionalFieldsGroup.Text = "Pola dodatkowe";
            // 
            // layoutControlGroupQTY
            // 
            this.layoutControlGroupQTY.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItemHeaderQTYAll,
            this.layoutControlItemHeaderQTYTrash,
            this.layoutControlItemLotSize,
            this.layoutControlItemHeaderUoM});
            this.layoutControlGroupQTY.Location = new System.Drawing.Point(0, 451);
            this.layoutControlGroupQTY.Name = "layoutControlGroupQTY";
            this.layoutControlGroupQTY.OptionsItemText.TextToControlDistance = 2;
            this.layoutControlGroupQTY.Size = new System.Drawing.Size(313, 117);
            this.layoutControlGroupQTY.Text = "Ilości";
            // 
            // layoutControlItemHeaderQTYAll
            // 
            this.layoutControlItemHeaderQTYAll.Control = this.txtHeaderQTYAll;
            this.layoutControlItemHeaderQTYAll.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItemHeaderQTYAll.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemHeaderQTYAll.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemHeaderQTYAll.Name = "layoutControlItemHeaderQTYAll";
            this.layoutControlItemHeaderQTYAll.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemHeaderQTYAll.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemHeaderQTYAll.Text = "Ilość planowana";
            this.layoutControlItemHeaderQTYAll.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemHeaderQTYTrash
            // 
            this.layoutControlItemHeaderQTYTrash.Control = this.txtHeaderQTYTrash;
            this.layoutControlItemHeaderQTYTrash.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemHeaderQTYTrash.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemHeaderQTYTrash.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemHeaderQTYTrash.Name = "layoutControlItemHeaderQTYTrash";
            this.layoutControlItemHeaderQTYTrash.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemHeaderQTYTrash.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemHeaderQTYTrash.Text = "Ilość uszkodzona";
            this.layoutControlItemHeaderQTYTrash.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemLotSize
            // 
            this.layoutControlItemLotSize.Control = this.txtLotSize;
            this.layoutControlItemLotSize.CustomizationFormText = "Partia";
            this.layoutControlItemLotSize.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemLotSize.Name = "layoutControlItemLotSize";
            this.layoutControlItemLotSize.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemLotSize.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemLotSize.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemLotSize.Text = "Wielkość partii";
            this.layoutControlItemLotSize.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemHeaderUoM
            // 
            this.layoutControlItemHeaderUoM.Control = this.textHeaderUoM;
            this.layoutControlItemHeaderUoM.Location = new System.Drawing.Point(0, 72);
            this.layoutControlItemHeaderUoM.Name = "layoutControlItemHeaderUoM";
            this.layoutControlItemHeaderUoM.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemHeaderUoM.Text = "Jednostka miary";
            this.layoutControlItemHeaderUoM.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlGroupGlobalInfo
            // 
            this.layoutControlGroupGlobalInfo.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItemPlanningID,
            this.layoutControlItemParentOrderLineID,
            this.layoutControlItemComments,
            this.layoutControlItemPriceCalculateType,
            this.layoutControlItemMaterialFlushMethod,
            this.layoutControlItemCreatedBy,
            this.layoutControlItemMainProduct,
            this.layoutControlItemMainOrder,
            this.simpleSeparator1,
            this.layoutControlItemPriority});
            this.layoutControlGroupGlobalInfo.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupGlobalInfo.Name = "layoutControlGroupGlobalInfo";
            this.layoutControlGroupGlobalInfo.OptionsItemText.TextToControlDistance = 2;
            this.layoutControlGroupGlobalInfo.Size = new System.Drawing.Size(313, 310);
            this.layoutControlGroupGlobalInfo.Text = "Dane ogólne";
            // 
            // layoutControlItemPlanningID
            // 
            this.layoutControlItemPlanningID.Control = this.txtPlanningID;
            this.layoutControlItemPlanningID.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemPlanningID.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemPlanningID.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemPlanningID.Name = "layoutControlItemPlanningID";
            this.layoutControlItemPlanningID.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemPlanningID.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemPlanningID.Text = "Nr planu";
            this.layoutControlItemPlanningID.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemParentOrderLineID
            // 
            this.layoutControlItemParentOrderLineID.Control = this.txtParentOrderLineID;
            this.layoutControlItemParentOrderLineID.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItemParentOrderLineID.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemParentOrderLineID.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemParentOrderLineID.Name = "layoutControlItemParentOrderLineID";
            this.layoutControlItemParentOrderLineID.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemParentOrderLineID.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemParentOrderLineID.Text = "Do zlecenia";
            this.layoutControlItemParentOrderLineID.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemComments
            // 
            this.layoutControlItemComments.Control = this.txtComments;
            this.layoutControlItemComments.Location = new System.Drawing.Point(0, 121);
            this.layoutControlItemComments.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemComments.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemComments.Name = "layoutControlItemComments";
            this.layoutControlItemComments.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemComments.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemComments.Text = "Uwagi";
            this.layoutControlItemComments.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemPriceCalculateType
            // 
            this.layoutControlItemPriceCalculateType.Control = this.cmbPriceCalculateType;
            this.layoutControlItemPriceCalculateType.Location = new System.Drawing.Point(0, 145);
            this.layoutControlItemPriceCalculateType.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemPriceCalculateType.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemPriceCalculateType.Name = "layoutControlItemPriceCalculateType";
            this.layoutControlItemPriceCalculateType.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemPriceCalculateType.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemPriceCalculateType.Text = "Kalkulacja wg";
            this.layoutControlItemPriceCalculateType.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemMaterialFlushMethod
            // 
            this.layoutControlItemMaterialFlushMethod.Control = this.cmbMaterialFlushMethod;
            this.layoutControlItemMaterialFlushMethod.Location = new System.Drawing.Point(0, 169);
            this.layoutControlItemMaterialFlushMethod.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemMaterialFlushMethod.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemMaterialFlushMethod.Name = "layoutControlItemMaterialFlushMethod";
            this.layoutControlItemMaterialFlushMethod.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemMaterialFlushMethod.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemMaterialFlushMethod.Text = "Metoda pobrania";
            this.layoutControlItemMaterialFlushMethod.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemCreatedBy
            // 
            this.layoutControlItemCreatedBy.Control = this.txtCreatedBy;
            this.layoutControlItemCreatedBy.CustomizationFormText = "Utworzył";
            this.layoutControlItemCreatedBy.Location = new System.Drawing.Point(0, 193);
            this.layoutControlItemCreatedBy.Name = "layoutControlItemCreatedBy";
            this.layoutControlItemCreatedBy.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemCreatedBy.Text = "Utworzył";
            this.layoutControlItemCreatedBy.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemMainProduct
            // 
            this.layoutControlItemMainProduct.Control = this.txtMainProduct;
            this.layoutControlItemMainProduct.Location = new System.Drawing.Point(0, 96);
            this.layoutControlItemMainProduct.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemMainProduct.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemMainProduct.Name = "layoutControlItemMainProduct";
            this.layoutControlItemMainProduct.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemMainProduct.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemMainProduct.Text = "Główny produkt";
            this.layoutControlItemMainProduct.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemMainOrder
            // 
            this.layoutControlItemMainOrder.Control = this.txtMainOrder;
            this.layoutControlItemMainOrder.Location = new System.Drawing.Point(0, 72);
            this.layoutControlItemMainOrder.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemMainOrder.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemMainOrder.Name = "layoutControlItemMainOrder";
            this.layoutControlItemMainOrder.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemMainOrder.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemMainOrder.Text = "Główne zlecenie";
            this.layoutControlItemMainOrder.TextSize = new System.Drawing.Size(81, 13);
            // 
            // simpleSeparator1
            // 
            this.simpleSeparator1.AllowHotTrack = false;
            this.simpleSeparator1.CustomizationFormText = "simpleSeparator1";
            this.simpleSeparator1.Location = new System.Drawing.Point(0, 120);
            this.simpleSeparator1.Name = "simpleSeparator1";
            this.simpleSeparator1.Size = new System.Drawing.Size(289, 1);
            // 
            // layoutControlItemPriority
            // 
            this.layoutControlItemPriority.Control = this.cmbPriority;
            this.layoutControlItemPriority.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemPriority.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemPriority.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemPriority.Name = "layoutControlItemPriority";
            this.layoutControlItemPriority.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemPriority.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemPriority.Text = "Priorytet";
            this.layoutControlItemPriority.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlGroupOrdersAndPlansItem
            // 
            this.layoutControlGroupOrdersAndPlansItem.CustomizationFormText = "Zamówienia";
            this.layoutControlGroupOrdersAndPlansItem.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem30});
            this.layoutControlGroupOrdersAndPlansItem.Location = new System.Drawing.Point(578, 0);
            this.layoutControlGroupOrdersAndPlansItem.Name = "layoutControlGroupOrdersAndPlansItem";
            this.layoutControlGroupOrdersAndPlansItem.OptionsItemText.TextToControlDistance = 2;
            this.layoutControlGroupOrdersAndPlansItem.Size = new System.Drawing.Size(333, 568);
            this.layoutControlGroupOrdersAndPlansItem.Text = "Zamówienia i pozycje planu";
            // 
            // layoutControlItem30
            // 
            this.layoutControlItem30.Control = this.grdPlanDemands;
            this.layoutControlItem30.CustomizationFormText = "layoutControlItem30";
            this.layoutControlItem30.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem30.Name = "layoutControlItem30";
            this.layoutControlItem30.Size = new System.Drawing.Size(309, 523);
            this.layoutControlItem30.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem30.TextVisible = false;
            // 
            // layoutControlGroupDeadline
            // 
            this.layoutControlGroupDeadline.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItemCreateDate,
            this.layoutControlItemDateStart,
            this.layoutControlItemDateStop,
            this.layoutControlItemPeriod});
            this.layoutControlGroupDeadline.Location = new System.Drawing.Point(0, 310);
            this.layoutControlGroupDeadline.Name = "layoutControlGroupDeadline";
            this.layoutControlGroupDeadline.OptionsItemText.TextToControlDistance = 2;
            this.layoutControlGroupDeadline.Size = new System.Drawing.Size(313, 141);
            this.layoutControlGroupDeadline.Text = "Terminy";
            // 
            // layoutControlItemCreateDate
            // 
            this.layoutControlItemCreateDate.Control = this.dtCreateDate;
            this.layoutControlItemCreateDate.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemCreateDate.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemCreateDate.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemCreateDate.Name = "layoutControlItemCreateDate";
            this.layoutControlItemCreateDate.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemCreateDate.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemCreateDate.Text = "Data utworzenia";
            this.layoutControlItemCreateDate.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemDateStart
            // 
            this.layoutControlItemDateStart.Control = this.dtDateStart;
            this.layoutControlItemDateStart.Location = new System.Drawing.Point(0, 72);
            this.layoutControlItemDateStart.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemDateStart.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemDateStart.Name = "layoutControlItemDateStart";
            this.layoutControlItemDateStart.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemDateStart.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemDateStart.Text = "Rozpoczęcie";
            this.layoutControlItemDateStart.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemDateStop
            // 
            this.layoutControlItemDateStop.Control = this.dtDateStop;
            this.layoutControlItemDateStop.Location = new System.Drawing.Point(0, 96);
            this.layoutControlItemDateStop.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemDateStop.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemDateStop.Name = "layoutControlItemDateStop";
            this.layoutControlItemDateStop.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemDateStop.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemDateStop.Text = "Zakończenie";
            this.layoutControlItemDateStop.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItemPeriod
            // 
            this.layoutControlItemPeriod.Control = this.dpPeriod;
            this.layoutControlItemPeriod.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItemPeriod.MaxSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemPeriod.MinSize = new System.Drawing.Size(289, 24);
            this.layoutControlItemPeriod.Name = "layoutControlItemPeriod";
            this.layoutControlItemPeriod.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItemPeriod.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemPeriod.Text = "Okres";
            this.layoutControlItemPeriod.TextSize = new System.Drawing.Size(81, 13);
            // 
            // tpOperations
            // 
            this.tpOperations.CustomizationFormText = "Marszruta";
            this.tpOperations.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem25});
            this.tpOperations.Location = new System.Drawing.Point(0, 0);
            this.tpOperations.Name = "tpOperations";
            this.tpOperations.Size = new System.Drawing.Size(911, 568);
            this.tpOperations.Text = "Marszruta";
            // 
            // layoutControlItem25
            // 
            this.layoutControlItem25.Control = this.panelControl2;
            this.layoutControlItem25.CustomizationFormText = "layoutControlItem25";
            this.layoutControlItem25.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem25.Name = "layoutControlItem25";
            this.layoutControlItem25.Size = new System.Drawing.Size(911, 568);
            this.layoutControlItem25.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem25.TextVisible = false;
            // 
            // tpMaterials
            // 
            this.tpMaterials.CustomizationFormText = "BOM";
            this.tpMaterials.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem24});
            this.tpMaterials.Location = new System.Drawing.Point(0, 0);
            this.tpMaterials.Name = "tpMaterials";
            this.tpMaterials.Size = new System.Drawing.Size(911, 568);
            this.tpMaterials.Text = "BOM";
            // 
            // layoutControlItem24
            // 
            this.layoutControlItem24.Control = this.panelControl1;
            this.layoutControlItem24.CustomizationFormText = "layoutControlItem24";
            this.layoutControlItem24.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem24.Name = "layoutControlItem24";
            this.layoutControlItem24.Size = new System.Drawing.Size(911, 568);
            this.layoutControlItem24.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem24.TextVisible = false;
            // 
            // tpCosts
            // 
            this.tpCosts.CustomizationFormText = "Koszty";
            this.tpCosts.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem26});
            this.tpCosts.Location = new System.Drawing.Point(0, 0);
            this.tpCosts.Name = "tpCosts";
            this.tpCosts.Size = new System.Drawing.Size(911, 568);
            this.tpCosts.Text = "Koszty";
            // 
            // layoutControlItem26
            // 
            this.layoutControlItem26.Control = this.panelControl3;
            this.layoutControlItem26.CustomizationFormText = "layoutControlItem26";
            this.layoutControlItem26.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem26.Name = "layoutControlItem26";
            this.layoutControlItem26.Size = new System.Drawing.Size(911, 568);
            this.layoutControlItem26.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem26.TextVisible = false;
            // 
            // tpTrash
            // 
            this.tpTrash.CustomizationFormText = "layoutControlGroup10";
            this.tpTrash.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem27});
            this.tpTrash.Location = new System.Drawing.Point(0, 0);
            this.tpTrash.Name = "tpTrash";
            this.tpTrash.Size = new System.Drawing.Size(911, 568);
            this.tpTrash.Text = "Odpady";
            // 
            // layoutControlItem27
            // 
            this.layoutControlItem27.Control = this.panelControl4;
            this.layoutControlItem27.CustomizationFormText = "layoutControlItem27";
            this.layoutControlItem27.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem27.Name = "layoutControlItem27";
            this.layoutControlItem27.Size = new System.Drawing.Size(911, 568);
            this.layoutControlItem27.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem27.TextVisible = false;
            // 
            // tpDeliveryNumber
            // 
            this.tpDeliveryNumber.CustomizationFormText = "layoutControlGroup10";
            this.tpDeliveryNumber.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem33});
            this.tpDeliveryNumber.Location = new System.Drawing.Point(0, 0);
            this.tpDeliveryNumber.Name = "tpDeliveryNumber";
            this.tpDeliveryNumber.Size = new System.Drawing.Size(911, 568);
            this.tpDeliveryNumber.Text = "Numery dostaw";
            // 
            // layoutControlItem33
            // 
            this.layoutControlItem33.Control = this.panelControl6;
            this.layoutControlItem33.CustomizationFormText = "layoutControlItem33";
            this.layoutControlItem33.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem33.Name = "layoutControlItem33";
            this.layoutControlItem33.Size = new System.Drawing.Size(911, 568);
            this.layoutControlItem33.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem33.TextVisible = false;
            // 
            // tpStockDocs
            // 
            this.tpStockDocs.CustomizationFormText = "layoutControlGroup11";
            this.tpStockDocs.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem28});
            this.tpStockDocs.Location = new System.Drawing.Point(0, 0);
            this.tpStockDocs.Name = "tpStockDocs";
            this.tpStockDocs.Size = new System.Drawing.Size(911, 568);
            this.tpStockDocs.Text = "Magazyn";
            // 
            // layoutControlItem28
            // 
            this.layoutControlItem28.Control = this.panelControl5;
            this.layoutControlItem28.CustomizationFormText = "layoutControlItem28";
            this.layoutControlItem28.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem28.Name = "layoutControlItem28";
            this.layoutControlItem28.Size = new System.Drawing.Size(911, 568);
            this.layoutControlItem28.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem28.TextVisible = false;
            // 
            // tpJobs
            // 
            this.tpJobs.CustomizationFormText = "Karta pracy";
            this.tpJobs.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem29});
            this.tpJobs.Location = new System.Drawing.Point(0, 0);
            this.tpJobs.Name = "tpJobs";
            this.tpJobs.OptionsItemText.TextToControlDistance = 2;
            this.tpJobs.Size = new System.Drawing.Size(911, 568);
            this.tpJobs.Text = "Karta pracy";
            // 
            // layoutControlItem29
            // 
            this.layoutControlItem29.Control = this.splitContainerControl3;
            this.layoutControlItem29.CustomizationFormText = "layoutControlItem29";
            this.layoutControlItem29.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem29.Name = "layoutControlItem29";
            this.layoutControlItem29.Size = new System.Drawing.Size(911, 568);
            this.layoutControlItem29.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem29.TextVisible = false;
            // 
            // layoutControlGroup6
            // 
            this.layoutControlGroup6.CustomizationFormText = "Statystyka";
            this.layoutControlGroup6.Items.AddRange(new BaseLayoutItem[] {
            this.tabbedControlGroup2});
            this.layoutControlGroup6.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup6.Name = "layoutControlGroup6";
            this.layoutControlGroup6.Size = new System.Drawing.Size(911, 568);
            this.layoutControlGroup6.Text = "Statystyka";
            // 
            // tabbedControlGroup2
            // 
            this.tabbedControlGroup2.CustomizationFormText = "tabbedControlGroup2";
            this.tabbedControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.tabbedControlGroup2.Name = "tabbedControlGroup2";
            this.tabbedControlGroup2.SelectedTabPage = this.layoutControlGroup11;
            this.tabbedControlGroup2.Size = new System.Drawing.Size(911, 568);
            this.tabbedControlGroup2.TabPages.AddRange(new BaseLayoutItem[] {
            this.layoutControlGroup11,
            this.layoutControlGroup12});
            // 
            // layoutControlGroup11
            // 
            this.layoutControlGroup11.CustomizationFormText = "Materiały";
            this.layoutControlGroup11.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem31});
            this.layoutControlGroup11.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup11.Name = "layoutControlGroup11";
            this.layoutControlGroup11.Size = new System.Drawing.Size(887, 521);
            this.layoutControlGroup11.Text = "Materiały";
            // 
            // layoutControlItem31
            // 
            this.layoutControlItem31.Control = this.chartMaterials;
            this.layoutControlItem31.CustomizationFormText = "layoutControlItem31";
            this.layoutControlItem31.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem31.Name = "layoutControlItem31";
            this.layoutControlItem31.Size = new System.Drawing.Size(887, 521);
            this.layoutControlItem31.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem31.TextVisible = false;
            // 
            // layoutControlGroup12
            // 
            this.layoutControlGroup12.CustomizationFormText = "Operacje";
            this.layoutControlGroup12.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem32});
            this.layoutControlGroup12.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup12.Name = "layoutControlGroup12";
            this.layoutControlGroup12.Size = new System.Drawing.Size(887, 521);
            this.layoutControlGroup12.Text = "Operacje";
            // 
            // layoutControlItem32
            // 
            this.layoutControlItem32.Control = this.ChartOperations;
            this.layoutControlItem32.CustomizationFormText = "layoutControlItem32";
            this.layoutControlItem32.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem32.Name = "layoutControlItem32";
            this.layoutControlItem32.Size = new System.Drawing.Size(887, 521);
            this.layoutControlItem32.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem32.TextVisible = false;
            // 
            // tbAttachments
            // 
            this.tbAttachments.Location = new System.Drawing.Point(0, 0);
            this.tbAttachments.Name = "tbAttachments";
            this.tbAttachments.Size = new System.Drawing.Size(911, 568);
            this.tbAttachments.Text = "Załączniki";
            // 
            // Root1
            // 
            this.Root1.CustomizationFormText = "Root";
            this.Root1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root1.GroupBordersVisible = false;
            this.Root1.Location = new System.Drawing.Point(0, 0);
            this.Root1.Name = "Root1";
            this.Root1.Size = new System.Drawing.Size(928, 499);
            this.Root1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.Root1.Text = "Root";
            this.Root1.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.CustomizationFormText = "emptySpaceItem4";
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 58);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(480, 10);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // BarBOM
            // 
            this.BarBOM.BarName = "BarBOM";
            this.BarBOM.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.BarBOM.DockCol = 0;
            this.BarBOM.DockRow = 0;
            this.BarBOM.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.BarBOM.OptionsBar.AllowDelete = true;
            this.BarBOM.OptionsBar.AllowQuickCustomization = false;
            this.BarBOM.OptionsBar.AllowRename = true;
            this.BarBOM.OptionsBar.DisableClose = true;
            this.BarBOM.OptionsBar.DisableCustomization = true;
            this.BarBOM.OptionsBar.DrawDragBorder = false;
            this.BarBOM.OptionsBar.UseWholeRow = true;
            this.BarBOM.StandaloneBarDockControl = this.standaloneBarDockControlBOM;
            this.BarBOM.Text = "BarBOM";
            // 
            // BarCosts
            // 
            this.BarCosts.BarName = "BarCosts";
            this.BarCosts.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.BarCosts.DockCol = 0;
            this.BarCosts.DockRow = 0;
            this.BarCosts.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.BarCosts.OptionsBar.AllowQuickCustomization = false;
            this.BarCosts.OptionsBar.DisableClose = true;
            this.BarCosts.OptionsBar.DisableCustomization = true;
            this.BarCosts.OptionsBar.DrawDragBorder = false;
            this.BarCosts.OptionsBar.UseWholeRow = true;
            this.BarCosts.StandaloneBarDockControl = this.standaloneBarDockControlCosts;
            this.BarCosts.Text = "BarCosts";
            // 
            // BarTrash
            // 
            this.BarTrash.BarName = "BarTrash";
            this.BarTrash.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.BarTrash.DockCol = 0;
            this.BarTrash.DockRow = 0;
            this.BarTrash.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.BarTrash.OptionsBar.AllowQuickCustomization = false;
            this.BarTrash.OptionsBar.DisableClose = true;
            this.BarTrash.OptionsBar.DisableCustomization = true;
            this.BarTrash.OptionsBar.DrawDragBorder = false;
            this.BarTrash.OptionsBar.UseWholeRow = true;
            this.BarTrash.StandaloneBarDockControl = this.standaloneBarDockControlTrash;
            this.BarTrash.Text = "BarTrash";
            // 
            // BarDeliveryNumber
            // 
            this.BarDeliveryNumber.BarName = "BarDeliveryNumber";
            this.BarDeliveryNumber.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.BarDeliveryNumber.DockCol = 0;
            this.BarDeliveryNumber.DockRow = 0;
            this.BarDeliveryNumber.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.BarDeliveryNumber.OptionsBar.AllowQuickCustomization = false;
            this.BarDeliveryNumber.OptionsBar.DisableClose = true;
            this.BarDeliveryNumber.OptionsBar.DisableCustomization = true;
            this.BarDeliveryNumber.OptionsBar.DrawDragBorder = false;
            this.BarDeliveryNumber.OptionsBar.UseWholeRow = true;
            this.BarDeliveryNumber.StandaloneBarDockControl = this.standaloneBarDockControlDeliveryNumber;
            this.BarDeliveryNumber.Text = "BarDeliveryNumber";
            // 
            // BarJobs
            // 
            this.BarJobs.BarName = "BarJobs";
            this.BarJobs.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.BarJobs.DockCol = 0;
            this.BarJobs.DockRow = 0;
            this.BarJobs.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.BarJobs.OptionsBar.AllowQuickCustomization = false;
            this.BarJobs.OptionsBar.DisableClose = true;
            this.BarJobs.OptionsBar.DisableCustomization = true;
            this.BarJobs.OptionsBar.DrawDragBorder = false;
            this.BarJobs.OptionsBar.UseWholeRow = true;
            this.BarJobs.StandaloneBarDockControl = this.standaloneBarDockControlJobs;
            this.BarJobs.Text = "BarJobs";
            // 
            // bar3
            // 
            this.bar3.BarName = "barStockDocs";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar3.OptionsBar.AllowRename = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.StandaloneBarDockControl = this.standaloneBarDockControlInventory;
            this.bar3.Text = "barStockDocs";
            // 
            // bar1
            // 
            this.bar1.BarName = "BarReceiptOperations";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar1.FloatLocation = new System.Drawing.Point(479, 741);
            this.bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItem1),
            new LinkPersistInfo(this.barButtonItem2, true)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.StandaloneBarDockControl = this.standaloneBarDockControlReceiptOperation;
            this.bar1.Text = "BarReceiptOperations";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Dodaj operację";
            this.barButtonItem1.Id = 1;
            this.barButtonItem1.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.DisabledImage")));
            this.barButtonItem1.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.DisabledLargeImage")));
            this.barButtonItem1.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.Image")));
            this.barButtonItem1.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.LargeImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Usuń operację";
            this.barButtonItem2.Id = 4;
            this.barButtonItem2.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.ImageOptions.DisabledImage")));
            this.barButtonItem2.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.ImageOptions.DisabledLargeImage")));
            this.barButtonItem2.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.ImageOptions.Image")));
            this.barButtonItem2.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.ImageOptions.LargeImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // standaloneBarDockControlReceiptOperation
            // 
            this.standaloneBarDockControlReceiptOperation.AutoSize = true;
            this.standaloneBarDockControlReceiptOperation.CausesValidation = false;
            this.standaloneBarDockControlReceiptOperation.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlReceiptOperation.Location = new System.Drawing.Point(0, 0);
            this.standaloneBarDockControlReceiptOperation.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlReceiptOperation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.standaloneBarDockControlReceiptOperation.Name = "standaloneBarDockControlReceiptOperation";
            this.standaloneBarDockControlReceiptOperation.Size = new System.Drawing.Size(965, 39);
            this.standaloneBarDockControlReceiptOperation.Text = "standaloneBarDockControl1";
            // 
            // bar2
            // 
            this.bar2.BarName = "BerReceiptRelations";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar2.FloatLocation = new System.Drawing.Point(519, 419);
            this.bar2.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItem3),
            new LinkPersistInfo(this.barButtonItem4, true)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableClose = true;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.StandaloneBarDockControl = this.standaloneBarDockControlRelations;
            this.bar2.Text = "BerReceiptRelations";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "Dodaj poprzednik";
            this.barButtonItem3.Id = 5;
            this.barButtonItem3.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem3.ImageOptions.DisabledImage")));
            this.barButtonItem3.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem3.ImageOptions.DisabledLargeImage")));
            this.barButtonItem3.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem3.ImageOptions.Image")));
            this.barButtonItem3.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem3.ImageOptions.LargeImage")));
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Caption = "Usuń";
            this.barButtonItem4.Id = 6;
            this.barButtonItem4.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem4.ImageOptions.DisabledImage")));
            this.barButtonItem4.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem4.ImageOptions.DisabledLargeImage")));
            this.barButtonItem4.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem4.ImageOptions.Image")));
            this.barButtonItem4.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem4.ImageOptions.LargeImage")));
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // standaloneBarDockControlRelations
            // 
            this.standaloneBarDockControlRelations.CausesValidation = false;
            this.standaloneBarDockControlRelations.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlRelations.Location = new System.Drawing.Point(0, 0);
            this.standaloneBarDockControlRelations.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlRelations.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.standaloneBarDockControlRelations.Name = "standaloneBarDockControlRelations";
            this.standaloneBarDockControlRelations.Size = new System.Drawing.Size(965, 33);
            this.standaloneBarDockControlRelations.Text = "standaloneBarDockControl1";
            // 
            // bar4
            // 
            this.bar4.BarName = "BarReceiptBOM";
            this.bar4.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.bar4.DockCol = 0;
            this.bar4.DockRow = 0;
            this.bar4.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar4.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItem5),
            new LinkPersistInfo(this.barEditItem1, true),
            new LinkPersistInfo(this.barButtonItem6, true),
            new LinkPersistInfo(this.barButtonItem7, true)});
            this.bar4.OptionsBar.AllowQuickCustomization = false;
            this.bar4.OptionsBar.DisableClose = true;
            this.bar4.OptionsBar.DisableCustomization = true;
            this.bar4.OptionsBar.UseWholeRow = true;
            this.bar4.StandaloneBarDockControl = this.standaloneBarDockControl1;
            this.bar4.Text = "BarReceiptBOM";
            // 
            // barButtonItem5
            // 
            this.barButtonItem5.Caption = "Dodaj ze słownika";
            this.barButtonItem5.Id = 7;
            this.barButtonItem5.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem5.ImageOptions.DisabledImage")));
            this.barButtonItem5.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem5.ImageOptions.DisabledLargeImage")));
            this.barButtonItem5.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem5.ImageOptions.Image")));
            this.barButtonItem5.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem5.ImageOptions.LargeImage")));
            this.barButtonItem5.Name = "barButtonItem5";
            this.barButtonItem5.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "Dodaj kod:";
            this.barEditItem1.Edit = this.repositoryItemButtonEdit1;
            this.barEditItem1.EditWidth = 170;
            this.barEditItem1.Id = 14;
            this.barEditItem1.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barEditItem1.ImageOptions.DisabledLargeImage")));
            this.barEditItem1.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barEditItem1.ImageOptions.LargeImage")));
            this.barEditItem1.Name = "barEditItem1";
            this.barEditItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemButtonEdit1
            // 
            this.repositoryItemButtonEdit1.AutoHeight = false;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // 
            // barButtonItem6
            // 
            this.barButtonItem6.Caption = "Usuń materiał";
            this.barButtonItem6.Id = 8;
            this.barButtonItem6.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem6.ImageOptions.DisabledImage")));
            this.barButtonItem6.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem6.ImageOptions.DisabledLargeImage")));
            this.barButtonItem6.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem6.ImageOptions.Image")));
            this.barButtonItem6.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem6.ImageOptions.LargeImage")));
            this.barButtonItem6.Name = "barButtonItem6";
            this.barButtonItem6.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barButtonItem7
            // 
            this.barButtonItem7.Caption = "Wyświetl technologię";
            this.barButtonItem7.Id = 18;
            this.barButtonItem7.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem7.ImageOptions.DisabledImage")));
            this.barButtonItem7.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem7.ImageOptions.DisabledLargeImage")));
            this.barButtonItem7.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem7.ImageOptions.Image")));
            this.barButtonItem7.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem7.ImageOptions.LargeImage")));
            this.barButtonItem7.Name = "barButtonItem7";
            this.barButtonItem7.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // standaloneBarDockControl1
            // 
            this.standaloneBarDockControl1.CausesValidation = false;
            this.standaloneBarDockControl1.Location = new System.Drawing.Point(31, 198);
            this.standaloneBarDockControl1.Manager = this.BarManagerDoc;
            this.standaloneBarDockControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            this.standaloneBarDockControl1.Size = new System.Drawing.Size(965, 39);
            this.standaloneBarDockControl1.Text = "standaloneBarDockControl1";
            // 
            // bar5
            // 
            this.bar5.BarName = "BarReceiptTrash";
            this.bar5.DockCol = 0;
            this.bar5.DockRow = 0;
            this.bar5.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar5.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItem8),
            new LinkPersistInfo(this.barEditItem2, true),
            new LinkPersistInfo(this.barButtonItem9, true)});
            this.bar5.OptionsBar.AllowQuickCustomization = false;
            this.bar5.OptionsBar.AllowRename = true;
            this.bar5.OptionsBar.DisableClose = true;
            this.bar5.OptionsBar.DisableCustomization = true;
            this.bar5.OptionsBar.UseWholeRow = true;
            this.bar5.StandaloneBarDockControl = this.standaloneBarDockControl2;
            this.bar5.Text = "BarReceiptTrash";
            // 
            // barButtonItem8
            // 
            this.barButtonItem8.Caption = "Dodaj ze słownika";
            this.barButtonItem8.Id = 9;
            this.barButtonItem8.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem8.ImageOptions.DisabledImage")));
            this.barButtonItem8.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem8.ImageOptions.DisabledLargeImage")));
            this.barButtonItem8.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem8.ImageOptions.Image")));
            this.barButtonItem8.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem8.ImageOptions.LargeImage")));
            this.barButtonItem8.Name = "barButtonItem8";
            this.barButtonItem8.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barEditItem2
            // 
            this.barEditItem2.Caption = "Dodaj kod:";
            this.barEditItem2.Edit = this.repositoryItemButtonEdit2;
            this.barEditItem2.EditWidth = 170;
            this.barEditItem2.Id = 17;
            this.barEditItem2.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barEditItem2.ImageOptions.DisabledLargeImage")));
            this.barEditItem2.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barEditItem2.ImageOptions.LargeImage")));
            this.barEditItem2.Name = "barEditItem2";
            this.barEditItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemButtonEdit2
            // 
            this.repositoryItemButtonEdit2.AutoHeight = false;
            this.repositoryItemButtonEdit2.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)});
            this.repositoryItemButtonEdit2.Name = "repositoryItemButtonEdit2";
            // 
            // barButtonItem9
            // 
            this.barButtonItem9.Caption = "Usuń pozycję";
            this.barButtonItem9.Id = 10;
            this.barButtonItem9.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem9.ImageOptions.DisabledImage")));
            this.barButtonItem9.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem9.ImageOptions.DisabledLargeImage")));
            this.barButtonItem9.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem9.ImageOptions.Image")));
            this.barButtonItem9.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem9.ImageOptions.LargeImage")));
            this.barButtonItem9.Name = "barButtonItem9";
            this.barButtonItem9.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // standaloneBarDockControl2
            // 
            this.standaloneBarDockControl2.CausesValidation = false;
            this.standaloneBarDockControl2.Location = new System.Drawing.Point(31, 198);
            this.standaloneBarDockControl2.Manager = this.BarManagerDoc;
            this.standaloneBarDockControl2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.standaloneBarDockControl2.Name = "standaloneBarDockControl2";
            this.standaloneBarDockControl2.Size = new System.Drawing.Size(965, 39);
            this.standaloneBarDockControl2.Text = "standaloneBarDockControl1";
            // 
            // bar6
            // 
            this.bar6.BarName = "BarReceiptCosts";
            this.bar6.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.bar6.DockCol = 0;
            this.bar6.DockRow = 0;
            this.bar6.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar6.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItem10),
            new LinkPersistInfo(this.barButtonItem11, true)});
            this.bar6.OptionsBar.AllowQuickCustomization = false;
            this.bar6.OptionsBar.DisableClose = true;
            this.bar6.OptionsBar.DisableCustomization = true;
            this.bar6.OptionsBar.UseWholeRow = true;
            this.bar6.StandaloneBarDockControl = this.standaloneBarDockControl3;
            this.bar6.Text = "BarReceiptCosts";
            // 
            // barButtonItem10
            // 
            this.barButtonItem10.Caption = "Dodaj koszt";
            this.barButtonItem10.Id = 15;
            this.barButtonItem10.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem10.ImageOptions.DisabledImage")));
            this.barButtonItem10.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem10.ImageOptions.DisabledLargeImage")));
            this.barButtonItem10.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem10.ImageOptions.Image")));
            this.barButtonItem10.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem10.ImageOptions.LargeImage")));
            this.barButtonItem10.Name = "barButtonItem10";
            this.barButtonItem10.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barButtonItem11
            // 
            this.barButtonItem11.Caption = "Usuń koszt";
            this.barButtonItem11.Id = 16;
            this.barButtonItem11.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem11.ImageOptions.DisabledImage")));
            this.barButtonItem11.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem11.ImageOptions.DisabledLargeImage")));
            this.barButtonItem11.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem11.ImageOptions.Image")));
            this.barButtonItem11.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItem11.ImageOptions.LargeImage")));
            this.barButtonItem11.Name = "barButtonItem11";
            this.barButtonItem11.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // standaloneBarDockControl3
            // 
            this.standaloneBarDockControl3.CausesValidation = false;
            this.standaloneBarDockControl3.Location = new System.Drawing.Point(31, 198);
            this.standaloneBarDockControl3.Manager = this.BarManagerDoc;
            this.standaloneBarDockControl3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.standaloneBarDockControl3.Name = "standaloneBarDockControl3";
            this.standaloneBarDockControl3.Size = new System.Drawing.Size(965, 39);
            this.standaloneBarDockControl3.Text = "standaloneBarDockControl1";
            // 
            // barEditItem3
            // 
            this.barEditItem3.Edit = null;
            this.barEditItem3.Name = "barEditItem3";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // BarOperations
            // 
            this.BarOperations.BarName = "BarOperations";
            this.BarOperations.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.BarOperations.DockCol = 0;
            this.BarOperations.DockRow = 0;
            this.BarOperations.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.BarOperations.OptionsBar.AllowQuickCustomization = false;
            this.BarOperations.OptionsBar.AllowRename = true;
            this.BarOperations.OptionsBar.DisableClose = true;
            this.BarOperations.OptionsBar.DisableCustomization = true;
            this.BarOperations.OptionsBar.UseWholeRow = true;
            this.BarOperations.StandaloneBarDockControl = this.standaloneBarDockControlOperations;
            this.BarOperations.Text = "BarOperations";
            // 
            // frmOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(976, 683);
            this.IconOptions.ShowIcon = false;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmOrder";
            this.Text = "Zlecenie";

            ((ISupportInitialize)uow).EndInit();
            ((ISupportInitialize)UserPanel).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((ISupportInitialize)layoutControlMain).EndInit();
            this.layoutControlMain.ResumeLayout(false);
            ((ISupportInitialize)cmbPriority.Properties).EndInit();
            ((ISupportInitialize)txtMainProduct.Properties).EndInit();
            ((ISupportInitialize)cmbMaterialFlushMethod.Properties).EndInit();
            ((ISupportInitialize)ChartOperations).EndInit();
            ((ISupportInitialize)chartMaterials).EndInit();
            ((ISupportInitialize)grdPlanDemands).EndInit();
            ((ISupportInitialize)gvPlanDemands).EndInit();
            ((ISupportInitialize)panelControl6).EndInit();
            panelControl6.ResumeLayout(false);
            panelControl6.PerformLayout();
            ((ISupportInitialize)grdDeliveryNumber).EndInit();
            ((ISupportInitialize)gvDeliveryNumber).EndInit();
            ((ISupportInitialize)panelControl5).EndInit();
            panelControl5.ResumeLayout(false);
            panelControl5.PerformLayout();
            ((ISupportInitialize)gvDeliveryInfo).EndInit();
            ((ISupportInitialize)grdStockDocs).EndInit();
            ((ISupportInitialize)gvStockDocs).EndInit();
            ((ISupportInitialize)panelControl4).EndInit();
            panelControl4.ResumeLayout(false);
            panelControl4.PerformLayout();
            ((ISupportInitialize)grdTrash).EndInit();
            ((ISupportInitialize)gvTrash).EndInit();
            ((ISupportInitialize)panelControl3).EndInit();
            panelControl3.ResumeLayout(false);
            panelControl3.PerformLayout();
            ((ISupportInitialize)grdCosts).EndInit();
            ((ISupportInitialize)gvCosts).EndInit();
            ((ISupportInitialize)panelControl2).EndInit();
            panelControl2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl1.Panel1).EndInit();
            splitContainerControl1.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl1.Panel2).EndInit();
            splitContainerControl1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl1).EndInit();
            splitContainerControl1.ResumeLayout(false);
            ((ISupportInitialize)grdOperations).EndInit();
            ((ISupportInitialize)gvOperations).EndInit();
            ((ISupportInitialize)splitContainerControl2.Panel1).EndInit();
            splitContainerControl2.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl2.Panel2).EndInit();
            splitContainerControl2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl2).EndInit();
            splitContainerControl2.ResumeLayout(false);
            ((ISupportInitialize)grdRelations).EndInit();
            ((ISupportInitialize)gvRelations).EndInit();
            ((ISupportInitialize)grdMachines).EndInit();
            ((ISupportInitialize)gvMachines).EndInit();
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            panelControl1.PerformLayout();
            ((ISupportInitialize)grdMaterials).EndInit();
            ((ISupportInitialize)gvMaterials).EndInit();
            ((ISupportInitialize)splitContainerControl3.Panel1).EndInit();
            splitContainerControl3.Panel1.ResumeLayout(false);
            splitContainerControl3.Panel1.PerformLayout();
            ((ISupportInitialize)splitContainerControl3.Panel2).EndInit();
            splitContainerControl3.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl3).EndInit();
            splitContainerControl3.ResumeLayout(false);
            ((ISupportInitialize)grdJobs).EndInit();
            ((ISupportInitialize)gvJobs).EndInit();
            ((ISupportInitialize)grdStartedOperation).EndInit();
            ((ISupportInitialize)gvStartedOperation).EndInit();
            ((ISupportInitialize)txtHeaderReceiptCode.Properties).EndInit();
            ((ISupportInitialize)txtHeaderQTYTrash.Properties).EndInit();
            ((ISupportInitialize)txtLotSize.Properties).EndInit();
            ((ISupportInitialize)txtHeaderQTYAll.Properties).EndInit();
            ((ISupportInitialize)dpPeriod.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dpPeriod.Properties).EndInit();
            ((ISupportInitialize)cmbPriceCalculateType.Properties).EndInit();
            ((ISupportInitialize)txtHeaderQTYProduced.Properties).EndInit();
            ((ISupportInitialize)txtHeaderQTYPlaned.Properties).EndInit();
            ((ISupportInitialize)cmbMFOrderStatus.Properties).EndInit();
            ((ISupportInitialize)dtDateStop.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dtDateStop.Properties).EndInit();
            ((ISupportInitialize)dtDateStart.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dtDateStart.Properties).EndInit();
            ((ISupportInitialize)txtComments.Properties).EndInit();
            ((ISupportInitialize)dtCreateDate.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dtCreateDate.Properties).EndInit();
            ((ISupportInitialize)txtCreatedBy.Properties).EndInit();
            ((ISupportInitialize)cmbOrderType.Properties).EndInit();
            ((ISupportInitialize)txtFullNumber.Properties).EndInit();
            ((ISupportInitialize)cmbHeaderDestSiteID.Properties).EndInit();
            ((ISupportInitialize)dtDueDate.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dtDueDate.Properties).EndInit();
            ((ISupportInitialize)txtHeaderItemCode.Properties).EndInit();
            ((ISupportInitialize)txtHeaderItemName.Properties).EndInit();
            ((ISupportInitialize)txtMainOrder.Properties).EndInit();
            ((ISupportInitialize)txtParentOrderLineID.Properties).EndInit();
            ((ISupportInitialize)txtPlanningID.Properties).EndInit();
            ((ISupportInitialize)textEditDestSiteCode.Properties).EndInit();
            ((ISupportInitialize)textHeaderUoM.Properties).EndInit();
            ((ISupportInitialize)layoutControlGroup1).EndInit();
            ((ISupportInitialize)layoutControlGroupProduct).EndInit();
            ((ISupportInitialize)layoutControlItemHeaderReceiptCode).EndInit();
            ((ISupportInitialize)layoutControlItem6).EndInit();
            ((ISupportInitialize)layoutControlItemHeaderItemCode).EndInit();
            ((ISupportInitialize)layoutControlGroupOrder).EndInit();
            ((ISupportInitialize)layoutControlItemFullNumber).EndInit();
            ((ISupportInitialize)layoutControlItemDueDate).EndInit();
            ((ISupportInitialize)layoutControlItemOrderType).EndInit();
            ((ISupportInitialize)layoutControlItemHeaderQTYProduced).EndInit();
            ((ISupportInitialize)layoutControlItemHeaderQTYPlaned).EndInit();
            ((ISupportInitialize)layoutControlItemHeaderDestSiteID).EndInit();
            ((ISupportInitialize)layoutControlItemMFOrderStatus).EndInit();
            ((ISupportInitialize)simpleSeparator3).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ((ISupportInitialize)layoutControlDestSiteCode).EndInit();
            ((ISupportInitialize)tabbedControlGroupPositions).EndInit();
            ((ISupportInitialize)layoutControlOrderParams).EndInit();
            ((ISupportInitialize)AdditionalFieldsGroup).EndInit();
            ((ISupportInitialize)layoutControlGroupQTY).EndInit();
            ((ISupportInitialize)layoutControlItemHeaderQTYAll).EndInit();
            ((ISupportInitialize)layoutControlItemHeaderQTYTrash).EndInit();
            ((ISupportInitialize)layoutControlItemLotSize).EndInit();
            ((ISupportInitialize)layoutControlItemHeaderUoM).EndInit();
            ((ISupportInitialize)layoutControlGroupGlobalInfo).EndInit();
            ((ISupportInitialize)layoutControlItemPlanningID).EndInit();
            ((ISupportInitialize)layoutControlItemParentOrderLineID).EndInit();
            ((ISupportInitialize)layoutControlItemComments).EndInit();
            ((ISupportInitialize)layoutControlItemPriceCalculateType).EndInit();
            ((ISupportInitialize)layoutControlItemMaterialFlushMethod).EndInit();
            ((ISupportInitialize)layoutControlItemMainProduct).EndInit();
            ((ISupportInitialize)layoutControlItemMainOrder).EndInit();
            ((ISupportInitialize)simpleSeparator1).EndInit();
            ((ISupportInitialize)layoutControlItemPriority).EndInit();
            ((ISupportInitialize)layoutControlGroupOrdersAndPlansItem).EndInit();
            ((ISupportInitialize)layoutControlItem30).EndInit();
            ((ISupportInitialize)layoutControlGroupDeadline).EndInit();
            ((ISupportInitialize)layoutControlItemCreateDate).EndInit();
            ((ISupportInitialize)layoutControlItemDateStart).EndInit();
            ((ISupportInitialize)layoutControlItemDateStop).EndInit();
            ((ISupportInitialize)layoutControlItemPeriod).EndInit();
            ((ISupportInitialize)layoutControlItemCreatedBy).EndInit();
            ((ISupportInitialize)tpOperations).EndInit();
            ((ISupportInitialize)layoutControlItem25).EndInit();
            ((ISupportInitialize)tpMaterials).EndInit();
            ((ISupportInitialize)layoutControlItem24).EndInit();
            ((ISupportInitialize)tpCosts).EndInit();
            ((ISupportInitialize)layoutControlItem26).EndInit();
            ((ISupportInitialize)tpTrash).EndInit();
            ((ISupportInitialize)layoutControlItem27).EndInit();
            ((ISupportInitialize)tpDeliveryNumber).EndInit();
            ((ISupportInitialize)layoutControlItem33).EndInit();
            ((ISupportInitialize)tpStockDocs).EndInit();
            ((ISupportInitialize)layoutControlItem28).EndInit();
            ((ISupportInitialize)tpJobs).EndInit();
            ((ISupportInitialize)layoutControlItem29).EndInit();
            ((ISupportInitialize)layoutControlGroup6).EndInit();
            ((ISupportInitialize)tabbedControlGroup2).EndInit();
            ((ISupportInitialize)layoutControlGroup11).EndInit();
            ((ISupportInitialize)layoutControlItem31).EndInit();
            ((ISupportInitialize)layoutControlGroup12).EndInit();
            ((ISupportInitialize)layoutControlItem32).EndInit();
            ((ISupportInitialize)tbAttachments).EndInit();
            ((ISupportInitialize)Root1).EndInit();
            ((ISupportInitialize)emptySpaceItem4).EndInit();
            ((ISupportInitialize)repositoryItemButtonEdit1).EndInit();
            ((ISupportInitialize)repositoryItemButtonEdit2).EndInit();
            ((ISupportInitialize)repositoryItemTextEdit1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
