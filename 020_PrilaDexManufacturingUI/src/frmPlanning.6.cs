/*
 * Builds the planning form: plan header fields, a demand grid and a product structure tree on
 * tabs, with toolbars wired to handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmPlanning : PrilaDex.Manufacturing.UI.UITemplates.UIBaseDoc
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// All components are suspended with BeginInit and SuspendLayout before their properties
        /// are set, and resumed only afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FormResourceManager resources = new FormResourceManager(typeof(frmPlanning));
            this.txtDescription = new DevExpress.XtraEditors.MemoExEdit();
            this.layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this.txtFullNumber = new DevExpress.XtraEditors.TextEdit();
            this.cmbStatus = new DevExpress.XtraEditors.LookUpEdit();
            this.dtValidTo = new DevExpress.XtraEditors.DateEdit();
            this.dtStartDate = new DevExpress.XtraEditors.DateEdit();
            this.dtCreateDate = new DevExpress.XtraEditors.DateEdit();
            this.cmbPlanCalendar = new DevExpress.XtraEditors.LookUpEdit();
            this.dtEndDate = new DevExpress.XtraEditors.DateEdit();
            this.cmbTypeID = new DevExpress.XtraEditors.LookUpEdit();
            this.layoutControlGroupPlan = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemTypeID = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemFullNumber = new DevExpress.XtraLayout.LayoutControlItem();
            this.Status = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemValidTo = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemStartDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemEndDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemPlanCalendar = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemCreateDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlMain = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroupAdditionalFields = new DevExpress.XtraLayout.LayoutControlGroup();
            this.grdDemand = new DevExpress.XtraGrid.GridControl();
            this.gvDemand = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.standaloneBarDockControlDemand = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.grdOperations = new DevExpress.XtraGrid.GridControl();
            this.gvOperations = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grdReceiptMaterials = new DevExpress.XtraGrid.GridControl();
            this.gvReceiptMaterials = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.treeListProducts = new DevExpress.XtraTreeList.TreeList();
            this.imageListPosTypes = new System.Windows.Forms.ImageList(this.components);
            this.txtCurrentStock = new DevExpress.XtraEditors.CalcEdit();
            this.txtCurrentStockTotal = new DevExpress.XtraEditors.CalcEdit();
            this.txtCurrentQtyInManufacturing = new DevExpress.XtraEditors.CalcEdit();
            this.txtCurrentQtyRequiredForOrders = new DevExpress.XtraEditors.CalcEdit();
            this.txtCurrentPlanRequirements = new DevExpress.XtraEditors.CalcEdit();
            this.standaloneBarDockControlStructure = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemPlan = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemAdditionalFields = new DevExpress.XtraLayout.LayoutControlItem();
            this.tabbedControlGroupAllGrids = new DevExpress.XtraLayout.TabbedControlGroup();
            this.layoutControlGroupDemands = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroupDetails = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup7 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tabbedControlGroup2 = new DevExpress.XtraLayout.TabbedControlGroup();
            this.layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup6 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup5 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            this.splitterItem1 = new DevExpress.XtraLayout.SplitterItem();
            this.barDemand = new DevExpress.XtraBars.Bar();
            this.barEditItemDemandCode = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemButtonEditDemandCode = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.btnAddDemand = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddOrders = new DevExpress.XtraBars.BarButtonItem();
            this.btnRemoveDemand = new DevExpress.XtraBars.BarButtonItem();
            this.btnAggregateWithDetails = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barProductStructure = new DevExpress.XtraBars.Bar();
            this.btnCalculateStructure = new DevExpress.XtraBars.BarButtonItem();
            this.btnRemoveStructure = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItemFilterOperations = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckEditFilterOperations = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.btnExpandTree = new DevExpress.XtraBars.BarButtonItem();
            this.btnShrinkTree = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemCheckEditFilterMaterials = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barDemandOperations = new DevExpress.XtraBars.Bar();
            this.btnAddSemiProducts = new DevExpress.XtraBars.BarButtonItem();
            this.btnAggregate = new DevExpress.XtraBars.BarButtonItem();
            this.sidePanel1 = new DevExpress.XtraEditors.SidePanel();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).BeginInit();
            this.layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFullNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtValidTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtValidTo.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtStartDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtStartDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtCreateDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtCreateDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPlanCalendar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtEndDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtEndDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTypeID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupPlan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTypeID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemFullNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Status)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemValidTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemStartDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemEndDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemPlanCalendar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemCreateDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).BeginInit();
            this.layoutControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupAdditionalFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdDemand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDemand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdOperations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvOperations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdReceiptMaterials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReceiptMaterials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListProducts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentStock.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentStockTotal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentQtyInManufacturing.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentQtyRequiredForOrders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentPlanRequirements.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemPlan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemAdditionalFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroupAllGrids)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupDemands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditDemandCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFilterOperations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFilterMaterials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManagerDoc)).BeginInit();
            this.SuspendLayout();
            // 
            // BarManagerDoc
            // 
            this.BarManagerDoc.AllowCustomization = false;
            this.BarManagerDoc.AllowMoveBarOnToolbar = false;
            this.BarManagerDoc.AllowQuickCustomization = false;
            this.BarManagerDoc.AllowShowToolbarsPopup = false;
            this.BarManagerDoc.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barDemand,
            this.barProductStructure,
            this.barDemandOperations});
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlStructure);
            this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlDemand);
            this.BarManagerDoc.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAddDemand,
            this.btnRemoveDemand,
            this.btnAddOrders,
            this.barEditItemDemandCode,
            this.btnAggregateWithDetails,
            this.btnCalculateStructure,
            this.barEditItemFilterOperations,
            this.btnAggregate,
            this.btnExpandTree,
            this.btnShrinkTree,
            this.btnRemoveStructure,
            this.btnAddSemiProducts});
            this.BarManagerDoc.MaxItemId = 24;
            this.BarManagerDoc.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemButtonEditDemandCode,
            this.repositoryItemTextEdit2,
            this.repositoryItemCheckEditFilterOperations,
            this.repositoryItemCheckEditFilterMaterials});
            // 
            // UserPanel
            // 
            this.UserPanel.Controls.Add(this.layoutControlMain);
            this.UserPanel.Size = new System.Drawing.Size(1080, 693);
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(428, 33);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtDescription.Properties.ShowIcon = false;
            this.txtDescription.Size = new System.Drawing.Size(62, 20);
            this.txtDescription.StyleController = this.layoutControl2;
            this.txtDescription.TabIndex = 34;
            // 
            // layoutControl2
            // 
            this.layoutControl2.Controls.Add(this.txtFullNumber);
            this.layoutControl2.Controls.Add(this.cmbStatus);
            this.layoutControl2.Controls.Add(this.dtValidTo);
            this.layoutControl2.Controls.Add(this.dtStartDate);
            this.layoutControl2.Controls.Add(this.dtCreateDate);
            this.layoutControl2.Controls.Add(this.txtDescription);
            this.layoutControl2.Controls.Add(this.cmbPlanCalendar);
            this.layoutControl2.Controls.Add(this.dtEndDate);
            this.layoutControl2.Controls.Add(this.cmbTypeID);
            this.layoutControl2.Location = new System.Drawing.Point(12, 12);
            this.layoutControl2.Name = "layoutControl2";
            this.layoutControl2.Root = this.layoutControlGroupPlan;
            this.layoutControl2.Size = new System.Drawing.Size(502, 116);
            this.layoutControl2.TabIndex = 73;
            this.layoutControl2.Text = "layoutControl2";
            // 
            // txtFullNumber
            // 
            this.txtFullNumber.Location = new System.Drawing.Point(108, 57);
            this.txtFullNumber.Name = "txtFullNumber";
            this.txtFullNumber.Properties.ReadOnly = true;
            this.txtFullNumber.Size = new System.Drawing.Size(50, 20);
            this.txtFullNumber.StyleController = this.layoutControl2;
            this.txtFullNumber.TabIndex = 32;
            // 
            // cmbStatus
            // 
            this.cmbStatus.Location = new System.Drawing.Point(108, 81);
            this.cmbStatus.MenuManager = this.BarManagerDoc;
            this.cmbStatus.Name = "cmbStatus";
            this.cmbStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbStatus.Properties.ReadOnly = true;
            this.cmbStatus.Size = new System.Drawing.Size(50, 20);
            this.cmbStatus.StyleController = this.layoutControl2;
            this.cmbStatus.TabIndex = 53;
            // 
            // dtValidTo
            // 
            this.dtValidTo.EditValue = null;
            this.dtValidTo.Location = new System.Drawing.Point(268, 33);
            this.dtValidTo.MenuManager = this.BarManagerDoc;
            this.dtValidTo.Name = "dtValidTo";
            this.dtValidTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtValidTo.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtValidTo.Size = new System.Drawing.Size(50, 20);
            this.dtValidTo.StyleController = this.layoutControl2;
            this.dtValidTo.TabIndex = 61;
            // 
            // dtStartDate
            // 
            this.dtStartDate.EditValue = new System.DateTime(2006, 2, 28, 0, 0, 0, 0);
            this.dtStartDate.Location = new System.Drawing.Point(268, 57);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtStartDate.Properties.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.False;
            this.dtStartDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtStartDate.Properties.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Classic;
            this.dtStartDate.Properties.ShowWeekNumbers = true;
            this.dtStartDate.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this.dtStartDate.Size = new System.Drawing.Size(50, 20);
            this.dtStartDate.StyleController = this.layoutControl2;
            this.dtStartDate.TabIndex = 1;
            // 
            // dtCreateDate
            // 
            this.dtCreateDate.EditValue = new System.DateTime(2006, 2, 28, 0, 0, 0, 0);
            this.dtCreateDate.Location = new System.Drawing.Point(428, 81);
            this.dtCreateDate.Name = "dtCreateDate";
            this.dtCreateDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtCreateDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtCreateDate.Size = new System.Drawing.Size(62, 20);
            this.dtCreateDate.StyleController = this.layoutControl2;
            this.dtCreateDate.TabIndex = 11;
            // 
            // cmbPlanCalendar
            // 
            this.cmbPlanCalendar.Location = new System.Drawing.Point(428, 57);
            this.cmbPlanCalendar.MenuManager = this.BarManagerDoc;
            this.cmbPlanCalendar.Name = "cmbPlanCalendar";
            this.cmbPlanCalendar.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPlanCalendar.Properties.ReadOnly = true;
            this.cmbPlanCalendar.Size = new System.Drawing.Size(62, 20);
            this.cmbPlanCalendar.StyleController = this.layoutControl2;
            this.cmbPlanCalendar.TabIndex = 57;
            // 
            // dtEndDate
            // 
            this.dtEndDate.EditValue = new System.DateTime(2006, 2, 28, 0, 0, 0, 0);
            this.dtEndDate.Location = new System.Drawing.Point(268, 81);
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtEndDate.Properties.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.False;
            this.dtEndDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtEndDate.Properties.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Classic;
            this.dtEndDate.Properties.ShowWeekNumbers = true;
            this.dtEndDate.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this.dtEndDate.Size = new System.Drawing.Size(50, 20);
            this.dtEndDate.StyleController = this.layoutControl2;
            this.dtEndDate.TabIndex = 2;
            // 
            // cmbTypeID
            // 
            this.cmbTypeID.Location = new System.Drawing.Point(108, 33);
            this.cmbTypeID.Name = "cmbTypeID";
            this.cmbTypeID.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTypeID.Size = new System.Drawing.Size(50, 20);
            this.cmbTypeID.StyleController = this.layoutControl2;
            this.cmbTypeID.TabIndex = 33;
            // 
            // layoutControlGroupPlan
            // 
            this.layoutControlGroupPlan.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemTypeID,
            this.layoutControlItemFullNumber,
            this.Status,
            this.layoutControlItemValidTo,
            this.layoutControlItemStartDate,
            this.layoutControlItemEndDate,
            this.layoutControlItemDescription,
            this.layoutControlItemPlanCalendar,
            this.layoutControlItemCreateDate,
            this.emptySpaceItem1,
            this.emptySpaceItem2});
            this.layoutControlGroupPlan.Name = "layoutControlGroupPlan";
            this.layoutControlGroupPlan.OptionsItemText.TextAlignMode = (DevExpress.XtraLayout.TextAlignModeGroup)4;
            this.layoutControlGroupPlan.Size = new System.Drawing.Size(502, 116);
            this.layoutControlGroupPlan.Text = "Plan";
            // 
            // layoutControlItemTypeID
            // 
            this.layoutControlItemTypeID.Control = this.cmbTypeID;
            this.layoutControlItemTypeID.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemTypeID.Name = "layoutControlItemTypeID";
            this.layoutControlItemTypeID.Size = new System.Drawing.Size(150, 24);
            this.layoutControlItemTypeID.Text = "Typ";
            this.layoutControlItemTypeID.TextSize = new System.Drawing.Size(84, 13);
            // 
            // layoutControlItemFullNumber
            // 
            this.layoutControlItemFullNumber.Control = this.txtFullNumber;
            this.layoutControlItemFullNumber.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemFullNumber.Name = "layoutControlItemFullNumber";
            this.layoutControlItemFullNumber.Size = new System.Drawing.Size(150, 24);
            this.layoutControlItemFullNumber.Text = "Numer";
            this.layoutControlItemFullNumber.TextSize = new System.Drawing.Size(84, 13);
            // 
            // Status
            // 
            this.Status.Control = this.cmbStatus;
            this.Status.Location = new System.Drawing.Point(0, 48);
            this.Status.Name = "Status";
            this.Status.Size = new System.Drawing.Size(150, 27);
            this.Status.TextSize = new System.Drawing.Size(84, 13);
            // 
            // layoutControlItemValidTo
            // 
            this.layoutControlItemValidTo.Control = this.dtValidTo;
            this.layoutControlItemValidTo.Location = new System.Drawing.Point(160, 0);
            this.layoutControlItemValidTo.Name = "layoutControlItemValidTo";
            this.layoutControlItemValidTo.Size = new System.Drawing.Size(150, 24);
            this.layoutControlItemValidTo.Text = "Ważny do";
            this.layoutControlItemValidTo.TextSize = new System.Drawing.Size(84, 13);
            // 
            // layoutControlItemStartDate
            // 
            this.layoutControlItemStartDate.Control = this.dtStartDate;
            this.layoutControlItemStartDate.Location = new System.Drawing.Point(160, 24);
            this.layoutControlItemStartDate.Name = "layoutControlItemStartDate";
            this.layoutControlItemStartDate.Size = new System.Drawing.Size(150, 24);
            this.layoutControlItemStartDate.Text = "Data rozpoczęcia";
            this.layoutControlItemStartDate.TextSize = new System.Drawing.Size(84, 13);
            // 
            // layoutControlItemEndDate
            // 
            this.layoutControlItemEndDate.Control = this.dtEndDate;
            this.layoutControlItemEndDate.Location = new System.Drawing.Point(160, 48);
            this.layoutControlItemEndDate.Name = "layoutControlItemEndDate";
            this.layoutControlItemEndDate.Size = new System.Drawing.Size(150, 27);
            this.layoutControlItemEndDate.Text = "Data zakończenia";
            this.layoutControlItemEndDate.TextSize = new System.Drawing.Size(84, 13);
            // 
            // layoutControlItemDescription
            // 
            this.layoutControlItemDescription.Control = this.txtDescription;
            this.layoutControlItemDescription.Location = new System.Drawing.Point(320, 0);
            this.layoutControlItemDescription.Name = "layoutControlItemDescription";
            this.layoutControlItemDescription.Size = new System.Drawing.Size(162, 24);
            this.layoutControlItemDescription.Text = "Opis";
            this.layoutControlItemDescription.TextSize = new System.Drawing.Size(84, 13);
            // 
            // layoutControlItemPlanCalendar
            // 
            this.layoutControlItemPlanCalendar.Control = this.cmbPlanCalendar;
            this.layoutControlItemPlanCalendar.Location = new System.Drawing.Point(320, 24);
            this.layoutControlItemPlanCalendar.Name = "layoutControlItemPlanCalendar";
            this.layoutControlItemPlanCalendar.Size = new System.Drawing.Size(162, 24);
            this.layoutControlItemPlanCalendar.Text = "Kalendarz";
            this.layoutControlItemPlanCalendar.TextSize = new System.Drawing.Size(84, 13);
            // 
            // layoutControlItemCreateDate
            // 
            this.layoutControlItemCreateDate.Control = this.dtCreateDate;
            this.layoutControlItemCreateDate.Location = new System.Drawing.Point(320, 48);
            this.layoutControlItemCreateDate.Name = "layoutControlItemCreateDate";
            this.layoutControlItemCreateDate.Size = new System.Drawing.Size(162, 27);
            this.layoutControlItemCreateDate.Text = "Data utworzenia";
            this.layoutControlItemCreateDate.TextSize = new System.Drawing.Size(84, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(150, 0);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(10, 75);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
            this.emptySpaceItem2.Location = new System.Drawing.Point(310, 0);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(10, 75);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlMain
            // 
            this.layoutControlMain.AllowCustomization = false;
            this.layoutControlMain.Controls.Add(this.layoutControl1);
            this.layoutControlMain.Controls.Add(this.grdDemand);
            this.layoutControlMain.Controls.Add(this.standaloneBarDockControlDemand);
            this.layoutControlMain.Controls.Add(this.layoutControl2);
            this.layoutControlMain.Controls.Add(this.grdOperations);
            this.layoutControlMain.Controls.Add(this.grdReceiptMaterials);
            this.layoutControlMain.Controls.Add(this.treeListProducts);
            this.layoutControlMain.Controls.Add(this.txtCurrentStock);
            this.layoutControlMain.Controls.Add(this.txtCurrentStockTotal);
            this.layoutControlMain.Controls.Add(this.txtCurrentQtyInManufacturing);
            this.layoutControlMain.Controls.Add(this.txtCurrentQtyRequiredForOrders);
            this.layoutControlMain.Controls.Add(this.txtCurrentPlanRequirements);
            this.layoutControlMain.Controls.Add(this.standaloneBarDockControlStructure);
            this.layoutControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlMain.Location = new System.Drawing.Point(2, 2);
            this.layoutControlMain.Name = "layoutControlMain";
            this.layoutControlMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(974, 266, 250, 472);
            this.layoutControlMain.Root = this.layoutControlGroup1;
            this.layoutControlMain.Size = new System.Drawing.Size(1076, 689);
            this.layoutControlMain.TabIndex = 43;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Location = new System.Drawing.Point(518, 12);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroupAdditionalFields;
            this.layoutControl1.Size = new System.Drawing.Size(546, 116);
            this.layoutControl1.TabIndex = 79;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // layoutControlGroupAdditionalFields
            // 
            this.layoutControlGroupAdditionalFields.AppearanceGroup.Options.UseTextOptions = true;
            this.layoutControlGroupAdditionalFields.AppearanceGroup.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.layoutControlGroupAdditionalFields.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroupAdditionalFields.ExpandButtonMode = DevExpress.Utils.Controls.ExpandButtonMode.Inverted;
            this.layoutControlGroupAdditionalFields.ExpandButtonVisible = true;
            this.layoutControlGroupAdditionalFields.ExpandOnDoubleClick = true;
            this.layoutControlGroupAdditionalFields.HeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.BeforeText;
            this.layoutControlGroupAdditionalFields.Name = "layoutControlGroupAdditionalFields";
            this.layoutControlGroupAdditionalFields.Text = "Pola dodatkowe";
            this.layoutControlGroupAdditionalFields.TextLocation = (DevExpress.Utils.Locations)3;
            // 
            // grdDemand
            // 
            this.grdDemand.Location = new System.Drawing.Point(24, 172);
            this.grdDemand.MainView = this.gvDemand;
            this.grdDemand.MenuManager = this.BarManagerDoc;
            this.grdDemand.Name = "grdDemand";
            this.grdDemand.Size = new System.Drawing.Size(1028, 493);
            this.grdDemand.TabIndex = 1;
            this.grdDemand.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvDemand});
            // 
            // gvDemand
            // 
            this.gvDemand.GridControl = this.grdDemand;
            this.gvDemand.Name = "gvDemand";
            this.gvDemand.OptionsNavigation.AutoFocusNewRow = true;
            // 
            // standaloneBarDockControlDemand
            // 
            this.standaloneBarDockControlDemand.CausesValidation = false;
            this.standaloneBarDockControlDemand.Location = new System.Drawing.Point(24, 167);
            this.standaloneBarDockControlDemand.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlDemand.Name = "standaloneBarDockControlDemand";
            this.standaloneBarDockControlDemand.Size = new System.Drawing.Size(1028, 1);
            this.standaloneBarDockControlDemand.Text = "standaloneBarDockControl1";
            // 
            // grdOperations
            // 
            this.grdOperations.Location = new System.Drawing.Point(48, 555);
            this.grdOperations.MainView = this.gvOperations;
            this.grdOperations.MenuManager = this.BarManagerDoc;
            this.grdOperations.Name = "grdOperations";
            this.grdOperations.Size = new System.Drawing.Size(688, 86);
            this.grdOperations.TabIndex = 49;
            this.grdOperations.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvOperations});
            // 
            // gvOperations
            // 
            this.gvOperations.GridControl = this.grdOperations;
            this.gvOperations.Name = "gvOperations";
            // 
            // grdReceiptMaterials
            // 
            this.grdReceiptMaterials.Location = new System.Drawing.Point(48, 555);
            this.grdReceiptMaterials.MainView = this.gvReceiptMaterials;
            this.grdReceiptMaterials.MenuManager = this.BarManagerDoc;
            this.grdReceiptMaterials.Name = "grdReceiptMaterials";
            this.grdReceiptMaterials.Size = new System.Drawing.Size(688, 86);
            this.grdReceiptMaterials.TabIndex = 40;
            this.grdReceiptMaterials.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvReceiptMaterials});
            // 
            // gvReceiptMaterials
            // 
            this.gvReceiptMaterials.GridControl = this.grdReceiptMaterials;
            this.gvReceiptMaterials.Name = "gvReceiptMaterials";
            // 
            // treeListProducts
            // 
            this.treeListProducts.Location = new System.Drawing.Point(24, 172);
            this.treeListProducts.Name = "treeListProducts";
            this.treeListProducts.OptionsBehavior.AutoNodeHeight = false;
            this.treeListProducts.OptionsBehavior.AutoPopulateColumns = false;
            this.treeListProducts.OptionsBehavior.AutoSelectAllInEditor = false;
            this.treeListProducts.OptionsFilter.AllowColumnMRUFilterList = false;
            this.treeListProducts.OptionsFilter.AllowFilterEditor = false;
            this.treeListProducts.OptionsFilter.AllowMRUFilterList = false;
            this.treeListProducts.OptionsLayout.RemoveOldColumns = true;
            this.treeListProducts.OptionsMenu.ShowAutoFilterRowItem = false;
            this.treeListProducts.OptionsNavigation.AutoMoveRowFocus = true;
            this.treeListProducts.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.treeListProducts.ParentFieldName = "Parent!";
            this.treeListProducts.RootValue = null;
            this.treeListProducts.SelectImageList = this.imageListPosTypes;
            this.treeListProducts.Size = new System.Drawing.Size(1028, 301);
            this.treeListProducts.StateImageList = this.imageListPosTypes;
            this.treeListProducts.TabIndex = 8;
            // 
            // imageListPosTypes
            // 
            this.imageListPosTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPosTypes.ImageStream")));
            this.imageListPosTypes.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPosTypes.Images.SetKeyName(0, "material.png");
            this.imageListPosTypes.Images.SetKeyName(1, "operation.png");
            this.imageListPosTypes.Images.SetKeyName(2, "trash.png");
            this.imageListPosTypes.Images.SetKeyName(3, "SemiProduct.png");
            this.imageListPosTypes.Images.SetKeyName(4, "productplanned.png");
            this.imageListPosTypes.Images.SetKeyName(5, "cost.png");
            this.imageListPosTypes.Images.SetKeyName(6, "product.png");
            // 
            // txtCurrentStock
            // 
            this.txtCurrentStock.Location = new System.Drawing.Point(945, 532);
            this.txtCurrentStock.MenuManager = this.BarManagerDoc;
            this.txtCurrentStock.Name = "txtCurrentStock";
            this.txtCurrentStock.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtCurrentStock.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.txtCurrentStock.Properties.ReadOnly = true;
            this.txtCurrentStock.Size = new System.Drawing.Size(95, 20);
            this.txtCurrentStock.StyleController = this.layoutControlMain;
            this.txtCurrentStock.TabIndex = 41;
            // 
            // txtCurrentStockTotal
            // 
            this.txtCurrentStockTotal.Location = new System.Drawing.Point(945, 557);
            this.txtCurrentStockTotal.MenuManager = this.BarManagerDoc;
            this.txtCurrentStockTotal.Name = "txtCurrentStockTotal";
            this.txtCurrentStockTotal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtCurrentStockTotal.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.txtCurrentStockTotal.Properties.ReadOnly = true;
            this.txtCurrentStockTotal.Size = new System.Drawing.Size(95, 20);
            this.txtCurrentStockTotal.StyleController = this.layoutControlMain;
            this.txtCurrentStockTotal.TabIndex = 42;
            // 
            // txtCurrentQtyInManufacturing
            // 
            this.txtCurrentQtyInManufacturing.Location = new System.Drawing.Point(945, 582);
            this.txtCurrentQtyInManufacturing.MenuManager = this.BarManagerDoc;
            this.txtCurrentQtyInManufacturing.Name = "txtCurrentQtyInManufacturing";
            this.txtCurrentQtyInManufacturing.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtCurrentQtyInManufacturing.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.txtCurrentQtyInManufacturing.Properties.ReadOnly = true;
            this.txtCurrentQtyInManufacturing.Size = new System.Drawing.Size(95, 20);
            this.txtCurrentQtyInManufacturing.StyleController = this.layoutControlMain;
            this.txtCurrentQtyInManufacturing.TabIndex = 43;
            // 
            // txtCurrentQtyRequiredForOrders
            // 
            this.txtCurrentQtyRequiredForOrders.Location = new System.Drawing.Point(945, 607);
            this.txtCurrentQtyRequiredForOrders.MenuManager = this.BarManagerDoc;
            this.txtCurrentQtyRequiredForOrders.Name = "txtCurrentQtyRequiredForOrders";
            this.txtCurrentQtyRequiredForOrders.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtCurrentQtyRequiredForOrders.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.txtCurrentQtyRequiredForOrders.Properties.ReadOnly = true;
            this.txtCurrentQtyRequiredForOrders.Size = new System.Drawing.Size(95, 20);
            this.txtCurrentQtyRequiredForOrders.StyleController = this.layoutControlMain;
            this.txtCurrentQtyRequiredForOrders.TabIndex = 44;
            // 
            // txtCurrentPlanRequirements
            // 
            this.txtCurrentPlanRequirements.Location = new System.Drawing.Point(945, 632);
            this.txtCurrentPlanRequirements.MenuManager = this.BarManagerDoc;
            this.txtCurrentPlanRequirements.Name = "txtCurrentPlanRequirements";
            this.txtCurrentPlanRequirements.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtCurrentPlanRequirements.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.txtCurrentPlanRequirements.Properties.ReadOnly = true;
            this.txtCurrentPlanRequirements.Size = new System.Drawing.Size(95, 20);
            this.txtCurrentPlanRequirements.StyleController = this.layoutControlMain;
            this.txtCurrentPlanRequirements.TabIndex = 45;
            // 
            // standaloneBarDockControlStructure
            // 
            this.standaloneBarDockControlStructure.CausesValidation = false;
            this.standaloneBarDockControlStructure.Location = new System.Drawing.Point(24, 167);
            this.standaloneBarDockControlStructure.Manager = this.BarManagerDoc;
            this.standaloneBarDockControlStructure.Name = "standaloneBarDockControlStructure";
            this.standaloneBarDockControlStructure.Size = new System.Drawing.Size(1028, 1);
            this.standaloneBarDockControlStructure.Text = "standaloneBarDockControl1";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemPlan,
            this.layoutControlItemAdditionalFields,
            this.tabbedControlGroupAllGrids});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(1076, 689);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItemPlan
            // 
            this.layoutControlItemPlan.Control = this.layoutControl2;
            this.layoutControlItemPlan.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemPlan.Name = "layoutControlItemPlan";
            this.layoutControlItemPlan.Size = new System.Drawing.Size(506, 120);
            this.layoutControlItemPlan.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemPlan.TextVisible = false;
            // 
            // layoutControlItemAdditionalFields
            // 
            this.layoutControlItemAdditionalFields.Control = this.layoutControl1;
            this.layoutControlItemAdditionalFields.Location = new System.Drawing.Point(506, 0);
            this.layoutControlItemAdditionalFields.MaxSize = new System.Drawing.Size(550, 140);
            this.layoutControlItemAdditionalFields.MinSize = new System.Drawing.Size(550, 140);
            this.layoutControlItemAdditionalFields.Name = "layoutControlItemAdditionalFields";
            this.layoutControlItemAdditionalFields.Size = new System.Drawing.Size(550, 140);
            this.layoutControlItemAdditionalFields.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemAdditionalFields.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemAdditionalFields.TextVisible = false;
            // 
            // tabbedControlGroupAllGrids
            // 
            this.tabbedControlGroupAllGrids.CustomizationFormText = "tabbedControlGroup1";
            this.tabbedControlGroupAllGrids.Location = new System.Drawing.Point(0, 120);
            this.tabbedControlGroupAllGrids.Name = "tabbedControlGroupAllGrids";
            this.tabbedControlGroupAllGrids.SelectedTabPage = this.layoutControlGroupDemands;
            this.tabbedControlGroupAllGrids.Size = new System.Drawing.Size(1056, 549);
            this.tabbedControlGroupAllGrids.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroupDemands,
            this.layoutControlGroupDetails});
            this.tabbedControlGroupAllGrids.SelectedPageChanged += new DevExpress.XtraLayout.LayoutTabPageChangedEventHandler(this.TabbedControlGroupAllGrids_SelectedPageChanged);
            this.tabbedControlGroupAllGrids.SelectedPageChanging += new DevExpress.XtraLayout.LayoutTabPageChangingEventHandler(this.TabbedControlGroupAllGrids_SelectedPageChanging);
            // 
            // layoutControlGroupDemands
            // 
            this.layoutControlGroupDemands.CustomizationFormText = "Zapotrzebowanie";
            this.layoutControlGroupDemands.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem8,
            this.layoutControlItem23});
            this.layoutControlGroupDemands.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupDemands.Name = "layoutControlGroupDemands";
            this.layoutControlGroupDemands.Size = new System.Drawing.Size(1032, 502);
            this.layoutControlGroupDemands.Text = "Zapotrzebowanie";
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.grdDemand;
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 5);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(1032, 497);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // layoutControlItem23
            // 
            this.layoutControlItem23.Control = this.standaloneBarDockControlDemand;
            this.layoutControlItem23.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem23.Name = "layoutControlItem23";
            this.layoutControlItem23.Size = new System.Drawing.Size(1032, 5);
            this.layoutControlItem23.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem23.TextVisible = false;
            // 
            // layoutControlGroupDetails
            // 
            this.layoutControlGroupDetails.CustomizationFormText = "Struktura";
            this.layoutControlGroupDetails.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem9,
            this.layoutControlItem10,
            this.layoutControlGroup7,
            this.layoutControlGroup5,
            this.splitterItem1});
            this.layoutControlGroupDetails.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupDetails.Name = "layoutControlGroupDetails";
            this.layoutControlGroupDetails.Size = new System.Drawing.Size(1032, 502);
            this.layoutControlGroupDetails.Text = "Struktura";
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.standaloneBarDockControlStructure;
            this.layoutControlItem9.CustomizationFormText = "layoutControlItem9";
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(1032, 5);
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.treeListProducts;
            this.layoutControlItem10.CustomizationFormText = "layoutControlItem10";
            this.layoutControlItem10.Location = new System.Drawing.Point(0, 5);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(1032, 305);
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextVisible = false;
            // 
            // layoutControlGroup7
            // 
            this.layoutControlGroup7.CustomizationFormText = "Szczegóły pozycji";
            this.layoutControlGroup7.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.tabbedControlGroup2});
            this.layoutControlGroup7.Location = new System.Drawing.Point(0, 320);
            this.layoutControlGroup7.Name = "layoutControlGroup7";
            this.layoutControlGroup7.Size = new System.Drawing.Size(740, 182);
            this.layoutControlGroup7.Text = "Szczegóły pozycji";
            // 
            // tabbedControlGroup2
            // 
            this.tabbedControlGroup2.CustomizationFormText = "Operacje";
            this.tabbedControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.tabbedControlGroup2.Name = "tabbedControlGroup2";
            this.tabbedControlGroup2.SelectedTabPage = this.layoutControlGroup4;
            this.tabbedControlGroup2.Size = new System.Drawing.Size(716, 137);
            this.tabbedControlGroup2.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup4,
            this.layoutControlGroup6});
            this.tabbedControlGroup2.Text = "Operacje";
            // 
            // layoutControlGroup4
            // 
            this.layoutControlGroup4.CustomizationFormText = "Materiały i półprodukty";
            this.layoutControlGroup4.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem11});
            this.layoutControlGroup4.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup4.Name = "layoutControlGroup4";
            this.layoutControlGroup4.Size = new System.Drawing.Size(692, 90);
            this.layoutControlGroup4.Text = "Materiały i półprodukty";
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.grdReceiptMaterials;
            this.layoutControlItem11.CustomizationFormText = "layoutControlItem11";
            this.layoutControlItem11.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(692, 90);
            this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextVisible = false;
            // 
            // layoutControlGroup6
            // 
            this.layoutControlGroup6.CustomizationFormText = "Operacje";
            this.layoutControlGroup6.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem17});
            this.layoutControlGroup6.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup6.Name = "layoutControlGroup6";
            this.layoutControlGroup6.Size = new System.Drawing.Size(692, 90);
            this.layoutControlGroup6.Text = "Operacje";
            // 
            // layoutControlItem17
            // 
            this.layoutControlItem17.Control = this.grdOperations;
            this.layoutControlItem17.CustomizationFormText = "layoutControlItem17";
            this.layoutControlItem17.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem17.Name = "layoutControlItem17";
            this.layoutControlItem17.Size = new System.Drawing.Size(692, 90);
            this.layoutControlItem17.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem17.TextVisible = false;
            // 
            // layoutControlGroup5
            // 
            this.layoutControlGroup5.CustomizationFormText = "Wskazany produkt/półprodukt";
            this.layoutControlGroup5.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem12,
            this.layoutControlItem13,
            this.layoutControlItem14,
            this.layoutControlItem15,
            this.layoutControlItem16});
            this.layoutControlGroup5.Location = new System.Drawing.Point(740, 320);
            this.layoutControlGroup5.Name = "layoutControlGroup5";
            this.layoutControlGroup5.Size = new System.Drawing.Size(238, 182);
            this.layoutControlGroup5.Text = "Wskazany produkt/półprodukt";
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.layoutControlItem12.Control = this.txtCurrentStock;
            this.layoutControlItem12.CustomizationFormText = "Stan w magazynie";
            this.layoutControlItem12.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem12.MaxSize = new System.Drawing.Size(214, 0);
            this.layoutControlItem12.MinSize = new System.Drawing.Size(214, 25);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(214, 29);
            this.layoutControlItem12.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem12.Text = "Stan w magazynie";
            this.layoutControlItem12.TextSize = new System.Drawing.Size(103, 13);
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.layoutControlItem13.Control = this.txtCurrentStockTotal;
            this.layoutControlItem13.CustomizationFormText = "Stan łączny";
            this.layoutControlItem13.Location = new System.Drawing.Point(0, 29);
            this.layoutControlItem13.MaxSize = new System.Drawing.Size(214, 0);
            this.layoutControlItem13.MinSize = new System.Drawing.Size(214, 25);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(214, 26);
            this.layoutControlItem13.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem13.Text = "Stan łączny";
            this.layoutControlItem13.TextSize = new System.Drawing.Size(103, 13);
            // 
            // layoutControlItem14
            // 
            this.layoutControlItem14.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.layoutControlItem14.Control = this.txtCurrentQtyInManufacturing;
            this.layoutControlItem14.CustomizationFormText = "Produkowane";
            this.layoutControlItem14.Location = new System.Drawing.Point(0, 55);
            this.layoutControlItem14.MaxSize = new System.Drawing.Size(214, 0);
            this.layoutControlItem14.MinSize = new System.Drawing.Size(214, 25);
            this.layoutControlItem14.Name = "layoutControlItem14";
            this.layoutControlItem14.Size = new System.Drawing.Size(214, 25);
            this.layoutControlItem14.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem14.Text = "Produkowane";
            this.layoutControlItem14.TextSize = new System.Drawing.Size(103, 13);
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.layoutControlItem15.Control = this.txtCurrentQtyRequiredForOrders;
            this.layoutControlItem15.CustomizationFormText = "W zleceniach";
            this.layoutControlItem15.Location = new System.Drawing.Point(0, 80);
            this.layoutControlItem15.MaxSize = new System.Drawing.Size(214, 0);
            this.layoutControlItem15.MinSize = new System.Drawing.Size(214, 25);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new System.Drawing.Size(214, 25);
            this.layoutControlItem15.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem15.Text = "W zleceniach";
            this.layoutControlItem15.TextSize = new System.Drawing.Size(103, 13);
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.layoutControlItem16.Control = this.txtCurrentPlanRequirements;
            this.layoutControlItem16.CustomizationFormText = "Bieżacy plan ze stanu";
            this.layoutControlItem16.Location = new System.Drawing.Point(0, 105);
            this.layoutControlItem16.MaxSize = new System.Drawing.Size(214, 0);
            this.layoutControlItem16.MinSize = new System.Drawing.Size(214, 25);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new System.Drawing.Size(214, 32);
            this.layoutControlItem16.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem16.Text = "Bieżacy plan ze stanu";
            this.layoutControlItem16.TextSize = new System.Drawing.Size(103, 13);
            // 
            // splitterItem1
            // 
            this.splitterItem1.AllowHotTrack = true;
            this.splitterItem1.CustomizationFormText = "splitterItem1";
            this.splitterItem1.Location = new System.Drawing.Point(0, 310);
            this.splitterItem1.Name = "splitterItem1";
            this.splitterItem1.Size = new System.Drawing.Size(1032, 10);
            // 
            // barDemand
            // 
            this.barDemand.BarName = "barDemands";
            this.barDemand.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.barDemand.DockCol = 0;
            this.barDemand.DockRow = 0;
            this.barDemand.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barDemand.FloatLocation = new System.Drawing.Point(117, 142);
            this.barDemand.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItemDemandCode),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddDemand, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddOrders, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemoveDemand, true)});
            this.barDemand.OptionsBar.AllowRename = true;
            this.barDemand.StandaloneBarDockControl = this.standaloneBarDockControlDemand;
            this.barDemand.Text = "barDemands";
            // 
            // barEditItemDemandCode
            // 
            this.barEditItemDemandCode.Caption = "Dodaj kod:";
            this.barEditItemDemandCode.Edit = this.repositoryItemButtonEditDemandCode;
            this.barEditItemDemandCode.EditWidth = 128;
            this.barEditItemDemandCode.Id = 7;
            this.barEditItemDemandCode.Name = "barEditItemDemandCode";
            this.barEditItemDemandCode.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemButtonEditDemandCode
            // 
            this.repositoryItemButtonEditDemandCode.AutoHeight = false;
            this.repositoryItemButtonEditDemandCode.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)4)});
            this.repositoryItemButtonEditDemandCode.Name = "repositoryItemButtonEditDemandCode";
            // 
            // btnAddDemand
            // 
            this.btnAddDemand.Caption = "Dodaj ze słownika";
            this.btnAddDemand.Id = 1;
            this.btnAddDemand.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAddDemand.ImageOptions.DisabledImage")));
            this.btnAddDemand.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddDemand.ImageOptions.DisabledLargeImage")));
            this.btnAddDemand.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddDemand.ImageOptions.Image")));
            this.btnAddDemand.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddDemand.ImageOptions.LargeImage")));
            this.btnAddDemand.Name = "btnAddDemand";
            this.btnAddDemand.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddDemand.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAddDemand_ItemClick);
            // 
            // btnAddOrders
            // 
            this.btnAddOrders.Caption = "Dodaj z zamówienia";
            this.btnAddOrders.Id = 3;
            this.btnAddOrders.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAddOrders.ImageOptions.DisabledImage")));
            this.btnAddOrders.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddOrders.ImageOptions.DisabledLargeImage")));
            this.btnAddOrders.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddOrders.ImageOptions.Image")));
            this.btnAddOrders.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddOrders.ImageOptions.LargeImage")));
            this.btnAddOrders.Name = "btnAddOrders";
            this.btnAddOrders.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddOrders.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAddOrders_ItemClick);
            // 
            // btnRemoveDemand
            // 
            this.btnRemoveDemand.Caption = "Usuń pozycję";
            this.btnRemoveDemand.Id = 2;
            this.btnRemoveDemand.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveDemand.ImageOptions.DisabledImage")));
            this.btnRemoveDemand.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveDemand.ImageOptions.DisabledLargeImage")));
            this.btnRemoveDemand.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveDemand.ImageOptions.Image")));
            this.btnRemoveDemand.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveDemand.ImageOptions.LargeImage")));
            this.btnRemoveDemand.Name = "btnRemoveDemand";
            this.btnRemoveDemand.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRemoveDemand.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnRemoveDemand_ItemClick);
            // 
            // btnAggregateWithDetails
            // 
            this.btnAggregateWithDetails.Caption = "Rozpisz strukturę";
            this.btnAggregateWithDetails.Id = 8;
            this.btnAggregateWithDetails.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAggregateWithDetails.ImageOptions.DisabledImage")));
            this.btnAggregateWithDetails.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAggregateWithDetails.ImageOptions.DisabledLargeImage")));
            this.btnAggregateWithDetails.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAggregateWithDetails.ImageOptions.Image")));
            this.btnAggregateWithDetails.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAggregateWithDetails.ImageOptions.LargeImage")));
            this.btnAggregateWithDetails.Name = "btnAggregateWithDetails";
            this.btnAggregateWithDetails.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAggregateWithDetails.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAggregateWithDetails_ItemClick);
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // barProductStructure
            // 
            this.barProductStructure.BarName = "barProductStructure";
            this.barProductStructure.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.barProductStructure.DockCol = 0;
            this.barProductStructure.DockRow = 0;
            this.barProductStructure.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barProductStructure.FloatLocation = new System.Drawing.Point(334, 140);
            this.barProductStructure.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCalculateStructure, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemoveStructure),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItemFilterOperations, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExpandTree, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnShrinkTree)});
            this.barProductStructure.OptionsBar.AllowRename = true;
            this.barProductStructure.OptionsBar.UseWholeRow = true;
            this.barProductStructure.StandaloneBarDockControl = this.standaloneBarDockControlStructure;
            this.barProductStructure.Text = "barProductStructure";
            // 
            // btnCalculateStructure
            // 
            this.btnCalculateStructure.Caption = "Rozpisz";
            this.btnCalculateStructure.Id = 12;
            this.btnCalculateStructure.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnCalculateStructure.ImageOptions.DisabledImage")));
            this.btnCalculateStructure.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnCalculateStructure.ImageOptions.DisabledLargeImage")));
            this.btnCalculateStructure.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnCalculateStructure.ImageOptions.Image")));
            this.btnCalculateStructure.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnCalculateStructure.ImageOptions.LargeImage")));
            this.btnCalculateStructure.Name = "btnCalculateStructure";
            this.btnCalculateStructure.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnCalculateStructure.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnCalculateStructure_ItemClick);
            // 
            // btnRemoveStructure
            // 
            this.btnRemoveStructure.Caption = "Usuń strukturę";
            this.btnRemoveStructure.Id = 22;
            this.btnRemoveStructure.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveStructure.ImageOptions.Image")));
            this.btnRemoveStructure.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveStructure.ImageOptions.LargeImage")));
            this.btnRemoveStructure.Name = "btnRemoveStructure";
            this.btnRemoveStructure.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRemoveStructure.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnRemoveStructure_ItemClick);
            // 
            // barEditItemFilterOperations
            // 
            this.barEditItemFilterOperations.Edit = this.repositoryItemCheckEditFilterOperations;
            this.barEditItemFilterOperations.EditWidth = 103;
            this.barEditItemFilterOperations.Id = 15;
            this.barEditItemFilterOperations.Name = "barEditItemFilterOperations";
            this.barEditItemFilterOperations.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemCheckEditFilterOperations
            // 
            this.repositoryItemCheckEditFilterOperations.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemCheckEditFilterOperations.Appearance.Options.UseBackColor = true;
            this.repositoryItemCheckEditFilterOperations.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemCheckEditFilterOperations.AppearanceDisabled.Options.UseBackColor = true;
            this.repositoryItemCheckEditFilterOperations.AppearanceFocused.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemCheckEditFilterOperations.AppearanceFocused.Options.UseBackColor = true;
            this.repositoryItemCheckEditFilterOperations.AppearanceReadOnly.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemCheckEditFilterOperations.AppearanceReadOnly.Options.UseBackColor = true;
            this.repositoryItemCheckEditFilterOperations.AutoHeight = false;
            this.repositoryItemCheckEditFilterOperations.Caption = "Pokaż operacje";
            this.repositoryItemCheckEditFilterOperations.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.repositoryItemCheckEditFilterOperations.Name = "repositoryItemCheckEditFilterOperations";
            this.repositoryItemCheckEditFilterOperations.NullStyle = (DevExpress.XtraEditors.Controls.StyleIndeterminate)0;
            this.repositoryItemCheckEditFilterOperations.CheckedChanged += new System.EventHandler(this.RepositoryItemCheckEditFilterOperations_CheckedChanged);
            // 
            // btnExpandTree
            // 
            this.btnExpandTree.Caption = "Rozwin";
            this.btnExpandTree.Id = 18;
            this.btnExpandTree.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnExpandTree.ImageOptions.Image")));
            this.btnExpandTree.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnExpandTree.ImageOptions.LargeImage")));
            this.btnExpandTree.Name = "btnExpandTree";
            this.btnExpandTree.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnExpandTree.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnExpandTree_ItemClick);
            // 
            // btnShrinkTree
            // 
            this.btnShrinkTree.Caption = "Zwiń";
            this.btnShrinkTree.Id = 19;
            this.btnShrinkTree.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnShrinkTree.ImageOptions.Image")));
            this.btnShrinkTree.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnShrinkTree.ImageOptions.LargeImage")));
            this.btnShrinkTree.Name = "btnShrinkTree";
            this.btnShrinkTree.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnShrinkTree.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShrinkTree_ItemClick);
            // 
            // repositoryItemCheckEditFilterMaterials
            // 
            this.repositoryItemCheckEditFilterMaterials.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemCheckEditFilterMaterials.Appearance.Options.UseBackColor = true;
            this.repositoryItemCheckEditFilterMaterials.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemCheckEditFilterMaterials.AppearanceDisabled.Options.UseBackColor = true;
            this.repositoryItemCheckEditFilterMaterials.AppearanceFocused.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemCheckEditFilterMaterials.AppearanceFocused.Options.UseBackColor = true;
            this.repositoryItemCheckEditFilterMaterials.AppearanceReadOnly.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemCheckEditFilterMaterials.AppearanceReadOnly.Options.UseBackColor = true;
            this.repositoryItemCheckEditFilterMaterials.AutoHeight = false;
            this.repositoryItemCheckEditFilterMaterials.AutoWidth = true;
            this.repositoryItemCheckEditFilterMaterials.Caption = "Pokaż materiały";
            this.repositoryItemCheckEditFilterMaterials.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.repositoryItemCheckEditFilterMaterials.Name = "repositoryItemCheckEditFilterMaterials";
            this.repositoryItemCheckEditFilterMaterials.NullStyle = (DevExpress.XtraEditors.Controls.StyleIndeterminate)0;
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // barDemandOperations
            // 
            this.barDemandOperations.BarName = "barDemandOperations";
            this.barDemandOperations.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.barDemandOperations.DockCol = 1;
            this.barDemandOperations.DockRow = 0;
            this.barDemandOperations.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barDemandOperations.FloatLocation = new System.Drawing.Point(670, 160);
            this.barDemandOperations.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddSemiProducts),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAggregate),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAggregateWithDetails)});
            this.barDemandOperations.OptionsBar.AllowQuickCustomization = false;
            this.barDemandOperations.OptionsBar.DisableClose = true;
            this.barDemandOperations.OptionsBar.DisableCustomization = true;
            this.barDemandOperations.StandaloneBarDockControl = this.standaloneBarDockControlDemand;
            this.barDemandOperations.Text = "barDemandOperations";
            // 
            // btnAddSemiProducts
            // 
            this.btnAddSemiProducts.Caption = "Dodaj półprodukty";
            this.btnAddSemiProducts.Id = 23;
            this.btnAddSemiProducts.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("btnAddSemiProducts.ImageOptions.DisabledImage")));
            this.btnAddSemiProducts.ImageOptions.DisabledLargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddSemiProducts.ImageOptions.DisabledLargeImage")));
            this.btnAddSemiProducts.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddSemiProducts.ImageOptions.Image")));
            this.btnAddSemiProducts.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddSemiProducts.ImageOptions.LargeImage")));
            this.btnAddSemiProducts.Name = "btnAddSemiProducts";
            this.btnAddSemiProducts.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddSemiProducts.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // btnAggregate
            // 
            this.btnAggregate.Caption = "Rozpisz produkty";
            this.btnAggregate.Id = 17;
            this.btnAggregate.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAggregate.ImageOptions.Image")));
            this.btnAggregate.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAggregate.ImageOptions.LargeImage")));
            this.btnAggregate.Name = "btnAggregate";
            this.btnAggregate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAggregate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAggregate_ItemClick_1);
            // 
            // sidePanel1
            // 
            this.sidePanel1.Location = new System.Drawing.Point(12, 599);
            this.sidePanel1.Name = "sidePanel1";
            this.sidePanel1.Size = new System.Drawing.Size(922, 78);
            this.sidePanel1.TabIndex = 76;
            this.sidePanel1.Text = "sidePanel1";
            // 
            // frmPlanning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1080, 693);
            this.IconOptions.ShowIcon = false;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmPlanning";
            this.Text = "Plan produkcji";
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).EndInit();
            this.layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtFullNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtValidTo.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtValidTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtStartDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtStartDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtCreateDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtCreateDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPlanCalendar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtEndDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtEndDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTypeID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupPlan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTypeID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemFullNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Status)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemValidTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemStartDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemEndDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemPlanCalendar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemCreateDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).EndInit();
            this.layoutControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupAdditionalFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdDemand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDemand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdOperations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvOperations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdReceiptMaterials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReceiptMaterials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListProducts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentStock.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentStockTotal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentQtyInManufacturing.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentQtyRequiredForOrders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentPlanRequirements.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemPlan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemAdditionalFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroupAllGrids)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupDemands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditDemandCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFilterOperations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFilterMaterials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManagerDoc)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
