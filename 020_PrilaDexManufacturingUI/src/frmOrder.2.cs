/*
 * Part of the production order form: it loads the order named by ID into the unit of work, builds
 * the order menus, tunes the tab grids from order flags and system parameters, and binds the data
 * sources. DoLoadObject fills MainObject, the order's extended inventory documents and its script,
 * and may switch the form to read-only when the main schedule is locked. ConfigureMenu, AfterLoad
 * and SetBindings all cast MainObject to ProductionOrder, so they rely on DoLoadObject having set
 * it. SetBindings detaches the row-count handlers while binding, reattaches them, and shows row
 * counts in the tab captions.
 */
using DevExpress.Utils;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.EventBroker;
using PrilaDex.Manufacturing.Core.Helpers;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Integration;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Navigation.Order;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.Module;
using System;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmOrder : UIBaseDoc
    {
        public override void DoLoadObject()
        {
            // When ID is empty the lookup is skipped, and the later steps run on whatever
            // MainObject already holds.
            if (!string.IsNullOrEmpty(ID))
            {
                try
                {
                    // ID is a string converted to int, so a non-numeric ID throws here and is
                    // rethrown below with a Polish message. Passing true to XPO asks for the
                    // object to be read from the database rather than taken from the session
                    // cache.
                    MainObject = uow.GetObjectByKey<ProductionOrder>(Convert.ToInt32(this.ID), true);
                    // Loads, in the same unit of work, every extended inventory document whose
                    // OrderID equals the order's numeric ID.
                    productionInventoryDocsExtended = new XPCollection<ProductionInventoryDocExtended>(uow, new BinaryOperator("OrderID", Convert.ToInt32(ID)));
                    Script = _scriptProvider.GetScript(new ProductionOrderScriptBuilder(), true);
                    this.Text = "Zlecenie " + ((ProductionOrder)MainObject).DocNumber;

                    // For manual-flush orders the materials view gets a different name, for
                    // example gvMaterials becomes gvMaterialsManual, so anything keyed on the view
                    // name sees the new value.
                    if (((ProductionOrder)MainObject).MaterialFlushMethod == Core.Enums.MaterialFlushMethod.Manual)
                        gvMaterials.Name += Core.Enums.MaterialFlushMethod.Manual.ToString();
                }
                catch (Exception ex) { throw new Exception($"Nie można załadować wskazanego zlecenia. Szczegóły:{Environment.NewLine}{ex.Message}"); }
            }
            base.OnEndCancelDataChanges += new OnEndCancelDataChangesEventHandler(RefreshGrids);
            // The schedule lock is checked only when the form is editable and the order is neither
            // Open nor Cancelled. An Open order yields false without any lock lookup.
            bool scheduleLocked = (!FormReadOnly && ((ProductionOrder)MainObject).OrderStatus != Core.Enums.ProductionOrderStatus.Open && ((ProductionOrder)MainObject).OrderStatus != Core.Enums.ProductionOrderStatus.Cancelled) ? Globals.CheckLockExists("ProductionSchedule", "0") : false;
            // When the lock is held the whole user panel is made read-only and the user is told
            // why.
            if (scheduleLocked) { FormReadOnly = true; CommonFunctions.SetControlReadOnlyState(UserPanel, true); XtraMessageBox.Show("Okno harmonogramu głównego w użyciu! Zlecenie zostanie otwarte w trybie do odczytu!"); }
            // Publishes this form to subscribers of the loaded event once loading and the lock
            // check are done.
            Core.EventBroker.EventAgregator.GetEvent<ObjectLoadedEvent<frmOrder>>().Publish(new ObjectLoadedEvent<frmOrder>() { LoadedObject = this });
        }

        public override void ConfigureMenu()
        {
            BarManager manager = this.BarManagerDoc;
            string parent = this.Name;
            // Only the main order menu depends on the order, through its Traceability flag. The
            // other menus are built from the bar manager alone.
            OrderMenu.MenuOrderInitialize(manager, parent, ((ProductionOrder)MainObject).Traceability);
            OrderMenu.MenuOperationsInitalize(BarManagerDoc);
            OrderMenu.MenuBomInitalize(BarManagerDoc);
            OrderMenu.MenuCostsInitalize(BarManagerDoc);
            OrderMenu.MenuTrashInitalize(BarManagerDoc);
            OrderMenu.MenuJobsInitalize(BarManagerDoc);
            OrderMenu.MenuDeliveryNumberInitalize(BarManagerDoc);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            ////Dla numerów seryjnych
            gvDeliveryNumber.OptionsSelection.MultiSelect = true;
            // Checkbox row selection lets several delivery numbers be picked at once.
            gvDeliveryNumber.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            var quantityColumn = gvDeliveryNumber.Columns.ColumnByFieldName("QuantityToIncome");
            var documents = gvDeliveryNumber.Columns.ColumnByFieldName("DocNumbersInventory");
            if (quantityColumn != null)
            {
                // The nested format first builds a pattern from the receipt precision, then
                // formats zero with it. For a precision of 2 the pattern is "{0:F2}" and the null
                // text becomes 0.00, with the culture's decimal separator.
                quantityColumn.ColumnEdit.NullText = string.Format(string.Format("{{0:F{0}}}", (int)((ProductionOrder)MainObject).Receipt.QTYPrecision), 0);
                // A null EnableLotNumbers counts as false, and the quantity column is then hidden.
                if (((ProductionOrder)MainObject).EnableLotNumbers ?? false)
                {
                    quantityColumn.OptionsColumn.ReadOnly = false;
                    quantityColumn.OptionsColumn.AllowEdit = true;

                    // The column goes to position 5, or to 6 when the documents column exists.
                    quantityColumn.VisibleIndex = 5;
                    if (documents != null)
                        quantityColumn.VisibleIndex = 6;
                }
                else { quantityColumn.Visible = false; }
            }
            gvDeliveryNumber.RefreshEditor(true);
            gvDeliveryNumber.ResetCursor();
            // The delivery number tab stays visible if either reservation of delivery numbers or
            // traceability is on.
            if(!((ProductionOrder)MainObject).ReservationOfOrderDeliveryNumber && !((ProductionOrder)MainObject).Traceability)
            {
                tpDeliveryNumber.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            // The parameter is cast straight to bool, so a non-bool value throws. Work hours
            // become read-only when detailed worker time is enabled.
            if ((bool)UIGlobals.GetSystemParameters(Module.Defs.ParametersJobsUseDetailedWorkerTime))
            {
                gvJobs.Columns["Workhours"].OptionsColumn.ReadOnly = true;
            }
            else
            {
                gvJobs.Columns["Workhours"].OptionsColumn.ReadOnly = false;
            }
            gvOperations.OptionsSelection.EnableAppearanceFocusedRow = false;
            gvOperations.OptionsCustomization.AllowQuickHideColumns = true;
            gvOperations.OptionsMenu.EnableColumnMenu = true;
            gvMaterials.OptionsSelection.EnableAppearanceFocusedRow = false;
            gvMaterials.OptionsCustomization.AllowQuickHideColumns = true;
            gvMaterials.OptionsMenu.EnableColumnMenu = true;
            // The pattern match sends a missing or non-bool setting to the single-select branch.
            // Multi-select with checkboxes needs both the BOM-to-operations setting and a flush
            // method other than Auto.
            if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANAGING_BOM_TO_OPERATIONS) is bool result && result && ((ProductionOrder)MainObject).MaterialFlushMethod != Core.Enums.MaterialFlushMethod.Auto)
            {
                gvMaterials.OptionsSelection.MultiSelect = true;
                gvMaterials.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.True;
                gvMaterials.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            }
            else
            {
                gvMaterials.OptionsSelection.MultiSelect = false;
                gvMaterials.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.False;
                gvMaterials.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            }
            // The unbound issued-quantity column is placed at position 8 only if the view has it.
            var qtyIssuedUnbound = gvMaterials.Columns.ColumnByFieldName("QTYIssuedUnbound");
            if (qtyIssuedUnbound != null)
            {
                qtyIssuedUnbound.VisibleIndex = 8;
            }
            // Machine and relation grids are flat lists: no detail views, expansion, tabs or group
            // panel.
            gvMachines.OptionsDetail.EnableMasterViewMode = false;
            gvMachines.OptionsDetail.SmartDetailExpand = false;
            gvMachines.OptionsDetail.ShowDetailTabs = false;
            gvMachines.OptionsView.ShowGroupPanel = false;
            gvRelations.OptionsDetail.EnableMasterViewMode = false;
            gvRelations.OptionsDetail.SmartDetailExpand = false;
            gvRelations.OptionsDetail.ShowDetailTabs = false;
            gvRelations.OptionsView.ShowGroupPanel = false;

            // These handlers supply the detail relations for stock document rows.
            gvStockDocs.MasterRowGetRelationCount += gvStockDocs_MasterRowGetRelationCount;
            gvStockDocs.MasterRowGetRelationName += gvStockDocs_MasterRowGetRelationName;
            gvStockDocs.MasterRowEmpty += gvStockDocs_MasterRowEmpty;
            gvStockDocs.MasterRowGetChildList += gvStockDocs_MasterRowGetChildList;

            // gvDeliveryInfo is registered as the "DeliveryDetails" level. Since only predefined
            // details are shown, it is the only detail a stock document row can open, one row at a
            // time, read-only.
            var deliveryDetails = grdStockDocs.LevelTree.Nodes.Add("DeliveryDetails", gvDeliveryInfo);
            gvStockDocs.OptionsDetail.EnableMasterViewMode = true;
            gvStockDocs.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            gvStockDocs.OptionsDetail.ShowDetailTabs = false;
            grdStockDocs.ShowOnlyPredefinedDetails = true;
            gvDeliveryInfo.OptionsBehavior.ReadOnly = true;
        }

        public override void SetBindings()
        {
            // Handlers are removed before binding so that filling the grids does not fire them,
            // and they are added back after all Bind calls.
            gvOperations.RowCountChanged -= GvOperations_RowCountChanged;
            gvMaterials.RowCountChanged -= GvMaterials_RowCountChanged;
            gvTrash.RowCountChanged -= GvTrash_RowCountChanged;

            gvDeliveryNumber.RowCountChanged -= GvDeliveryNumber_RowCountChanged;
            gvCosts.RowCountChanged -= GvCosts_RowCountChanged;
            BindHeader();
            BindAdditionalFields();
            BindOperations();
            BindBOM();
            BindCosts();
            BindTrash();
            BindDeliveryNumber();
            BindJobs();
            BindStartedOperation();
            BindAttachments();
            BindPlanDemands();
            BindStockDocs();
            // Relations and machine allocations are bound only when the schedule is licensed and
            // enabled. Otherwise the split container shows only its first panel.
            if (Core.Services.Licence.IsScheduleRegistered && UIGlobals.UISession.Parameters.ScheduleSettings.EnableSchedule)
            {
                BindRelations();
                BindMachineAllocations();
            }
            else
                splitContainerControl1.PanelVisibility = SplitPanelVisibility.Panel1;
            gvOperations.RowCountChanged += GvOperations_RowCountChanged;
            gvMaterials.RowCountChanged += GvMaterials_RowCountChanged;
            gvTrash.RowCountChanged += GvTrash_RowCountChanged;
            gvDeliveryNumber.RowCountChanged += GvDeliveryNumber_RowCountChanged;
            gvCosts.RowCountChanged += GvCosts_RowCountChanged;
            gvStockDocs.RowCountChanged += GvStockDocs_RowCountChanged;
            gvJobs.RowCountChanged += GvJobs_RowCountChanged;

            // Each view is handed to the base form's AddGridView.
            AddGridView(gvOperations);
            AddGridView(gvMaterials);
            AddGridView(gvCosts);
            AddGridView(gvTrash);
            AddGridView(gvDeliveryNumber);
            AddGridView(gvStockDocs);
            AddGridView(gvJobs);
            AddGridView(gvRelations);
            AddGridView(gvMachines);
            AddGridView(gvPlanDemands);
            AddGridView(gvStartedOperation);

            // When both lot and serial numbers are enabled, the serial caption is written last and
            // wins. Any exception while building the captions is swallowed, so the captions keep
            // their previous text.
            try 
            { 
                tpOperations.Text = string.Format("Marszruta ({0})", gvOperations.RowCount); 
                tpMaterials.Text = string.Format("BOM ({0})", gvMaterials.RowCount); 
                tpTrash.Text = string.Format("Odpady ({0})", gvTrash.RowCount);
                if (((ProductionOrder)MainObject).EnableLotNumbers ?? false)
                    tpDeliveryNumber.Text = string.Format("Numery partii ({0})", gvDeliveryNumber.RowCount);
                if (((ProductionOrder)MainObject).EnableSerialNumbers??false)
                    tpDeliveryNumber.Text = string.Format("Numery seryjne ({0})", gvDeliveryNumber.RowCount);
                tpCosts.Text = string.Format("Koszty ({0})", gvCosts.RowCount);
            }
            catch { }
}

        public void BindAttachments()
        {
            // The cast throws if the tab group is not a TabbedGroup. The error is then shown in a
            // dialog with the message and stack trace instead of being propagated.
            try { ((DevExpress.XtraLayout.TabbedGroup)tabbedControlGroupPositions).SelectedPageChanging += TabbedControlGroupPositions_SelectedPageChanging; }
            catch(Exception ex)
            {
                UIErrorMessage frm = new UIErrorMessage("Błąd podczas ładowania załączników.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                frm.ShowDialog();
            }
        }
    }
}
