using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Charts.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using PrilaDex.Common.Platform.Scripting.Base;
using PrilaDex.Manufacturing.Core.BusinessObjects;
using PrilaDex.Manufacturing.Core.Data.Interface;
using PrilaDex.Manufacturing.Resources;
using Symfonia.Sfera.Businesslogic.BaseData;
using Symfonia.Sfera.Datalogic.BaseData;
using Symfonia.Common.DevExpress.LookUpEdit;
using PrilaDex.Manufacturing.UI.Helpers;
using System.Drawing;
namespace PrilaDex.Manufacturing.UI
{
  public partial class frmReceipt : UITemplates.UIBaseDoc
  {
    #region Private Components


    private SubstitutesRepToolbar substitutesRepToolbar;
    #endregion

    #region InitializeComponent

    private void InitializeComponent()
    {
      DevExpress.XtraCharts.ChartTitle chartTitle1 = new DevExpress.XtraCharts.ChartTitle();
      DevExpress.XtraCharts.ChartTitle chartTitle2 = new DevExpress.XtraCharts.ChartTitle();
      DevExpress.XtraCharts.ChartTitle chartTitle3 = new DevExpress.XtraCharts.ChartTitle();
      DevExpress.XtraCharts.ChartTitle chartTitle4 = new DevExpress.XtraCharts.ChartTitle();
      this.layoutControlMain = new DevExpress.XtraLayout.LayoutControl();
      this.btnSetCost = new DevExpress.XtraEditors.SimpleButton();
      this.cmbParentReceiptDelayType = new DevExpress.XtraEditors.LookUpEdit();
      this.cmdReceiptStatus = new DevExpress.XtraEditors.LookUpEdit();
      this.dtModifiedDate = new DevExpress.XtraEditors.DateEdit();
      this.dtCreateDate = new DevExpress.XtraEditors.DateEdit();
      this.cmbPicture = new DevExpress.XtraEditors.PictureEdit();
      this.ChartTimes = new DevExpress.XtraCharts.ChartControl();
      this.ChartOperations = new DevExpress.XtraCharts.ChartControl();
      this.ChartMaterials = new DevExpress.XtraCharts.ChartControl();
      this.ChartCosts = new DevExpress.XtraCharts.ChartControl();
      this.grdCosts = new DevExpress.XtraGrid.GridControl();
      this.gvCosts = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.grdTrash = new DevExpress.XtraGrid.GridControl();
      this.gvTrash = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.txtSumOperation = new DevExpress.XtraEditors.TextEdit();
      this.grdMaterials = new DevExpress.XtraGrid.GridControl();
      this.gvMaterials = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.txtQTYToMake = new DevExpress.XtraEditors.CalcEdit();
      this.txtSumMaterials = new DevExpress.XtraEditors.TextEdit();
      this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
      this.grdOperations = new DevExpress.XtraGrid.GridControl();
      this.gvOperations = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.standaloneBarDockControlReceiptOperation = new DevExpress.XtraBars.StandaloneBarDockControl();
      this.grdRelations = new DevExpress.XtraGrid.GridControl();
      this.gvRelations = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.standaloneBarDockControlRelations = new DevExpress.XtraBars.StandaloneBarDockControl();
      this.txtTimeTotal = new DevExpress.XtraEditors.TextEdit();
      this.txtSumCostsFixed = new DevExpress.XtraEditors.TextEdit();
      this.txtUnitTime = new DevExpress.XtraEditors.TextEdit();
      this.txtSumCosts = new DevExpress.XtraEditors.TextEdit();
      this.txtSumTotal = new DevExpress.XtraEditors.TextEdit();
      this.txtCalcSalePrice = new DevExpress.XtraEditors.TextEdit();
      this.txtSaleMargin = new DevExpress.XtraEditors.TextEdit();
      this.txtLotSize = new DevExpress.XtraEditors.TextEdit();
      this.txtUnitCalculatePrice = new DevExpress.XtraEditors.TextEdit();
      this.cmbDepartmentID = new DevExpress.XtraEditors.LookUpEdit();
      this.txtCharge = new DevExpress.XtraEditors.TextEdit();
      this.standaloneBarDockControlBOM = new DevExpress.XtraBars.StandaloneBarDockControl();
      this.standaloneBarDockControlTrash = new DevExpress.XtraBars.StandaloneBarDockControl();
      this.standaloneBarDockControlCosts = new DevExpress.XtraBars.StandaloneBarDockControl();
      this.txtName = new DevExpress.XtraEditors.TextEdit();
      this.txtRevision = new DevExpress.XtraEditors.TextEdit();
      this.txtCode = new DevExpress.XtraEditors.ButtonEdit();
      this.txtReceiptCode = new DevExpress.XtraEditors.TextEdit();
      this.txtReceiptName = new DevExpress.XtraEditors.TextEdit();
      this.cmbDestSiteID = new DevExpress.XtraEditors.LookUpEdit();
      this.cmbPriceCalculateType = new DevExpress.XtraEditors.LookUpEdit();
      this.txtUnitPrice = new DevExpress.XtraEditors.ButtonEdit();
      this.txtWorkhours = new DevExpress.XtraEditors.ButtonEdit();
      this.cmbMaterialFlushMethod = new DevExpress.XtraEditors.LookUpEdit();
      this.cmbUoM = new DevExpress.XtraEditors.LookUpEdit();
      this.txtComments = new DevExpress.XtraEditors.MemoExEdit();
      this.cmbReceiptGroup = new DevExpress.XtraEditors.LookUpEdit();
      this.cmbWorkUnit = new DevExpress.XtraEditors.LookUpEdit();
      this.txtParentReceiptDelay = new DevExpress.XtraEditors.CalcEdit();
      this.cmbQTYPrecision = new DevExpress.XtraEditors.LookUpEdit();
      this.txtCreatedBy = new DevExpress.XtraEditors.TextEdit();
      this.txtModifiedBy = new DevExpress.XtraEditors.TextEdit();
      this.textEditUoMDefault = new DevExpress.XtraEditors.TextEdit();
      this.checkEditUoMDefault = new DevExpress.XtraEditors.CheckEdit();
      this.textEditUoMAdd1 = new DevExpress.XtraEditors.TextEdit();
      this.textEditUoMAdd1Converter = new DevExpress.XtraEditors.TextEdit();
      this.checkEditUoMAdd1 = new DevExpress.XtraEditors.CheckEdit();
      this.textEditUoMAdd2 = new DevExpress.XtraEditors.TextEdit();
      this.textEditUoMAdd2Converter = new DevExpress.XtraEditors.TextEdit();
      this.checkEditUoMAdd2 = new DevExpress.XtraEditors.CheckEdit();
      this.textEditUoMRegister = new DevExpress.XtraEditors.TextEdit();
      this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
      this.simpleSeparator6 = new DevExpress.XtraLayout.SimpleSeparator();
      this.layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
      this.tbGroupPositions = new DevExpress.XtraLayout.TabbedControlGroup();
      this.tbParameters = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlGroupParams = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemWorkUoM = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemParentReceiptDelay = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemParentReceiptDelayType = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
      this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
      this.simpleSeparator4 = new DevExpress.XtraLayout.SimpleSeparator();
      this.simpleSeparator1 = new DevExpress.XtraLayout.SimpleSeparator();
      this.simpleSeparator2 = new DevExpress.XtraLayout.SimpleSeparator();
      this.simpleSeparator3 = new DevExpress.XtraLayout.SimpleSeparator();
      this.layoutControlItemUoMDefault = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemUoMSelectedDef = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemUoMAdd1 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemUoMAdd1Converter = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemUoMSelectedAdd1 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemUoMAdd2 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemUoMAdd2Converter = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemUoMSelectedAdd2 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItemUoMRegister = new DevExpress.XtraLayout.LayoutControlItem();
      this.labelItemUoMRegistert1 = new DevExpress.XtraLayout.SimpleLabelItem();
      this.labelItemUoMRegistert2 = new DevExpress.XtraLayout.SimpleLabelItem();
      this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
      this.layoutControlGroupPicture = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
      this.AdditionalFieldsGroup = new DevExpress.XtraLayout.LayoutControlGroup();
      this.tbOperations = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem26 = new DevExpress.XtraLayout.LayoutControlItem();
      this.tbMaterials = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem28 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem27 = new DevExpress.XtraLayout.LayoutControlItem();
      this.tbTrash = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem30 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem29 = new DevExpress.XtraLayout.LayoutControlItem();
      this.tbCosts = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem31 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem32 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlGroup7 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.tabbedControlGroup2 = new DevExpress.XtraLayout.TabbedControlGroup();
      this.layoutControlGroup8 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem44 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlGroup9 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem45 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlGroup10 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem46 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlGroup11 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem47 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlGroup13 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem38 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem39 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem42 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem43 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem34 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem36 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem37 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem35 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.layoutControlItem33 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem40 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem41 = new DevExpress.XtraLayout.LayoutControlItem();
      this.layoutControlItem49 = new DevExpress.XtraLayout.LayoutControlItem();
      this.tbAttachments = new DevExpress.XtraLayout.LayoutControlGroup();
      this.barReceiptOperations = new DevExpress.XtraBars.Bar();
      this.btnAddOperation = new DevExpress.XtraBars.BarButtonItem();
      this.btnRemoveOperation = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItemAttachments = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonOperationUp = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonOperationDown = new DevExpress.XtraBars.BarButtonItem();
      this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.BarReceiptRelations = new DevExpress.XtraBars.Bar();
      this.btnAddRelation = new DevExpress.XtraBars.BarButtonItem();
      this.btnRemoveRelation = new DevExpress.XtraBars.BarButtonItem();
      this.barReceiptBOM = new DevExpress.XtraBars.Bar();
      this.btnAddMaterial = new DevExpress.XtraBars.BarButtonItem();
      this.barEditItemMaterialCode = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemButtonMaterialCode = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      this.btnRemoveMaterial = new DevExpress.XtraBars.BarButtonItem();
      this.btnShowDetailCard = new DevExpress.XtraBars.BarButtonItem();
      this.SubstitutesButton = new DevExpress.XtraBars.BarButtonItem();
      this.barReceiptTrash = new DevExpress.XtraBars.Bar();
      this.btnAddTrash = new DevExpress.XtraBars.BarButtonItem();
      this.barEditItemTrashCode = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemButtonTrashCode = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      this.btnRemoveTrash = new DevExpress.XtraBars.BarButtonItem();
      this.barReceiptCosts = new DevExpress.XtraBars.Bar();
      this.btnAddCost = new DevExpress.XtraBars.BarButtonItem();
      this.btnRemoveCost = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
      this.textEditDestSiteCode = new DevExpress.XtraEditors.TextEdit();
      this.layoutControlDestSiteCode = new DevExpress.XtraLayout.LayoutControlItem();
      ((System.ComponentModel.ISupportInitialize)this.uow).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.BarManagerDoc)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.UserPanel).BeginInit();
      this.UserPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).BeginInit();
      this.layoutControlMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.cmbParentReceiptDelayType.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmdReceiptStatus.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtModifiedDate.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtModifiedDate.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtCreateDate.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtCreateDate.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbPicture.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ChartTimes)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ChartOperations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ChartMaterials)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ChartCosts)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grdCosts)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvCosts)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grdTrash)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvTrash)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSumOperation.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grdMaterials)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvMaterials)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtQTYToMake.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSumMaterials.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel1)).BeginInit();
      this.splitContainerControl2.Panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel2)).BeginInit();
      this.splitContainerControl2.Panel2.SuspendLayout();
      this.splitContainerControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grdOperations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvOperations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grdRelations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvRelations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtTimeTotal.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSumCostsFixed.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtUnitTime.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSumCosts.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSumTotal.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtCalcSalePrice.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSaleMargin.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtLotSize.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtUnitCalculatePrice.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbDepartmentID.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtCharge.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtRevision.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtCode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtReceiptCode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtReceiptName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbDestSiteID.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbPriceCalculateType.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtUnitPrice.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtWorkhours.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbMaterialFlushMethod.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbUoM.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComments.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbReceiptGroup.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbWorkUnit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtParentReceiptDelay.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbQTYPrecision.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtCreatedBy.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtModifiedBy.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditUoMDefault.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditUoMDefault.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditUoMAdd1.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditUoMAdd1Converter.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditUoMAdd1.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditUoMAdd2.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditUoMAdd2Converter.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditUoMAdd2.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditUoMRegister.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbGroupPositions)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbParameters)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupParams)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWorkUoM)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemParentReceiptDelay)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemParentReceiptDelayType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem25)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem24)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMDefault)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMSelectedDef)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMAdd1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMAdd1Converter)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMSelectedAdd1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMAdd2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMAdd2Converter)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMSelectedAdd2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUoMRegister)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelItemUoMRegistert1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelItemUoMRegistert2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupPicture)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.AdditionalFieldsGroup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbOperations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem26)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbMaterials)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem28)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem27)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbTrash)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem30)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem29)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbCosts)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem31)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem32)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup8)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem44)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup9)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem45)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup10)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem46)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup11)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem47)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup13)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem38)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem39)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem42)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem43)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem34)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem36)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem37)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem35)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem33)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem40)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem41)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem49)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbAttachments)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonMaterialCode)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonTrashCode)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditDestSiteCode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.layoutControlDestSiteCode)).BeginInit();
      this.SuspendLayout();
      // 
      // BarManagerDoc
      // 
      this.BarManagerDoc.AllowCustomization = false;
      this.BarManagerDoc.AllowMoveBarOnToolbar = false;
      this.BarManagerDoc.AllowQuickCustomization = false;
      this.BarManagerDoc.AllowShowToolbarsPopup = false;
      this.BarManagerDoc.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barReceiptOperations,
            this.BarReceiptRelations,
            this.barReceiptBOM,
            this.barReceiptTrash,
            this.barReceiptCosts});
      this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlReceiptOperation);
      this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlRelations);
      this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlBOM);
      this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlTrash);
      this.BarManagerDoc.DockControls.Add(this.standaloneBarDockControlCosts);
      this.BarManagerDoc.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAddOperation,
            this.barEditItem1,
            this.btnRemoveOperation,
            this.btnAddRelation,
            this.btnRemoveRelation,
            this.btnAddMaterial,
            this.btnRemoveMaterial,
            this.btnAddTrash,
            this.btnRemoveTrash,
            this.barEditItemMaterialCode,
            this.btnAddCost,
            this.btnRemoveCost,
            this.barEditItemTrashCode,
            this.btnShowDetailCard,
            this.barButtonItem1,
            this.barButtonItemAttachments,
            this.SubstitutesButton,
            this.barButtonOperationUp,
            this.barButtonOperationDown});
      this.BarManagerDoc.MaxItemId = 28;
      this.BarManagerDoc.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemButtonMaterialCode,
            this.repositoryItemButtonTrashCode});
      // 
      // UserPanel
      // 
      this.UserPanel.Controls.Add(this.layoutControlMain);
      this.UserPanel.Size = new System.Drawing.Size(1062, 611);
      // 
      // layoutControlMain
      // 
      this.layoutControlMain.AllowCustomization = false;
      this.layoutControlMain.Controls.Add(this.btnSetCost);
      this.layoutControlMain.Controls.Add(this.cmbParentReceiptDelayType);
      this.layoutControlMain.Controls.Add(this.cmdReceiptStatus);
      this.layoutControlMain.Controls.Add(this.dtModifiedDate);
      this.layoutControlMain.Controls.Add(this.dtCreateDate);
      this.layoutControlMain.Controls.Add(this.cmbPicture);
      this.layoutControlMain.Controls.Add(this.ChartTimes);
      this.layoutControlMain.Controls.Add(this.ChartOperations);
      this.layoutControlMain.Controls.Add(this.ChartMaterials);
      this.layoutControlMain.Controls.Add(this.ChartCosts);
      this.layoutControlMain.Controls.Add(this.grdCosts);
      this.layoutControlMain.Controls.Add(this.grdTrash);
      this.layoutControlMain.Controls.Add(this.txtSumOperation);
      this.layoutControlMain.Controls.Add(this.grdMaterials);
      this.layoutControlMain.Controls.Add(this.txtQTYToMake);
      this.layoutControlMain.Controls.Add(this.txtSumMaterials);
      this.layoutControlMain.Controls.Add(this.splitContainerControl2);
      this.layoutControlMain.Controls.Add(this.txtTimeTotal);
      this.layoutControlMain.Controls.Add(this.txtSumCostsFixed);
      this.layoutControlMain.Controls.Add(this.txtUnitTime);
      this.layoutControlMain.Controls.Add(this.txtSumCosts);
      this.layoutControlMain.Controls.Add(this.txtSumTotal);
      this.layoutControlMain.Controls.Add(this.txtCalcSalePrice);
      this.layoutControlMain.Controls.Add(this.txtSaleMargin);
      this.layoutControlMain.Controls.Add(this.txtLotSize);
      this.layoutControlMain.Controls.Add(this.txtUnitCalculatePrice);
      this.layoutControlMain.Controls.Add(this.cmbDepartmentID);
      this.layoutControlMain.Controls.Add(this.txtCharge);
      this.layoutControlMain.Controls.Add(this.standaloneBarDockControlBOM);
      this.layoutControlMain.Controls.Add(this.standaloneBarDockControlTrash);
      this.layoutControlMain.Controls.Add(this.standaloneBarDockControlCosts);
      this.layoutControlMain.Controls.Add(this.txtName);
      this.layoutControlMain.Controls.Add(this.txtRevision);
      this.layoutControlMain.Controls.Add(this.txtCode);
      this.layoutControlMain.Controls.Add(this.txtReceiptCode);
      this.layoutControlMain.Controls.Add(this.txtReceiptName);
      this.layoutControlMain.Controls.Add(this.cmbDestSiteID);
      this.layoutControlMain.Controls.Add(this.cmbPriceCalculateType);
      this.layoutControlMain.Controls.Add(this.txtUnitPrice);
      this.layoutControlMain.Controls.Add(this.txtWorkhours);
      this.layoutControlMain.Controls.Add(this.cmbMaterialFlushMethod);
      this.layoutControlMain.Controls.Add(this.cmbUoM);
      this.layoutControlMain.Controls.Add(this.txtComments);
      this.layoutControlMain.Controls.Add(this.cmbReceiptGroup);
      this.layoutControlMain.Controls.Add(this.cmbWorkUnit);
      this.layoutControlMain.Controls.Add(this.txtParentReceiptDelay);
      this.layoutControlMain.Controls.Add(this.cmbQTYPrecision);
      this.layoutControlMain.Controls.Add(this.txtCreatedBy);
      this.layoutControlMain.Controls.Add(this.txtModifiedBy);
      this.layoutControlMain.Controls.Add(this.textEditUoMDefault);
      this.layoutControlMain.Controls.Add(this.checkEditUoMDefault);
      this.layoutControlMain.Controls.Add(this.textEditUoMAdd1);
      this.layoutControlMain.Controls.Add(this.textEditUoMAdd1Converter);
      this.layoutControlMain.Controls.Add(this.checkEditUoMAdd1);
      this.layoutControlMain.Controls.Add(this.textEditUoMAdd2);
      this.layoutControlMain.Controls.Add(this.textEditUoMAdd2Converter);
      this.layoutControlMain.Controls.Add(this.checkEditUoMAdd2);
      this.layoutControlMain.Controls.Add(this.textEditUoMRegister);
      this.layoutControlMain.Controls.Add(this.textEditDestSiteCode);
      this.layoutControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.layoutControlMain.Location = new System.Drawing.Point(2, 2);
      this.layoutControlMain.Name = "layoutControlMain";
      this.layoutControlMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(531, 386, 887, 459);
      this.layoutControlMain.OptionsView.UseDefaultDragAndDropRendering = false;
      this.layoutControlMain.Root = this.layoutControlGroup1;
      this.layoutControlMain.Size = new System.Drawing.Size(1058, 607);
      this.layoutControlMain.TabIndex = 60;
      this.layoutControlMain.Text = "layoutControl1";
      // 
      // btnSetCost
      // 
      this.btnSetCost.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btnSetCost.Location = new System.Drawing.Point(36, 272);
      this.btnSetCost.Name = "btnSetCost";
      this.btnSetCost.Size = new System.Drawing.Size(251, 22);
      this.btnSetCost.StyleController = this.layoutControlMain;
      this.btnSetCost.TabIndex = 1;
      this.btnSetCost.Text = "Przepisz do karty";
      this.btnSetCost.Click += new System.EventHandler(this.BtnSetCost_Click);
      // 
      // cmbParentReceiptDelayType
      // 
      this.cmbParentReceiptDelayType.Location = new System.Drawing.Point(273, 321);
      this.cmbParentReceiptDelayType.MenuManager = this.BarManagerDoc;
      this.cmbParentReceiptDelayType.Name = "cmbParentReceiptDelayType";
      this.cmbParentReceiptDelayType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.cmbParentReceiptDelayType.Size = new System.Drawing.Size(192, 20);
      this.cmbParentReceiptDelayType.StyleController = this.layoutControlMain;
      this.cmbParentReceiptDelayType.TabIndex = 1;
      // 
      // cmdReceiptStatus
      // 
      this.cmdReceiptStatus.Location = new System.Drawing.Point(861, 108);
      this.cmdReceiptStatus.MenuManager = this.BarManagerDoc;
      this.cmdReceiptStatus.Name = "cmdReceiptStatus";
      this.cmdReceiptStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.cmdReceiptStatus.Size = new System.Drawing.Size(185, 20);
      this.cmdReceiptStatus.StyleController = this.layoutControlMain;
      this.cmdReceiptStatus.TabIndex = 11;
      // 
      // dtModifiedDate
      // 
      this.dtModifiedDate.EditValue = null;
      this.dtModifiedDate.Location = new System.Drawing.Point(353, 419);
      this.dtModifiedDate.MenuManager = this.BarManagerDoc;
      this.dtModifiedDate.Name = "dtModifiedDate";
      this.dtModifiedDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.dtModifiedDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.dtModifiedDate.Size = new System.Drawing.Size(112, 20);
      this.dtModifiedDate.StyleController = this.layoutControlMain;
      this.dtModifiedDate.TabIndex = 1;
      // 
      // dtCreateDate
      // 
      this.dtCreateDate.EditValue = null;
      this.dtCreateDate.Location = new System.Drawing.Point(353, 395);
      this.dtCreateDate.MenuManager = this.BarManagerDoc;
      this.dtCreateDate.Name = "dtCreateDate";
      this.dtCreateDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.dtCreateDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.dtCreateDate.Size = new System.Drawing.Size(112, 20);
      this.dtCreateDate.StyleController = this.layoutControlMain;
      this.dtCreateDate.TabIndex = 1;
      // 
      // cmbPicture
      // 
      this.cmbPicture.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmbPicture.Location = new System.Drawing.Point(794, 194);
      this.cmbPicture.MenuManager = this.BarManagerDoc;
      this.cmbPicture.Name = "cmbPicture";
      this.cmbPicture.Properties.PictureStoreMode = DevExpress.XtraEditors.Controls.PictureStoreMode.ByteArray;
      this.cmbPicture.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.True;
      this.cmbPicture.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
      this.cmbPicture.Size = new System.Drawing.Size(228, 377);
      this.cmbPicture.StyleController = this.layoutControlMain;
      this.cmbPicture.TabIndex = 1;
      // 
      // ChartTimes
      // 
      this.ChartTimes.Legend.Name = "Default Legend";
      this.ChartTimes.Location = new System.Drawing.Point(36, 345);
      this.ChartTimes.Name = "ChartTimes";
      this.ChartTimes.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
      this.ChartTimes.Size = new System.Drawing.Size(986, 226);
      this.ChartTimes.TabIndex = 1;
      chartTitle1.Text = "Czasy operacji [rbg]";
      this.ChartTimes.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle1});
      // 
      // ChartOperations
      // 
      this.ChartOperations.Legend.Name = "Default Legend";
      this.ChartOperations.Location = new System.Drawing.Point(36, 345);
      this.ChartOperations.Name = "ChartOperations";
      this.ChartOperations.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
      this.ChartOperations.Size = new System.Drawing.Size(986, 226);
      this.ChartOperations.TabIndex = 1;
      chartTitle2.Text = "Wartość operacji dla wybranej partii";
      this.ChartOperations.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle2});
      // 
      // ChartMaterials
      // 
      this.ChartMaterials.Legend.Name = "Default Legend";
      this.ChartMaterials.Location = new System.Drawing.Point(36, 345);
      this.ChartMaterials.Name = "ChartMaterials";
      this.ChartMaterials.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
      this.ChartMaterials.Size = new System.Drawing.Size(986, 226);
      this.ChartMaterials.TabIndex = 1;
      chartTitle3.Text = "Wartość materiałów dla wybranej partii";
      this.ChartMaterials.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle3});
      // 
      // ChartCosts
      // 
      this.ChartCosts.Legend.Name = "Default Legend";
      this.ChartCosts.Location = new System.Drawing.Point(36, 345);
      this.ChartCosts.Name = "ChartCosts";
      this.ChartCosts.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
      this.ChartCosts.Size = new System.Drawing.Size(986, 226);
      this.ChartCosts.TabIndex = 1;
      chartTitle4.Text = "Symulacja kosztów partii produkcyjnej";
      this.ChartCosts.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle4});
      // 
      // grdCosts
      // 
      this.grdCosts.Location = new System.Drawing.Point(24, 195);
      this.grdCosts.MainView = this.gvCosts;
      this.grdCosts.Name = "grdCosts";
      this.grdCosts.Size = new System.Drawing.Size(1010, 388);
      this.grdCosts.TabIndex = 1;
      this.grdCosts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvCosts});
      // 
      // gvCosts
      // 
      this.gvCosts.GridControl = this.grdCosts;
      this.gvCosts.Name = "gvCosts";
      this.gvCosts.OptionsNavigation.AutoFocusNewRow = true;
      // 
      // grdTrash
      // 
      this.grdTrash.Location = new System.Drawing.Point(24, 195);
      this.grdTrash.MainView = this.gvTrash;
      this.grdTrash.Name = "grdTrash";
      this.grdTrash.Size = new System.Drawing.Size(1010, 388);
      this.grdTrash.TabIndex = 1;
      this.grdTrash.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvTrash});
      // 
      // gvTrash
      // 
      this.gvTrash.GridControl = this.grdTrash;
      this.gvTrash.Name = "gvTrash";
      this.gvTrash.OptionsNavigation.AutoFocusNewRow = true;
      // 
      // txtSumOperation
      // 
      this.txtSumOperation.Location = new System.Drawing.Point(455, 272);
      this.txtSumOperation.Name = "txtSumOperation";
      this.txtSumOperation.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtSumOperation.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtSumOperation.Properties.DisplayFormat.FormatString = "n2";
      this.txtSumOperation.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumOperation.Properties.EditFormat.FormatString = "n2";
      this.txtSumOperation.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumOperation.Properties.ReadOnly = true;
      this.txtSumOperation.Size = new System.Drawing.Size(167, 20);
      this.txtSumOperation.StyleController = this.layoutControlMain;
      this.txtSumOperation.TabIndex = 1;
      // 
      // grdMaterials
      // 
      this.grdMaterials.Location = new System.Drawing.Point(24, 195);
      this.grdMaterials.MainView = this.gvMaterials;
      this.grdMaterials.Name = "grdMaterials";
      this.grdMaterials.Size = new System.Drawing.Size(1010, 388);
      this.grdMaterials.TabIndex = 1;
      this.grdMaterials.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMaterials});
      // 
      // gvMaterials
      // 
      this.gvMaterials.GridControl = this.grdMaterials;
      this.gvMaterials.Name = "gvMaterials";
      this.gvMaterials.OptionsNavigation.AutoFocusNewRow = true;
      this.gvMaterials.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GvMaterials_FocusedRowChanged);
      // 
      // txtQTYToMake
      // 
      this.txtQTYToMake.Location = new System.Drawing.Point(176, 200);
      this.txtQTYToMake.Name = "txtQTYToMake";
      this.txtQTYToMake.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.txtQTYToMake.Properties.DisplayFormat.FormatString = "n2";
      this.txtQTYToMake.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtQTYToMake.Properties.EditFormat.FormatString = "n2";
      this.txtQTYToMake.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtQTYToMake.Properties.Mask.EditMask = "n2";
      this.txtQTYToMake.Properties.ValidateOnEnterKey = true;
      this.txtQTYToMake.Size = new System.Drawing.Size(111, 20);
      this.txtQTYToMake.StyleController = this.layoutControlMain;
      this.txtQTYToMake.TabIndex = 1;
      this.txtQTYToMake.EditValueChanged += new System.EventHandler(this.TxtQTYToMake_EditValueChanged);
      // 
      // txtSumMaterials
      // 
      this.txtSumMaterials.Location = new System.Drawing.Point(455, 200);
      this.txtSumMaterials.Name = "txtSumMaterials";
      this.txtSumMaterials.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtSumMaterials.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtSumMaterials.Properties.DisplayFormat.FormatString = "n2";
      this.txtSumMaterials.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumMaterials.Properties.EditFormat.FormatString = "n2";
      this.txtSumMaterials.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumMaterials.Properties.ReadOnly = true;
      this.txtSumMaterials.Size = new System.Drawing.Size(167, 20);
      this.txtSumMaterials.StyleController = this.layoutControlMain;
      this.txtSumMaterials.TabIndex = 1;
      // 
      // splitContainerControl2
      // 
      this.splitContainerControl2.Horizontal = false;
      this.splitContainerControl2.Location = new System.Drawing.Point(24, 167);
      this.splitContainerControl2.Name = "splitContainerControl2";
      // 
      // splitContainerControl2.Panel1
      // 
      this.splitContainerControl2.Panel1.Controls.Add(this.grdOperations);
      this.splitContainerControl2.Panel1.Controls.Add(this.standaloneBarDockControlReceiptOperation);
      this.splitContainerControl2.Panel1.Text = "Panel1";
      // 
      // splitContainerControl2.Panel2
      // 
      this.splitContainerControl2.Panel2.Controls.Add(this.grdRelations);
      this.splitContainerControl2.Panel2.Controls.Add(this.standaloneBarDockControlRelations);
      this.splitContainerControl2.Panel2.Text = "Panel2";
      this.splitContainerControl2.Size = new System.Drawing.Size(1010, 416);
      this.splitContainerControl2.SplitterPosition = 281;
      this.splitContainerControl2.TabIndex = 1;
      this.splitContainerControl2.Text = "splitContainerControl2";
      // 
      // grdOperations
      // 
      this.grdOperations.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grdOperations.Location = new System.Drawing.Point(0, 24);
      this.grdOperations.MainView = this.gvOperations;
      this.grdOperations.Name = "grdOperations";
      this.grdOperations.Size = new System.Drawing.Size(1010, 257);
      this.grdOperations.TabIndex = 26;
      this.grdOperations.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvOperations});
      // 
      // gvOperations
      // 
      this.gvOperations.GridControl = this.grdOperations;
      this.gvOperations.Name = "gvOperations";
      this.gvOperations.OptionsBehavior.AutoPopulateColumns = false;
      this.gvOperations.OptionsNavigation.AutoFocusNewRow = true;
      // 
      // standaloneBarDockControlReceiptOperation
      // 
      this.standaloneBarDockControlReceiptOperation.AutoSize = true;
      this.standaloneBarDockControlReceiptOperation.CausesValidation = false;
      this.standaloneBarDockControlReceiptOperation.Dock = System.Windows.Forms.DockStyle.Top;
      this.standaloneBarDockControlReceiptOperation.Location = new System.Drawing.Point(0, 0);
      this.standaloneBarDockControlReceiptOperation.Manager = this.BarManagerDoc;
      this.standaloneBarDockControlReceiptOperation.Name = "standaloneBarDockControlReceiptOperation";
      this.standaloneBarDockControlReceiptOperation.Size = new System.Drawing.Size(1010, 24);
      InitializeComponentPart2();
      InitializeComponentPart3();
      InitializeComponentPart4();
    }
    #endregion

  }
}
