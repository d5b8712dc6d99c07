using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.UITemplates;
using System;
using Prism.Unity;
using Unity;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UIBase;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using Symfonia.Common.Types;
using PrilaDex.Manufacturing.Common.Services.AdditionalField;
using Symfonia.Common.Types.Time;
using PrilaDex.Manufacturing.UI.UserControls.wfLeftSideMenu;
using PrilaDex.Manufacturing.Common.Services.DownloadExportFile;
using PrilaDex.Manufacturing.Core.Services.Importers;
using DevExpress.XtraEditors.Repository;
using KS.Controls.Container;
using KS.Controls.Charts;
using PrilaDex.Manufacturing.Noa;
using PrilaDex.Manufacturing.Core.Statuses.Extensions;
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.Integration.WCF;
using PrilaDex.Manufacturing.UIBase.Script.Interfaces;
using PrilaDex.Manufacturing.UI.UITemplates.Interfaces;
using System.ComponentModel;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using Symfonia.Common.Checks;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.UI.UserControls;
using DevExpress.XtraSpreadsheet.Model.History;
using PrilaDex.Manufacturing.Core.Business.Status;
using DevExpress.XtraNavBar;
using DevExpress.Utils.Paint;
using PrilaDex.Manufacturing.UI.Forms;
using DevExpress.XtraTreeList.Nodes;
using PrilaDex.Manufacturing.UI.UserControls.ReturnToNode;
using PrilaDex.Manufacturing.UI.UserControls.Calculator;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmPlanning : UIBaseDoc
    {
        #region Properties
        public new Core.Business.ProductionPlan MainObject { get { return _mainObject; } set { _mainObject = value; base.MainObject = value; } }
        public Core.Services.ScriptProvider<Core.Scripting.IPlanScript> _scriptProvider;
        public Core.Business.ProductionPlan _mainObject; // Necessary for web service integration
        public Core.Scripting.IPlanScript _script;
        #endregion Properties

        #region Controlls
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupReceiptsForDemand = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupReceiptsForTree = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupPriorityForTree = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupOrderForTree = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        public DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleConditionMainNode = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupMachinesForOperation = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupMachinesForTree = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        public DevExpress.XtraBars.PopupMenu gvDemandPopupmenu;
        public DevExpress.XtraBars.PopupMenu treeListProductsPopupmenu;
        public DevExpress.XtraBars.Docking2010.Views.BaseDocument schedule;
        private System.ComponentModel.IContainer components = null;
        public DevExpress.XtraEditors.MemoExEdit txtDescription;
        public DevExpress.XtraEditors.TextEdit txtFullNumber;
        public DevExpress.XtraEditors.LookUpEdit cmbTypeID;
        public DevExpress.XtraEditors.DateEdit dtStartDate;
        public DevExpress.XtraEditors.DateEdit dtEndDate;
        public DevExpress.XtraEditors.DateEdit dtCreateDate;
        public DevExpress.XtraBars.Bar barDemand;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlDemand;
        public DevExpress.XtraBars.BarButtonItem btnAddDemand;
        public DevExpress.XtraBars.BarButtonItem btnRemoveDemand;
        public DevExpress.XtraGrid.GridControl grdDemand;
        public DevExpress.XtraGrid.Views.Grid.GridView gvDemand;
        public DevExpress.XtraBars.BarButtonItem btnAddOrders;
        public DevExpress.XtraBars.BarEditItem barEditItemDemandCode;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditDemandCode;
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        public DevExpress.XtraBars.BarButtonItem btnAggregateWithDetails;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlStructure;
        public DevExpress.XtraBars.Bar barProductStructure;
        public DevExpress.XtraBars.BarButtonItem btnCalculateStructure;
        public DevExpress.XtraTreeList.TreeList treeListProducts;
        public System.Windows.Forms.ImageList imageListPosTypes;
        public DevExpress.XtraBars.BarEditItem barEditItemFilterOperations;
        public DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditFilterOperations;
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        public DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditFilterMaterials;
        public DevExpress.XtraBars.Bar barDemandOperations;
        public DevExpress.XtraBars.BarButtonItem btnAggregate;
        public DevExpress.XtraBars.BarButtonItem btnExpandTree;
        public DevExpress.XtraBars.BarButtonItem btnShrinkTree;
        public DevExpress.XtraLayout.LayoutControl layoutControlMain;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        public DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroupAllGrids;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupDemands;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupDetails;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        public DevExpress.XtraGrid.GridControl grdReceiptMaterials;
        public DevExpress.XtraGrid.Views.Grid.GridView gvReceiptMaterials;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup5;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        public DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroup2;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        public DevExpress.XtraGrid.GridControl grdOperations;
        public DevExpress.XtraGrid.Views.Grid.GridView gvOperations;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        public DevExpress.XtraEditors.CalcEdit txtCurrentStock;
        public DevExpress.XtraEditors.CalcEdit txtCurrentStockTotal;
        public DevExpress.XtraEditors.CalcEdit txtCurrentQtyInManufacturing;
        public DevExpress.XtraEditors.CalcEdit txtCurrentQtyRequiredForOrders;
        public DevExpress.XtraEditors.CalcEdit txtCurrentPlanRequirements;
        public DevExpress.XtraEditors.LookUpEdit cmbStatus;
        public DevExpress.XtraBars.BarButtonItem btnRemoveStructure;
        public DevExpress.XtraEditors.LookUpEdit cmbPlanCalendar;
        public DevExpress.XtraEditors.DateEdit dtValidTo;
        public DevExpress.XtraBars.BarButtonItem btnAddSemiProducts;
        public DevExpress.XtraLayout.SplitterItem splitterItem1;
        public DevExpress.XtraLayout.LayoutControl layoutControl2;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemPlan;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupPlan;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemFullNumber;
        public DevExpress.XtraLayout.LayoutControlItem Status;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemValidTo;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemDescription;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemPlanCalendar;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemCreateDate;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemStartDate;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemEndDate;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemTypeID;
        public DevExpress.XtraEditors.SidePanel sidePanel1;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        public DevExpress.XtraLayout.LayoutControl layoutControl1;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupAdditionalFields;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemAdditionalFields;
        #endregion Controlls

        public frmPlanning() : this(string.Empty) { }
        public frmPlanning(string objectID)
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<Core.Services.ScriptProvider<Core.Scripting.IPlanScript>>();
            InitializeComponent();
            ID = objectID;

            Load += FrmPlanning_Load;

            // CustomRowCellEdit
            gvDemand.CustomRowCellEditForEditing += GvDemand_CustomRowCellEditForEditing;

            gvDemand.GridControl.RepositoryItems.Add(lookupReceiptsForDemand);
            gvDemand.CustomColumnDisplayText += GvDemand_CustomColumnDisplayText;
            repositoryItemButtonEditDemandCode.ButtonClick += RepositoryItemButtonEditDemandCode_ButtonClick;
            repositoryItemButtonEditDemandCode.KeyDown += RepositoryItemButtonEditDemandCode_KeyDown;

            lookupReceiptsForDemand.EditValueChanged += RepositoryItem_EditValueChanged;

            treeListProducts.FocusedNodeChanged += TreeListProducts_FocusedNodeChanged;
            treeListProducts.CustomNodeCellEditForEditing += TreeListProducts_CustomNodeCellEditForEditing;
            treeListProducts.RepositoryItems.Add(lookupReceiptsForTree);
            lookupReceiptsForTree.EditValueChanged += RepositoryItem_EditValueChanged;
            treeListProducts.GetNodeDisplayValue += TreeListProducts_GetNodeDisplayValue;
            treeListProducts.ShowingEditor += TreeListProducts_ShowingEditor;

            gvOperations.CustomRowCellEditForEditing += GvOperations_CustomRowCellEditForEditing;
            gvOperations.CustomColumnDisplayText += GvOperations_CustomColumnDisplayText;
            lookupMachinesForOperation.EditValueChanged += LookupMachinesForOperation_EditValueChanged;

            lookupMachinesForOperation.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            lookupMachinesForOperation.ButtonClick += LookupEditButtonClick;

            lookupMachinesForTree.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            lookupMachinesForTree.ButtonClick += LookupEditButtonClick;
            lookupMachinesForTree.EditValueChanged += LookupMachinesForTree_EditValueChanged;

            OtherMenuButtonClick += FrmPlanning_OtherMenuButtonClick;
            BeforeMenuButtonClick += FrmPlanning_BeforeMenuButtonClick;
            OnAfterDocSave += FrmPlanning_OnAfterDocSave;

            layoutControl1.GroupExpandChanged += LayoutControl1_GroupExpandChanged;

            AddGridView(gvDemand);
            AddGridView(gvOperations);
            AddGridView(gvReceiptMaterials);
            AddTreeList(treeListProducts);

            OnBeginCancelDataChanges += UnbindTreeProducts;
            OnEndCancelDataChanges += BindTreeProducts;

            OnStateChange += FrmPlanning_OnStateChange;

            dtStartDate.EditValueChanging += DtStartDate_EditValueChanging;

            FormClosing += FrmPlanning_FormClosing;
            uow.AfterCommitTransaction += Uow_AfterCommitTransaction;
        }
        public void LayoutControl1_GroupExpandChanged(object sender, DevExpress.XtraLayout.Utils.LayoutGroupEventArgs e)
        {
            bool groupExpandValue = e.Group.Expanded;
            layoutControlItemAdditionalFields.MinSize = layoutControlItemAdditionalFields.MaxSize = new System.Drawing.Size(groupExpandValue == true ? 550 : 34, 140);
            layoutControlItemAdditionalFields.Width = groupExpandValue == true ? 550 : 34;

            if (groupExpandValue == true)
            {
                layoutControlGroupAdditionalFields.TextLocation = DevExpress.Utils.Locations.Top;
                layoutControlGroupAdditionalFields.AppearanceGroup.TextOptions.HAlignment = HorzAlignment.Near;
                layoutControlGroupAdditionalFields.HeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.BeforeText;
            }
            else
            {
                layoutControlGroupAdditionalFields.TextLocation = DevExpress.Utils.Locations.Left;
                layoutControlGroupAdditionalFields.AppearanceGroup.TextOptions.HAlignment = HorzAlignment.Far;
                layoutControlGroupAdditionalFields.HeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;

            }
        }
        public void Uow_AfterCommitTransaction(object sender, DevExpress.Xpo.SessionManipulationEventArgs e)
        {
            SetControlsState();
        }
        public void BindAdditionalFields()
        {
            try
            {
                string criteriaStr = $"Context == {(int)PrilaDex.Manufacturing.Core.Enums.AdditionalFieldContext.ProductionPlan}";
                var criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse(criteriaStr);
                var pdoCollection = new XPCollection<Core.Business.ProductionAdditionalFields>(uow, criteria);
                // Sortowanie po nazwie pola
                SortingCollection sRecalls = new SortingCollection
                {
                    new SortProperty("Caption", DevExpress.Xpo.DB.SortingDirection.Ascending)
                };
                pdoCollection.Sorting = sRecalls;

                if (pdoCollection.Count > 0)
                {
                    for (int i = 0; i < pdoCollection.Count; i++)
                    {
                        var item = layoutControlGroupAdditionalFields.AddItem();
                        item.Text = AdditionalFieldService.PrepareCaption(pdoCollection[i].Caption, ref item);
                        item.Name = $"itemadditional{i}";
                        item.Tag = pdoCollection[i].ID;
                        switch (pdoCollection[i].Type.ToString())
                        {
                            case "Tekstowe":
                                var tb = new DevExpress.XtraEditors.TextEdit();
                                item.Control = tb;
                                // Ustawienie tagu, nazwy kontrolki i atrubutu do zbindowania
                                BindControlAditionalFields(tb, pdoCollection[i].ID, pdoCollection[i].Caption, Core.Enums.ControlState.None);
                                break;
                            case "Liczbowe":
                                var ce = new DevExpress.XtraEditors.CalcEdit();
                                item.Control = ce;
                                BindControlAditionalFields(ce, pdoCollection[i].ID, pdoCollection[i].Caption, Core.Enums.ControlState.None);
                                break;
                            case "Wyboru":
                                var ck = new DevExpress.XtraEditors.CheckEdit();
                                ck.Text = pdoCollection[i].Caption;
                                item.Control = ck;
                                BindControlAditionalFields(ck, pdoCollection[i].ID, pdoCollection[i].Caption, Core.Enums.ControlState.None);
                                break;
                            case "Data":
                                var de = new DevExpress.XtraEditors.DateEdit();
                                item.Control = de;
                                BindControlAditionalFields(de, pdoCollection[i].ID, pdoCollection[i].Caption, Core.Enums.ControlState.None);
                                de.Properties.Mask.UseMaskAsDisplayFormat = true;

                                break;
                            // LookUpEdit
                            case "Lista":
                                try
                                {
                                    var le = new LookUpEdit();

                                    item.Control = le;
                                    BindControlAditionalFields(le, pdoCollection[i].ID, pdoCollection[i].Caption, Core.Enums.ControlState.None);

                                    AdditionalFieldService.LoadLookupFromQuery(ref le, pdoCollection[i].ListDataSource, CommonFunctions.UISession.DBSAConnection);
                                    break;
                                }
                                catch (Exception exc)
                                {
                                    UIErrorMessage ex = new UIErrorMessage($"Błąd podczas ładowania pola dodatkowego: {pdoCollection[i].Caption}", $"{pdoCollection[i].ListDataSource}\n\n{exc.Message}\n\n{exc.StackTrace}");
                                    ex.ShowDialog();
                                    break;
                                }
                        }
                    }
                }

                if (layoutControlGroupAdditionalFields.Count == 0)
                {
                    layoutControlGroupAdditionalFields.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                }
            }
            catch (Exception exc)
            {
                UIErrorMessage exc1 = new UIErrorMessage("Błąd podczas ładowania pól dodatkowych", $"{exc.Message}\n\n{exc.StackTrace}");
                exc1.ShowDialog();
            }
        }
        public void FrmPlanning_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((e.Cancel == false) && (schedule != null) && (schedule.IsVisible == true))
            {
                if ((UIGlobals.UISession.ForceClose == false) && (XtraMessageBox.Show("Otwarte okno harmonogramu dla tego planu również zostanie zamknięte! Czy kontynuować zamykanie okna?", "Pytanie", MessageBoxButtons.YesNo) == DialogResult.No))
                {
                    UIGlobals.UISession.CancelClosing = true;
                    e.Cancel = true;
                    return;
                }
                try
                {
                    schedule.Form.Close();
                }
                catch (Exception exc)
                {
                    UIGlobals.UISession.CancelClosing = true;
                    e.Cancel = true;
                    throw new Exception($"Nie można zamknąć okna harmonogramu. Szczegóły:{Environment.NewLine}{exc.Message}");
                }
                finally
                {
                    schedule = null;
                }
            }
            try
            {
                Script?.FormClosed(this);
            }
            catch (Exception exc)
            {
                UIErrorMessage frm = new UIErrorMessage("Błąd podczas wykonywania skryptu.", exc.Message);
                frm.ShowDialog();
            }
        }
        public void DtStartDate_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (IsLoading)
                return;
            try
            {
                if (e.OldValue != null && ((DateTime)e.NewValue < (DateTime.Today.AddDays(1))))
                {
                    XtraMessageBox.Show("Nieprawidłowa data rozpoczęcia", "Ostrzeżenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
            catch { }

            if (e.Cancel)
                return;

            if (e.OldValue != null && e.NewValue != null && MainObject.IsScheduled)
            {
                if (XtraMessageBox.Show($"Zmiana tej daty spowoduje usunięcie harmonogramu!{Environment.NewLine}Czy chcesz kontynuować?",
                    "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }

            MainObject.ClearSchedule();
        }
        public void FrmPlanning_Load(object sender, System.EventArgs e)
        {
            RepositoryItemCheckEditFilterOperations_CheckedChanged(repositoryItemCheckEditFilterOperations.CreateEditor() as CheckEdit, null);
            SetControlsState();

            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception exc)
            {
                UIErrorMessage frm = new UIErrorMessage("Błąd podczas wykonywania skryptu.", exc.Message);
                frm.ShowDialog();
            }
        }
        public override void DoLoadObject()
        {
            try
            {
                if (!string.IsNullOrEmpty(ID))
                {
                    MainObject = (Core.Business.ProductionPlan)uow.GetObjectByKey(typeof(Core.Business.ProductionPlan), Convert.ToInt32(ID), true);
                    this.Text = "Plan produkcji " + MainObject.DocNumber;
                }
                else
                {
                    MainObject = new Core.Business.ProductionPlan(uow);
                }
                BindAdditionalFields();
                Script = _scriptProvider.GetScript(new Core.Services.Scripting.Builders.ProductionPlanScriptBuilder(), true);
                MainObject.OnProgressStep += FrmPlanning_OnProgressStep;
                MainObject.OnPlanTypeChanged += FrmPlanning_OnPlanTypeChanged;
                if (MainObject != null && MainObject.PlanType != null)
                    HideStructureButtons(MainObject.PlanType.NoItemExpand);
            }
            catch (Exception exc)
            {
                throw new Exception($"Nie można załadować obiektu planu. Szczegóły:{Environment.NewLine}{exc.Message}");
            }
        }
        public override void AfterLoad()
        {
            treeListProducts.FormatConditions.Add(styleConditionMainNode);
            styleConditionMainNode.Column = treeListProducts.Columns.ColumnByFieldName("Parent!Key");
            styleConditionMainNode.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleConditionMainNode.Value1 = null;
            styleConditionMainNode.ApplyToRow = true;
            styleConditionMainNode.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleConditionMainNode.Appearance.Options.UseFont = true;
            treeListProducts.Columns["Sequence"].VisibleIndex = -1;
            treeListProducts.Columns["Operation.OperationCode"].VisibleIndex = -1;
            treeListProducts.Columns["Operation.OperationName"].VisibleIndex = -1;
            treeListProducts.Columns["PlanedTime"].VisibleIndex = -1;
            treeListProducts.Columns["MachineCenter!"].VisibleIndex = -1;
            treeListProducts.Columns["Machine!Key"].VisibleIndex = -1;
        }
        public override void CancelChanges()
        {
            grdDemand.DataSource = null;
            grdReceiptMaterials.DataSource = null;
            grdOperations.DataSource = null;

            UnBindHeader();
            uow.DropIdentityMap();
            IsLoading = true;
            MainObject = (Core.Business.ProductionPlan)uow.GetObjectByKey(typeof(Core.Business.ProductionPlan), Convert.ToInt32(ID), true);
            BindHeader();

            grdDemand.DataSource = MainObject.ProductionPlanDemands;
            IsLoading = false;
        }
        public override void SetBindings()
        {
            BindHeader();
            BindDemand();
            BindProductsTree();
            BindMaterials();
            BindOperations();
        }
    }
}
