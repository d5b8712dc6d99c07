/*
 * Event handlers and helpers of the planning form keep the demand grid, the product-structure
 * tree, the operations grid and the materials grid in step with the plan held in MainObject.
 * ChoiceItem adds chosen products to the plan and clears its calculated and scheduled flags. Grid
 * and tree editor events swap in lookup editors and numeric masks per row, and block editing on
 * rows that are not receipts or semi-products below the root. UnbindTreeProducts sets the
 * IsStructureBuilding flag and BindTreeProducts clears it; while it is set, display and focus
 * handlers return early. Many tree handlers index ProductionPlanDetails by the focused node's Id,
 * so node Ids are treated as positions in that collection.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars;
using System;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.UI.UI;
using DevExpress.XtraEditors.Controls;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.UI.Navigation;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.UI.UITemplates;
using DevExpress.XtraTreeList.Nodes;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using PrilaDex.Manufacturing.Core.Services;
using DevExpress.Data;
using DevExpress.XtraEditors.Filtering;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraPrinting;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Report;
using DevExpress.XtraEditors.Repository;
using PrilaDex.Manufacturing.UI.UI.Data;
using PrilaDex.Manufacturing.UI.UI.Reports;
using DevExpress.XtraPrinting.Export;
using PrilaDex.Manufacturing.UI.Exporting;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;
using OpenFileDialog = DevExpress.XtraEditors.XtraOpenFileDialog;
using System.Xml.Serialization;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.Scheduler;
using KS.Gantt;
using System.Drawing;
using PrilaDex.Manufacturing.UI.UI.EditorHelpers;
using DevExpress.XtraGrid.Views.Base;
using PrilaDex.Manufacturing.Integration.Types;
using PrilaDex.Manufacturing.Integration.Core;
using PrilaDex.Manufacturing.Core.Scripting;
using Prism.Regions;
using DevExpress.XtraLayout;
using DevExpress.XtraBars.Docking;
using Unity;
using PrilaDex.Manufacturing.UI.Helpers;

namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmPlanning : UIBaseDoc
    {
        #region Obsługa zdarzeń
        /// <summary>
        /// Opens the product list as a dialog with multi-row selection and, on OK, adds each
        /// selected product to the plan with a quantity of 1.
        /// </summary>
        public void ChoiceItem()
        {
            try
            {
                UIListItem uiList = new UIListItem("", "MANUFACTURE_PLANITEMLIST");
                uiList.DictionaryMode = true;
                uiList.Text = "Lista produktów";
                // Whole-row multi-selection lets GetSelectedRows below return several row handles
                // at once.
                uiList.gvList.OptionsSelection.MultiSelect = true;
                uiList.gvList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;

                DialogResult result = uiList.ShowDialog();
                if (result == DialogResult.OK)
                {
                    foreach (int rowHandle in uiList.gvList.GetSelectedRows())
                    {
                        // In DevExpress grids, negative row handles belong to group rows and other
                        // rows with no data, so only real data rows are turned into products.
                        if (rowHandle >= 0)
                        {
                            XPDataTableObject cl = uiList.gvList.GetRow(rowHandle) as XPDataTableObject;
                            // Rows are XPDataTableObject instances, so the key is read through
                            // class metadata; the null-conditional calls give null if the row is
                            // not of that type or has no HMID member.
                            object hmID = cl?.ClassInfo.FindMember("HMID")?.GetValue(cl);
                            // The true argument makes XPO read the product from the data store
                            // rather than reuse an object already cached in the unit of work.
                            ProductionInventoryItem product = (ProductionInventoryItem)(uow.GetObjectByKey(typeof(ProductionInventoryItem), hmID, true));
                            MainObject.AddProduct(product, 1M);
                            // Adding a product makes any calculated structure and schedule out of
                            // date, so both flags are cleared and the plan is marked dirty for
                            // each added row.
                            MainObject.IsDirty = true;
                            MainObject.IsStructureCalculated = false;
                            MainObject.IsScheduled = false;
                        }
                    }
                }
            }
            catch (ValidationError exc)
            {
                // Validation errors get a plain message box; any other exception falls through to
                // the generic error dialog below.
                XtraMessageBox.Show(exc.Message);
            }
            catch (Exception exc)
            {
                UIErrorMessage error = new UIErrorMessage("Błąd podczas obsługi zdarzenia planu.", exc.Message, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                error.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the receipt code instead of the raw key in the demand grid's Receipt!Key column.
        /// It does nothing while the structure is being rebuilt. ListSourceRowIndex is used
        /// directly as an index into ProductionPlanDemands, so the grid's list is taken to be that
        /// collection in the same order.
        /// </summary>
        public void GvDemand_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            if (MainObject.IsStructureBuilding) return;
            // A negative list-source index marks a row with no data behind it, such as the
            // new-item row.
            if (e.ListSourceRowIndex >= 0)
            {
                if (e.Column.FieldName == "Receipt!Key")
                {
                    ProductionPlanDemand objOperation = MainObject.ProductionPlanDemands[e.ListSourceRowIndex];
                    if (objOperation != null && objOperation.Receipt != null)
                    {
                        e.DisplayText = string.Format("{0}", objOperation.Receipt.ReceiptCode);
                    }
                }
            }
        }
        /// <summary>
        /// Supplies per-row editors for the demand grid. Receipt!Key gets a lookup over the
        /// receipts of that row's item. QTYRequired gets a numeric mask whose decimal count comes
        /// from the chosen receipt; for example, QTYPrecision 2 gives the mask "n2", which allows
        /// two decimal places.
        /// </summary>
        public void GvDemand_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.RowHandle >= 0)
            {
                if (e.Column.FieldName == "Receipt!Key")
                {
                    // GetDataSourceRowIndex turns the visible row handle into a list index,
                    // because sorting and filtering make the two differ.
                    lookupReceiptsForDemand.DataSource = MainObject.ProductionPlanDemands[gvDemand.GetDataSourceRowIndex(e.RowHandle)].Item.Receipts;
                    lookupReceiptsForDemand.DisplayMember = "ReceiptCode";
                    lookupReceiptsForDemand.ValueMember = "ID";
                    // The shared lookup is rebuilt every time an editor opens, so its columns are
                    // cleared first; otherwise each opening would add the two columns again.
                    lookupReceiptsForDemand.Columns.Clear();
                    lookupReceiptsForDemand.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
                    lookupReceiptsForDemand.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo() { FieldName = "ReceiptCode", Caption = "Kod", Width = 150 });
                    lookupReceiptsForDemand.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo() { FieldName = "ReceiptName", Caption = "Nazwa", Width = 50 });
                    lookupReceiptsForDemand.BestFit();
                    e.RepositoryItem = this.lookupReceiptsForDemand;
                }
                if (e.Column.FieldName == "QTYRequired")
                {
                    // With no receipt chosen, the mask is left unchanged, so the column's shared
                    // editor keeps whatever mask an earlier row set.
                    ProductionReceipt objReceipt = MainObject.ProductionPlanDemands[gvDemand.GetDataSourceRowIndex(e.RowHandle)].Receipt;
                    if (objReceipt != null)
                    {
                        ((RepositoryItemTextEdit)this.gvDemand.Columns["QTYRequired"].ColumnEdit).Mask.MaskType = MaskType.Numeric;
                        ((RepositoryItemTextEdit)this.gvDemand.Columns["QTYRequired"].ColumnEdit).Mask.EditMask = string.Format("n{0}", (int)objReceipt.QTYPrecision);
                    }
                }
            }
        }
        /// <summary>
        /// Raises IsStructureBuilding so handlers that check it return early. It assigns the same
        /// collection that BindTreeProducts assigns; the two methods differ only in the flag value.
        /// </summary>
        public void UnbindTreeProducts()
        {
            MainObject.IsStructureBuilding = true;
            this.treeListProducts.DataSource = MainObject.ProductionPlanDetails;
        }
        /// <summary>
        /// Clears IsStructureBuilding and reassigns the detail collection, so the tree reloads with
        /// handlers active again.
        /// </summary>
        public void BindTreeProducts()
        {
            MainObject.IsStructureBuilding = false;
            this.treeListProducts.DataSource = MainObject.ProductionPlanDetails;
        }

        /// <summary>
        /// On a focus change, shows the focused node's receipt materials and its child operations,
        /// then fills the stock summary boxes. For Receipt rows, the receipt's QTYToMake comes from
        /// QTYPlanned; for other non-operation rows, it comes from the row's own QTYToMake, so the
        /// BOM grid shows quantities for that amount. Operation rows and rows with no receipt clear
        /// both grids.
        /// </summary>
        public void TreeListProducts_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (MainObject.IsStructureBuilding) return;
            ProductionPlanDetail planDetail = (ProductionPlanDetail)this.treeListProducts.GetDataRecordByNode(e.Node);
            if (planDetail == null) return;
            if (planDetail.Receipt != null)
            {
                if (planDetail.PositionType != PositionType.Operation)
                {
                    if (planDetail.PositionType == PositionType.Receipt)
                    {
                        // QTYPlanned and QTYToMake are read through .Value, so a null quantity
                        // here throws instead of being treated as zero.
                        planDetail.Receipt.QTYToMake = planDetail.QTYPlanned.Value;
                    }
                    else
                    {
                        planDetail.Receipt.QTYToMake = planDetail.QTYToMake.Value;
                    }
                    grdReceiptMaterials.DataSource = planDetail.Receipt.ProductionReceiptBOMs;
                    this.grdReceiptMaterials.RefreshDataSource();
                    // Ustaw oeracje na podstawie wybranej struktury
                    var plannedOperations = MainObject.ProductionPlanDetails.Where(oper => oper.Parent == planDetail && oper.PositionType == PositionType.Operation);
                    // The operations grid gets a lazy LINQ query over the plan details, so
                    // children of the focused node are found again whenever the grid enumerates
                    // it.
                    grdOperations.DataSource = plannedOperations;
                }
                else
                {
                    grdReceiptMaterials.DataSource = null;
                    grdOperations.DataSource = null;
                }
            }
            else
            {
                grdReceiptMaterials.DataSource = null;
                grdOperations.DataSource = null;
            }
            // Rounding precision comes from a system parameter. TryParse sets the out value to 0
            // on failure, which is why it is reset to 4 afterwards. For example, with "2", a stock
            // of 12.3456 shows as 12.35.
            int workPrecision = 4;
            bool result = int.TryParse((string)Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkPrecision), out workPrecision);
            if (!result) workPrecision = 4;

            // Decimal.Round with no mode rounds midpoints to even, so with precision 2 a value of
            // 12.345 shows as 12.34.
            this.txtCurrentStock.EditValue = Decimal.Round(planDetail.CurrentStock, workPrecision);
            this.txtCurrentStockTotal.EditValue = Decimal.Round(planDetail.CurrentStockSum, workPrecision);
            this.txtCurrentQtyRequiredForOrders.EditValue = Decimal.Round(planDetail.CurrentItemQtysRequiredForOrders, workPrecision);
            this.txtCurrentQtyInManufacturing.EditValue = Decimal.Round(planDetail.CurrentManufacturedReceiptQTYs, workPrecision);
            this.txtCurrentPlanRequirements.EditValue = Decimal.Round(planDetail.CurrentPlanQTYFromStock, workPrecision);
        }
        /// <summary>
        /// Toggles whether operation rows appear in the product tree. Checked clears the filter and
        /// puts the operation columns at fixed positions. Unchecked filters operation rows out and
        /// hides those columns.
        /// </summary>
        public void RepositoryItemCheckEditFilterOperations_CheckedChanged(object sender, EventArgs e)
        {
            if (((DevExpress.XtraEditors.CheckEdit)sender).CheckState == System.Windows.Forms.CheckState.Checked)
            {
                this.treeListProducts.ActiveFilterString = "";
                this.treeListProducts.Columns["Sequence"].VisibleIndex = 2;
                this.treeListProducts.Columns["Operation.OperationCode"].VisibleIndex = 3;
                this.treeListProducts.Columns["Operation.OperationName"].VisibleIndex = 5;
                this.treeListProducts.Columns["PlanedTime"].VisibleIndex = 9;
                this.treeListProducts.Columns["MachineCenter!"].VisibleIndex = 10;
                this.treeListProducts.Columns["Machine!Key"].VisibleIndex = 11;
            }
            else
            {
                // An enum formats as its name, so this yields the filter [PositionType] <>
                // 'Operation'.
                this.treeListProducts.ActiveFilterString = string.Format("[PositionType] <> '{0}'", PositionType.Operation);

                // A VisibleIndex of -1 hides a tree column without removing it, so the checked
                // branch can show it again.
                this.treeListProducts.Columns["Sequence"].VisibleIndex = -1;
                this.treeListProducts.Columns["Operation.OperationCode"].VisibleIndex = -1;
                this.treeListProducts.Columns["Operation.OperationName"].VisibleIndex = -1;
                this.treeListProducts.Columns["PlanedTime"].VisibleIndex = -1;
                this.treeListProducts.Columns["MachineCenter!"].VisibleIndex = -1;
                this.treeListProducts.Columns["Machine!Key"].VisibleIndex = -1;
            }
        }
        /// <summary>
        /// Chooses tree cell editors from the focused node, not from e.Node. QTYFromSite is
        /// editable with the receipt's precision only when the row has a receipt. Receipt!Key gets
        /// a lookup of the item's receipts on Receipt and SemiProduct rows. Machine!Key on
        /// Operation rows lists machines of that operation's machine center.
        /// </summary>
        public void TreeListProducts_CustomNodeCellEditForEditing(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Column.FieldName == "QTYFromSite")
            {
                ProductionReceipt objReceipt = MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].Receipt;
                if (objReceipt != null)
                {
                    ((RepositoryItemTextEdit)this.treeListProducts.Columns["QTYFromSite"].ColumnEdit).Mask.MaskType = MaskType.Numeric;
                    ((RepositoryItemTextEdit)this.treeListProducts.Columns["QTYFromSite"].ColumnEdit).Mask.EditMask = string.Format("n{0}", (int)objReceipt.QTYPrecision);
                    // The ReadOnly flag is set on the column's repository item, so it stays in
                    // force for that column until another cell changes it.
                    e.RepositoryItem.ReadOnly = false;
                }
                else
                {
                    ((RepositoryItemTextEdit)this.treeListProducts.Columns["QTYFromSite"].ColumnEdit).Mask.EditMask = "n4";
                    // Rows without a receipt fall back to four decimals and cannot be edited.
                    e.RepositoryItem.ReadOnly = true;
                }
            }
            if (e.Column.FieldName == "Receipt!Key")
            {
                if ((MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.Receipt) ||
                    (MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.SemiProduct)
                    )
                {
                    lookupReceiptsForTree.DataSource = MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].Item.Receipts;
                    lookupReceiptsForTree.DisplayMember = "ReceiptCode";
                    lookupReceiptsForTree.ValueMember = "ID";
                    lookupReceiptsForTree.Columns.Clear();
                    lookupReceiptsForTree.NullText = "";
                    lookupReceiptsForTree.Columns.Add(new LookUpColumnInfo() { FieldName = "ReceiptCode", Caption = "Kod", Width = 50 });
                    lookupReceiptsForTree.Columns.Add(new LookUpColumnInfo() { FieldName = "ReceiptName", Caption = "Nazwa", Width = 100 });
                    e.RepositoryItem = this.lookupReceiptsForTree;
                }
            }
            if (e.Column.FieldName == "Machine!Key")
            {
                if (MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.Operation)
                {
                    ProductionPlanDetail planDetail = MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id];
                    if (planDetail != null)
                    {
                        // Only machines whose MachineCenter equals the operation's machine center
                        // are offered.
                        lookupMachinesForTree.DataSource = Manufacture.GetMachines(uow, new OperandProperty("MachineCenter") == new OperandValue(planDetail.MachineCenter));
                        lookupMachinesForTree.DisplayMember = "Name";
                        lookupMachinesForTree.ValueMember = "ID";
                        lookupMachinesForTree.NullText = "";
                        e.RepositoryItem = this.lookupMachinesForTree;
                    }
                }
            }
        }
        /// <summary>
        /// Replaces key values with readable text in the tree: the receipt code for Receipt!Key and
        /// the machine name for Machine!Key. Rows without a receipt or machine keep the default
        /// value.
        /// </summary>
        public void TreeListProducts_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            if (e.Column.FieldName == "Receipt!Key")
            {
                ProductionPlanDetail planDetail = (ProductionPlanDetail)this.treeListProducts.GetDataRecordByNode(e.Node);
                if (planDetail != null && planDetail.Receipt != null)
                {
                    e.Value = string.Format("{0}", planDetail.Receipt.ReceiptCode);
                }
            }
            if (e.Column.FieldName == "Machine!Key")
            {
                ProductionPlanDetail planDetail = (ProductionPlanDetail)this.treeListProducts.GetDataRecordByNode(e.Node);
                if (planDetail != null && planDetail.Machine != null)
                {
                    e.Value = string.Format("{0}", planDetail.Machine.Name);
                }
            }
        }
        /// <summary>
        /// Cancels editing of Receipt!Key, QTYFromSite and DueDate unless the focused row is a
        /// Receipt or SemiProduct that has a parent. Root rows therefore never edit these columns.
        /// Other columns are not restricted here.
        /// </summary>
        public void TreeListProducts_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (treeListProducts.FocusedColumn.FieldName == "Receipt!Key")
            {
                if (!((MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.Receipt) ||
                    (MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.SemiProduct))
                    )
                {
                    e.Cancel = true;
                }
                if (MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].Parent == null)
                {
                    e.Cancel = true;
                }
            }
            if (treeListProducts.FocusedColumn.FieldName == "QTYFromSite")
            {
                if (MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].Parent == null)
                {
                    e.Cancel = true;
                }
                if (!((MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.Receipt) ||
                    (MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.SemiProduct))
                    )
                {
                    e.Cancel = true;
                }
            }

            if (treeListProducts.FocusedColumn.FieldName == "DueDate")
            {
                if (MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].Parent == null)
                {
                    e.Cancel = true;
                }
                if (!((MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.Receipt) ||
                    (MainObject.ProductionPlanDetails[this.treeListProducts.FocusedNode.Id].PositionType == PositionType.SemiProduct))
                    )
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Always switches to the demands tab. When noexpand is true, it hides the aggregate,
        /// calculate and remove structure buttons and invalidates a calculated structure.
        /// IsScheduled is cleared only when IsStructureCalculated was set. When noexpand is false,
        /// the three buttons are shown again.
        /// </summary>
        public void HideStructureButtons(bool noexpand)
        {
            tabbedControlGroupAllGrids.SelectedTabPage = layoutControlGroupDemands;
            
            if (noexpand)
            {
                if (MainObject.IsStructureCalculated)
                {
                    MainObject.IsStructureCalculated = false;
                    MainObject.IsScheduled = false;
                }
                btnAggregateWithDetails.Visibility = BarItemVisibility.Never;
                btnCalculateStructure.Visibility = BarItemVisibility.Never;
                btnRemoveStructure.Visibility = BarItemVisibility.Never;
            }
            else
            {
                btnAggregateWithDetails.Visibility = BarItemVisibility.Always;
                btnCalculateStructure.Visibility = BarItemVisibility.Always;
                btnRemoveStructure.Visibility = BarItemVisibility.Always;
            }
        }
        public void LookupEditButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The lookup's Delete button clears the selection by setting the edit value to null.
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                ((BaseEdit)sender).EditValue = null;
            }
        }
        /// <summary>
        /// Supplies the machine lookup for the operations grid, filtered to machines of the focused
        /// operation's machine center. When the operation has no machine center, only machines
        /// whose MachineCenter is null are listed. The row is taken from FocusedRowHandle rather
        /// than e.RowHandle.
        /// </summary>
        public void GvOperations_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            var view = sender as GridView;
            if (e.Column.FieldName == "Machine!Key")
            {
                ProductionPlanDetail objOperation = (ProductionPlanDetail)view.GetRow(view.FocusedRowHandle);
                if (objOperation != null)
                {
                    CriteriaOperator criteria;
                    if (objOperation.MachineCenter == null)
                    {
                        criteria = new NullOperator("MachineCenter");
                    }
                    else
                    {
                        criteria = new OperandProperty("MachineCenter") == new OperandValue(objOperation.MachineCenter);
                    }
                    lookupMachinesForOperation.DataSource = Manufacture.GetMachines(uow, criteria);
                    lookupMachinesForOperation.DisplayMember = "Name";
                    lookupMachinesForOperation.ValueMember = "ID";
                    lookupMachinesForOperation.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
                    e.RepositoryItem = this.lookupMachinesForOperation;
                }
            }
        }
        /// <summary>
        /// Shows the machine name for Machine!Key, loaded by key from the plan's session, and "Max"
        /// for a MaxEntities value of 0; for example, 5 shows as "5". Any exception, such as one
        /// from a missing cell value, is swallowed, and the cell keeps its default text.
        /// </summary>
        public void GvOperations_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == "Machine!Key")
                {
                    ProductionMachine machine = (ProductionMachine)MainObject.Session.GetObjectByKey(typeof(ProductionMachine), gvOperations.GetListSourceRowCellValue(e.ListSourceRowIndex, "Machine!Key"));
                    if (machine != null && machine.Name != null)
                    {
                        e.DisplayText = machine.Name ?? "";
                    }
                }
                if (e.Column.FieldName == "MaxEntities")
                {
                    var result = gvOperations.GetListSourceRowCellValue(e.ListSourceRowIndex, "MaxEntities").ToString();
                    if (result != null)
                    {
                        e.DisplayText = string.Format("{0}", result == "0" ? "Max" : result);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// When the machine lookup is hosted in a grid, posting the editor writes the choice to the
        /// row at once. The operations grid shows ProductionPlanDetail rows from the plan's detail
        /// collection, so the tree is refreshed to show the new machine. Only an exact GridControl
        /// parent matches; subclasses do not.
        /// </summary>
        public void LookupMachinesForOperation_EditValueChanged(object sender, EventArgs e)
        {
            if ((sender as BaseEdit).Parent != null && (sender as BaseEdit).Parent.GetType() == typeof(DevExpress.XtraGrid.GridControl))
            {
                var control = ((BaseEdit)sender);
                ((DevExpress.XtraGrid.GridControl)control.Parent).DefaultView.PostEditor();
                this.treeListProducts.RefreshDataSource();
            }
        }
        /// <summary>
        /// Tree counterpart: posts the chosen machine to the node right away, and only when the
        /// editor's parent is exactly a TreeList.
        /// </summary>
        public void LookupMachinesForTree_EditValueChanged(object sender, EventArgs e)
        {
            if ((sender as BaseEdit).Parent != null && (sender as BaseEdit).Parent.GetType() == typeof(DevExpress.XtraTreeList.TreeList))
            {
                var control = ((BaseEdit)sender);
                ((DevExpress.XtraTreeList.TreeList)control.Parent).PostEditor();
            }
        }
        /// <summary>
        /// When the plan is not InProgress or the form is read-only, makes the layout read-only and
        /// disables toolbars and grids. The product-structure bar stays enabled, while the demand
        /// bars and structure buttons are turned off. Otherwise it only re-enables the grids and
        /// leaves toolbars as they are.
        /// </summary>
        public void SetControlsState()
        {
            if ((MainObject.Status != PlanningStatus.InProgress) || FormReadOnly)
            {
                this.layoutControlMain.OptionsView.IsReadOnly = DefaultBoolean.True;
                base.EnableAllToolbars(false, true);
                base.EnableAllGrids(false);
                BarMenuManager.MenuBarEnable(this.barProductStructure, true);
                BarMenuManager.MenuBarEnable(this.barDemand, false);
                BarMenuManager.MenuBarEnable(this.barDemandOperations, false);
                this.btnCalculateStructure.Enabled = false;
                this.btnRemoveStructure.Enabled = false;
            }
            else
            {
                base.EnableAllGrids(true);
            }
        }
        /// <summary>
        /// Sets editors and toolbars from enabled. The calendar is always read-only, and the plan
        /// type can change only while the plan is still new. Both popup-menu handlers are detached
        /// on every call whatever the value of enabled; removing a handler that is not attached
        /// does nothing.
        /// </summary>
        public void SetControlsState(bool enabled)
        {
            this.dtStartDate.Properties.ReadOnly = !(enabled);
            this.txtDescription.Properties.ReadOnly = !(enabled);
            this.cmbPlanCalendar.Properties.ReadOnly = true;
            this.dtStartDate.Properties.ReadOnly = !(enabled);
            if (uow.IsNewObject(MainObject))
            {
                this.cmbTypeID.Properties.ReadOnly = !(enabled);
            }
            // ValidTo follows enabled when the plan is InProgress or the form is not read-only;
            // otherwise it keeps its current state.
            if ((MainObject.Status == PlanningStatus.InProgress) || !FormReadOnly)
            {
                this.dtValidTo.Properties.ReadOnly = !(enabled);
            }
            base.EnableAllToolbarsPlanning(enabled, true);
            base.EnableAllGrids(enabled);
            BarMenuManager.MenuBarEnable(this.barProductStructure, true);
            this.btnCalculateStructure.Enabled = enabled;
            this.btnRemoveStructure.Enabled = enabled;
            this.gvDemand.PopupMenuShowing -= GvDemand_PopupMenuShowing;
            this.treeListProducts.PopupMenuShowing -= TreeListProducts_PopupMenuShowing;
        }
        /// <summary>
        /// A right-click on a data row focuses that row before showing the demand popup at the
        /// cursor, so menu commands act on the clicked row. Clicks outside rows show no menu.
        /// </summary>
        public void GvDemand_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            var view = sender as GridView;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo(e.Point);
            if (info.InRow)
            {
                view.FocusedRowHandle = info.RowHandle;
                this.gvDemandPopupmenu.ShowPopup(Control.MousePosition);
            }
        }
        /// <summary>
        /// Tree counterpart: selects the clicked node before showing the product popup at the
        /// cursor. Clicks outside rows show nothing.
        /// </summary>
        public void TreeListProducts_PopupMenuShowing(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            var view = sender as TreeList;
            TreeListHitInfo info = view.CalcHitInfo(e.Point);
            if (info.InRow)
            {
                view.Selection.SelectNode(info.Node);

                this.treeListProductsPopupmenu.ShowPopup(Control.MousePosition);
            }
        }
        #endregion
    }
}
