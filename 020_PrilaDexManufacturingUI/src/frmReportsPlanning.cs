/*
 * Shows open and in-progress production order operations in a master-detail grid and lets the user
 * plan work for them. Each master row is an operation and its detail rows are the jobs already
 * planned for it. GetOperationsToPlan rebuilds the rows from the unit of work. For non-admin users
 * it drops operations whose order type code is not in the user's list, and it adds contractor data
 * through a SQL query. The worker, machine-centre, machine and date pickers above the grid feed
 * AddPlannedOperations, which creates a planned job for each checked row, commits and reloads. The
 * form also runs an optional screen script on load and close, saves edits to the comment column at
 * once, and sums planned time over the checked rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using Prism.Unity;
using Unity;
using DevExpress.XtraGrid.Views.Base;
using PrilaDex.Manufacturing.UI.UI;
using OrderStatus = PrilaDex.Manufacturing.Core.Enums.ProductionOrderStatus;
using JobStatus = Symfonia.MF.Reports.Models.Operation.JobStatus;

namespace PrilaDex.Manufacturing.UI
{
    public class frmReportsPlanning : UIBaseRibbonDoc
    {
        public DevExpress.XtraLayout.LayoutControl layoutControlMain;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        public DevExpress.XtraEditors.LookUpEdit cmbWorkers;
        public DevExpress.XtraEditors.LookUpEdit cmbMachines;
        public DevExpress.XtraEditors.LookUpEdit cmbMachineCenters;
        public DevExpress.XtraGrid.GridControl gridControl;
        public DevExpress.XtraGrid.Views.Grid.GridView gvReportsPlanning;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        public DevExpress.XtraEditors.DateEdit DateEdit;
        public DevExpress.XtraLayout.LayoutControlItem PlannedDateEdit;
        private System.ComponentModel.IContainer components = null;

        public ProductionSysList ListDefinition;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        /// <summary>
        /// Machine lookup collection, kept so cmbMachineCenters_EditValueChanged can narrow it to
        /// the chosen machine centre.
        /// </summary>
        public DevExpress.Xpo.XPCollection<ProductionMachine> grdMachineLookupDatasource;


        #region Skrypty
        /// <summary>
        /// Obiekt odpowiedzialny za pobranie instacji Skryptu
        /// </summary>
        public ScriptProvider<IReportsPlanning> _scriptProvider;

        /// <summary>
        /// Compiled screen script. It may be null, so every call site checks it before use.
        /// </summary>
        public IReportsPlanning _script;
        /// <summary>
        /// Planned job under the cursor when the detail grid's context menu last opened; the delete
        /// menu item acts on it.
        /// </summary>
        private ProductionOrderPlannedJob itemToDelete;

        /// <summary>
        /// Pobranie instancji Skryptu ekranu
        /// </summary>
        public IReportsPlanning Script
        {
            get
            {
                return _script;
            }
            set
            {
                _script = value;
            }
        }

        #endregion

        /// <summary>
        /// Order matters here: the script provider is resolved and the designer controls are built
        /// before any grid option is set, and the grid is filled last, once its view is configured.
        /// </summary>
        public frmReportsPlanning()
            : base("MANUFACTURE_REPORTSPLANNING")
        {
            // Resolved through the session's Unity container; DoLoadObject later uses it to obtain
            // the screen script.
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IReportsPlanning>>();

            InitializeComponent();
            FormClosed += FrmReportsPlanning_FormClosed;
            gvReportsPlanning.ShownEditor += GridViewShownEditor;
            this.OtherMenuButtonClick += frmJobEntry_OtherMenuButtonClick;
            AddGridView(gvReportsPlanning);
            gvReportsPlanning.OptionsDetail.AllowExpandEmptyDetails = false;
            gvReportsPlanning.OptionsDetail.EnableMasterViewMode = true;
            gvReportsPlanning.OptionsDetail.ShowDetailTabs = false;
            // Checkbox multi-selection drives both AddPlannedOperations and the planned-time
            // footer, which read the selected rows rather than the focused one.
            gvReportsPlanning.OptionsSelection.MultiSelect = true;
            gvReportsPlanning.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DevExpress.Utils.DefaultBoolean.True;
            gvReportsPlanning.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            gvReportsPlanning.OptionsSelection.EnableAppearanceFocusedRow = false;
            CommonFunctions.ConfigureGrid(gridControl, true, true, false, true, true);
            gvReportsPlanning.OptionsCustomization.AllowQuickHideColumns = true;
            gvReportsPlanning.OptionsMenu.EnableColumnMenu = true;
            gvReportsPlanning.OptionsView.ShowFooter = true;
            
            // The grid is made editable so the comment column can be typed into;
            // GridViewOnCellValueChanged saves those edits.
            gvReportsPlanning.OptionsBehavior.ReadOnly = false;
            gvReportsPlanning.OptionsBehavior.EditingMode = GridEditingMode.Default;
            gvReportsPlanning.OptionsBehavior.Editable = true;
            gvReportsPlanning.BestFitColumns();
            gvReportsPlanning.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;
            // Fills the grid at construction time; the refresh button and every successful add or
            // delete call this again.
            GetOperationsToPlan();
        }

        /// <summary>
        /// Passes the closing form to the script, if there is one. A script exception is shown in
        /// an error dialog instead of propagating out of the close event.
        /// </summary>
        public void FrmReportsPlanning_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (Script != null)
                {
                    Script.FormClosed(this);
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// Wywolanie odpowiedniego okna edytora skryptów.
        /// </summary>
        public void ShowScriptingWindow()
        {
            // Opens the script editor modally, with the form's MainObject as context.
            ScriptingViewModel<IReportsPlanning> vm = new ScriptingViewModel<IReportsPlanning>(new ProductionReportsPlanningScriptBuilder());
            ScriptingView view = new ScriptingView(vm);
            vm.Context = this.MainObject;
            view.ShowDialog();
            // The active script is replaced only when the editor produced a compiled script;
            // otherwise the previous script, or null, stays in place.
            if (vm.CompiledScript != null)
            {
                Script = vm.CompiledScript;
            }
        }

        /// <summary>
        /// Skrytpy powiązane z ekranem.
        /// </summary>
        public override void DoLoadObject()
        {

            // Loads the screen script from the provider using the planning script builder.
            Script = _scriptProvider.GetScript(new ProductionReportsPlanningScriptBuilder(), true); // Pobranie skryptu ekranlu
        }

       
        #region PrilaDex.Manufacturing.UI.UITemplates.UIBaseRibbonDoc Members

        /// <summary>
        /// Runs the script's load hook, then applies the machine-centre filter to the machine
        /// lookup.
        /// </summary>
        public override void AfterLoad()
        {
            // Po załadowaniu ekranu wywołanie skryptu
            try
            {
                if (Script != null)
                {
                    Script.FormLoaded(this);
                }

                // It sits inside the same try block as the script call, so a script exception
                // skips this reset and the machine list stays unfiltered.
                ResetMachineLookupDatasource();
            }
            catch (Exception ex)
            {
                UIErrorMessage msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// Binds the three lookups to data from the unit of work and sets captions and layout of
        /// the master grid columns through the shared helper.
        /// </summary>
        public override void SetBindings()
        {
            cmbMachineCenters.Properties.DataSource = Core.Services.Manufacture.GetMachineCenters(uow);
            cmbMachineCenters.Properties.DisplayMember = "Name";
            // Value member "This" makes the centre lookup's EditValue the ProductionMachineCenter
            // object itself. The machine filter and AddPlannedOperations rely on that and cast it
            // back.
            cmbMachineCenters.Properties.ValueMember = "This";
            cmbMachineCenters.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            cmbMachines.Properties.DataSource = Core.Services.Manufacture.GetMachines(uow);
            cmbMachines.Properties.DisplayMember = "Name";
            // Machines and workers use "ID", so their EditValue is a key. AddPlannedOperations
            // passes it to GetObjectByKey and casts the worker key to int.
            cmbMachines.Properties.ValueMember = "ID";
            cmbMachines.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            cmbWorkers.Properties.DataSource = Core.Services.Manufacture.GetWorkers(uow);
            cmbWorkers.Properties.DisplayMember = "Name";
            cmbWorkers.Properties.ValueMember = "ID";
            WorkerService.DisplayStylesWorkerList(cmbWorkers.Properties);

            GridColumnCollection cols = gvReportsPlanning.Columns;
            // OrderTypeCode is needed only for the permission filter in GetOperationsToPlan, so
            // its column is removed from the view.
            var col = gvReportsPlanning.Columns.FirstOrDefault(x => x.FieldName == "OrderTypeCode");
            if (col != null) gvReportsPlanning.Columns.Remove(col);

            CommonFunctions.SetColumnValues(cols, "LineID", "Id", false, false, false);
            CommonFunctions.SetColumnValues(cols, "ItemCode", "Kod produktu", true, false, 40, true);
            CommonFunctions.SetColumnValues(cols, "ItemName", "Nazwa produktu", false, false, 41, true);
            CommonFunctions.SetColumnValues(cols, "OperationCode", "Kod operacji", false, false, 30, true);
            CommonFunctions.SetColumnValues(cols, "OperationName", "Operacja", false, false, 20, true);
            CommonFunctions.SetColumnValues(cols, "OperationStatus", "Status operacji", true, false, 31, true);
            CommonFunctions.SetColumnValues(cols, "DocNumber", "Zlecenie", true, false, 10, true);
            CommonFunctions.SetColumnValues(cols, "ParentOrderNumber", "Do Zlecenia", false, false, true);
            CommonFunctions.SetColumnValues(cols, "MasterOrderNumber", "Główne zlecenie", false, false, true);
            CommonFunctions.SetColumnValues(cols, "HasPlannedJobs", "Zaplanowana", true, false, 0, true);
            CommonFunctions.SetColumnValues(cols, "PlanNumber", "Plan", true, false, 11, true);
            CommonFunctions.SetColumnValues(cols, "DueDate", "Termin", false, false, true);
            CommonFunctions.SetColumnValues(cols, "CreateDate", "Data utworzenia", false, false, true);
            CommonFunctions.SetColumnValues(cols, "ProductQTYPlanned", "Ilosć planowana", true, false, 5, true);
            CommonFunctions.SetColumnValues(cols, "QTYProduced", "Wykonane", false, false, true);
            CommonFunctions.SetColumnValues(cols, "QTYRejected", "Uszkodzone", false, false, true);
            CommonFunctions.SetColumnValues(cols, "PlanedTime", "Czas plan.", true, false, 80, true);
            CommonFunctions.SetColumnValues(cols, "RealTime", "Czas rzecz.", false, false, true);
            CommonFunctions.SetColumnValues(cols, "TimeJm", "JM", true, false, 80, true);
            CommonFunctions.SetColumnValues(cols, "MachineCenter", "Gniazdo", true, false, 60, true);
            CommonFunctions.SetColumnValues(cols, "MachineCenterID", "GniazdoId", false, false, false);
            CommonFunctions.SetColumnValues(cols, "MachineID", "StanowiskoId", false, false, false);
            CommonFunctions.SetColumnValues(cols, "MachineName", "Stanowisko", true, false, 70, true);
            CommonFunctions.SetColumnValues(cols, "IsFinished", "Zakończona", true, false, 90, true);
            // The caption "Uwagi" is also the test in GridViewOnCellValueChanged; renaming it
            // would stop comment edits from being saved.
            CommonFunctions.SetColumnValues(cols, "LineComment", "Uwagi", true, true, 100, true);
            CommonFunctions.SetColumnValues(cols, "KhCode", "Kod Kontrahenta", false, true, 110, true);
            CommonFunctions.SetColumnValues(cols, "KhName", "Nazwa Kontrahenta", false, true, 120, true);
            CommonFunctions.SetColumnValues(cols, "SalesOrderNumber", "Zamówienie", false, true, 130, true);
            var TotalTimeColumns = cols.Reverse();
            // A custom summary type routes the footer value through
            // gvReportsPlanning_CustomSummaryCalculate.
            gvReportsPlanning.Columns["PlanedTime"].Summary.Add(DevExpress.Data.SummaryItemType.Custom, "PlanedTime", "{0:C2}");
        }

        public override void ConfigureMenu()
        {
            Toolbars.MenuReportsPlanning(RibbonControlDoc);
        }

        /// <summary>
        /// Reapplies the machine filter for the current centre by calling the change handler
        /// directly with null arguments.
        /// </summary>
        public void ResetMachineLookupDatasource()
        {
            cmbMachineCenters_EditValueChanged(null, null);
        }

        /// <summary>
        /// Clears the chosen machine and limits the machine lookup to machines of the selected
        /// centre.
        /// </summary>
        public void cmbMachineCenters_EditValueChanged(object sender, EventArgs e)
        {
            cmbMachines.EditValue = null;
            // The cast works only if SetBindings bound an XPCollection<ProductionMachine> as the
            // machine lookup's data source.
            grdMachineLookupDatasource = (DevExpress.Xpo.XPCollection<ProductionMachine>)
                cmbMachines.Properties.DataSource;
            // The centre lookup's EditValue is a ProductionMachineCenter object, so it is compared
            // directly with each machine's MachineCenter reference.
            DevExpress.Data.Filtering.CriteriaOperator crit = new DevExpress.Data.Filtering.OperandProperty("MachineCenter") ==
                 new DevExpress.Data.Filtering.OperandValue(cmbMachineCenters.EditValue);
            grdMachineLookupDatasource.Filter = crit;
        }

        /// <summary>
        /// When a date editor opens empty in the DateFrom, DateTo or JobDate column, it is
        /// pre-filled with the current date and time.
        /// </summary>
        public void GridViewShownEditor(object sender, EventArgs e)
        {
            GridView view = sender as GridView;
            if (view.ActiveEditor is DateEdit && (view.FocusedColumn.FieldName == "DateFrom" ||
                view.FocusedColumn.FieldName == "DateTo" || view.FocusedColumn.FieldName == "JobDate"))
            {
                DateEdit edit = (DateEdit)view.ActiveEditor;
                if (edit != null && edit.EditValue == null)
                {
                    edit.EditValue = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Row list for the master grid; a new collection is built on every reload.
        /// </summary>
        private ObservableCollection<OperationToPlan> operationsToPlan;

        public ObservableCollection<OperationToPlan> OperationsToPlan
        {
            get { return operationsToPlan; }
            set { operationsToPlan = value; }
        }

        /// <summary>
        /// Pobranie i załadowanie do komponentu operacji do zaplanowania
        /// </summary>
        /// <returns></returns>
        public bool GetOperationsToPlan()
        {
            // BeginUpdate here and EndUpdate at the end keep the grid from repainting while the
            // rows are rebuilt.
            gridControl.BeginUpdate();
            // The comment-saving handler is detached while the data is rebuilt and attached again
            // after the new source is bound.
            gvReportsPlanning.CellValueChanged -= GridViewOnCellValueChanged;
            // Refreshes objects already loaded in the unit of work so statuses and planned jobs
            // changed elsewhere show up.
            uow.ReloadChangedObjects();
            // Only operations whose order is InProgress or Open are listed.
            var list = uow.Query<ProductionOrderOperation>().Where(x => x.Order.OrderStatus == OrderStatus.InProgress || x.Order.OrderStatus == OrderStatus.Open).ToList();
            OperationsToPlan = new ObservableCollection<OperationToPlan>();
            foreach (var item in list)
            {
                // Each operation runs its own queries for planned jobs and completed jobs.
                List<ProductionOrderPlannedJob> plannedList = uow.Query<ProductionOrderPlannedJob>().Where(x => x.OrderOperation.ID == item.ID).ToList();
                OperationToPlan operationToPlan = new OperationToPlan();
                operationToPlan.Convert(item);

                // Admins see every operation, and so does everyone for an operation with an empty
                // order type code. Other users see an operation only if its code is in their code
                // list; a missing list hides it.
                if (!Globals.BISession.UserInfo.CurrentUserData.IsAdmin && !string.IsNullOrEmpty(operationToPlan.OrderTypeCode) &&
                    !(Globals.BISession.UserInfo?.CurrentUserData?.OrderTypCodeList?.Contains(operationToPlan.OrderTypeCode) ?? false))
                {
                    continue;
                }

                // Detail rows are sorted by numeric status, so planned (10) comes before started
                // (20), stopped (30) and finished (40).
                operationToPlan.PlannedJobs = plannedList.OrderBy(x => x.OperationStatus).ToList();
                // An operation counts as finished when at least one recorded job for it has
                // OperationCompleted set.
                operationToPlan.IsFinished = uow.Query<ProductionOrderJob>().Any(x => x.Operation.ID == item.ID && x.OperationCompleted == true);

                // Tlumaczenie statusu
                foreach (var element in plannedList)
                {
                    // Fills the display text shown in the detail grid's status column.
                    element.OperationStatusString = ConvertJobStatus(element.OperationStatus);
                }
                try
                {
                    // Contractor and master-order data are looked up only for orders attached to a
                    // plan. Any exception in this block is swallowed, leaving those four fields as
                    // Convert set them.
                    if (item.Order?.Plan != null)
                    {
                        var xpView = new XPDataView();
                        var sql = "SELECT TOP 1\r\n                        [MF].GetContractorsFromPlan(@PlanDetailID, 1) as KhCode,\r\n                        [MF].GetContractorsFromPlan(@PlanDetailID, 2) as KhName,\r\n                        [MF].GetContractorsFromPlan(@PlanDetailID, 3) as SalesOrderNumber,\r\n                        [MF].GetMasterOrderDocNumber(@PlanDetailID) as MasterOrderNumber";
                        if (UIGlobals.UISession.DBConnection.State != System.Data.ConnectionState.Open) UIGlobals.UISession.DBConnection.Open();
                        SqlDataAdapter adapter = new SqlDataAdapter(sql, UIGlobals.UISession.DBConnection);
                        // The order's PlanDetail ID is passed as a parameter to the scalar SQL
                        // functions.
                        adapter.SelectCommand.Parameters.AddWithValue("@PlanDetailID", item.Order.PlanDetail.ID);
                        DataTable table = new DataTable();

                        adapter.Fill(table);
                        if (table.Rows.Count > 0 && table.Rows[0] != null)
                        {
                            DataRow row = table.Rows[0];
                            // A database NULL arrives as DBNull, which is not null but whose
                            // ToString is empty, so a NULL column ends up as an empty string.
                            operationToPlan.KhCode = row["KhCode"] == null ? string.Empty : row["KhCode"].ToString();
                            operationToPlan.KhName = row["KhName"] == null ? string.Empty : row["KhName"].ToString();
                            operationToPlan.SalesOrderNumber = row["SalesOrderNumber"] == null ? string.Empty : row["SalesOrderNumber"].ToString();
                            operationToPlan.MasterOrderNumber = row["MasterOrderNumber"] == null ? string.Empty : row["MasterOrderNumber"].ToString();
                        }
                    }
                }
                catch
                {
                }

                OperationsToPlan.Add(operationToPlan);
            }
            // The rebuilt collection replaces the grid's data source, so rows lose their earlier
            // selection.
            gridControl.DataSource = OperationsToPlan;
            gvReportsPlanning.RefreshData();
            gvReportsPlanning.RefreshEditor(true);
            gridView1.RefreshData();
            gvReportsPlanning.CellValueChanged += GridViewOnCellValueChanged;
            // These handlers are attached on every reload, while only CellValueChanged is detached
            // first.
            gvReportsPlanning.MasterRowExpanded += GridViewOnMasterRowExpanded;
            gvReportsPlanning.CustomSummaryCalculate += gvReportsPlanning_CustomSummaryCalculate;
            gvReportsPlanning.SelectionChanged += gvReportsPlanning_SelectionChanged;
            gvReportsPlanning.ColumnFilterChanged += GvReportsPlanning_ColumnFilterChanged;
            gridControl.EndUpdate();
            return true;
        }

        /// <summary>
        /// Gives a column a date editor that posts its value to the grid as soon as it changes,
        /// rather than when the cell loses focus.
        /// </summary>
        public void SetDateColumnType(DevExpress.XtraGrid.Columns.GridColumn column)
        {
            DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();

            repositoryItemDateEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;

            repositoryItemDateEdit.EditValueChanged += RepDate_EditValueChanged;

            column.ColumnEdit = repositoryItemDateEdit;
        }

        /// <summary>
        /// Posts the editor's new value to whichever host holds it, a grid or a tree list, so the
        /// bound data updates at once. A sender whose parent is neither is left alone.
        /// </summary>
        public void RepDate_EditValueChanged(object sender, EventArgs e)
        {

            // Edytory wyciagniete z grida
            if ((sender as DevExpress.XtraEditors.BaseEdit).Parent != null && (sender as DevExpress.XtraEditors.BaseEdit).Parent.GetType() == typeof(DevExpress.XtraGrid.GridControl))
            {
                DevExpress.XtraGrid.GridControl grid = (DevExpress.XtraGrid.GridControl)((DevExpress.XtraEditors.BaseEdit)sender).Parent;
                grid.DefaultView.PostEditor();
            }

            //Edytory wyciagniete z treeListControl
            if ((sender as DevExpress.XtraEditors.BaseEdit).Parent != null && (sender as DevExpress.XtraEditors.BaseEdit).Parent.GetType() == typeof(DevExpress.XtraTreeList.TreeList))
            {
                DevExpress.XtraTreeList.TreeList treeData = (DevExpress.XtraTreeList.TreeList)((DevExpress.XtraEditors.BaseEdit)sender).Parent;
                treeData.PostEditor();
            }
        }

        /// <summary>
        /// Maps planned-job status codes 10, 20, 30 and 40 to Polish labels; any other code gives
        /// an empty string.
        /// </summary>
        public string ConvertJobStatus(int operationStatus)
        {
            switch (operationStatus)
            {
                case 10:
                    return "Zaplanowana";
                case 20:
                    return "Rozpoczęta";
                case 30:
                    return "Zatrzymana";
                case 40:
                    return "Zakończona";
            }
            return string.Empty;
        }



        /// <summary>
        /// Only status 10 (planned) may be deleted. Codes 20, 30 and 40 show a message and return
        /// false, and any other code returns false without a message.
        /// </summary>
        public bool CanDeleteItem(int operationStatus)
        {
            switch (operationStatus)
            {
                case 10:
                    return true;
                case 20:
                    {
                        XtraMessageBox.Show("Nie można usunać rozpoczętej operacji.");
                    }
                    break;
                case 30:
                    {
                        XtraMessageBox.Show("Nie można usunać zatrzymanej operacji.");
                    }
                    break;
                case 40:
                    {
                        XtraMessageBox.Show("Nie można usunać zakończonej operacji.");
                    }
                    break;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Filtering changes the visible rows, so the footer total is recalculated.
        /// </summary>
        private void GvReportsPlanning_ColumnFilterChanged(object sender, EventArgs e)
        {
            gvReportsPlanning.UpdateTotalSummary();
        }

        /// <summary>
        /// The planned-time footer depends on which rows are checked, so it is recalculated on
        /// every selection change.
        /// </summary>
        private void gvReportsPlanning_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            gvReportsPlanning.UpdateTotalSummary();
        }

        /// <summary>
        /// Computes the planned-time footer as the sum over the checked rows only, not all rows,
        /// shown in the default work unit from the system parameters.
        /// </summary>
        private void gvReportsPlanning_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            GridView view = sender as GridView;

            if ((e.Item as DevExpress.XtraGrid.GridColumnSummaryItem).FieldName != "PlanedTime") return;

            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize)
            {
                // Selected handles can include group rows; those do not cast to OperationToPlan
                // and are skipped below.
                int[] rows = view.GetSelectedRows();
                decimal sum = 0;
                foreach (int i in rows)
                {
                    // Each row's time is converted to seconds using its own unit, so rows in
                    // different units can be added together.
                    var row = (view.GetRow(i) as OperationToPlan);
                    if (row != null)
                    {
                        sum += TimeToSeconds(row.PlanedTime, row.TimeJm);
                    }
                }

                // Example: rows of 30 "min" and 1 "rbg" give 1800 + 3600 = 5400 seconds; with
                // "min" as the default unit the footer shows "90.00 min" (the separator depends on
                // the culture).
                string uom = (string)Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkUoM);
                decimal value = SecondsToUnit(sum, uom);
                e.TotalValue = string.Format("{0:N2} {1}", value, uom);
            }
        }

        /// <summary>
        /// Converts a time to seconds using factor 1 for "s", 60 for "min" and 3600 for "rbg"; an
        /// unknown or null unit is treated as seconds. Example: 2.5 "min" returns 150.
        /// </summary>
        public static decimal TimeToSeconds(decimal value, string UoM)
        {
            switch (UoM)
            {
                case "s":
                    return value;
                case "min":
                    return value * 60;
                case "rbg":
                    return value * 3600;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Inverse of TimeToSeconds with the same unit codes; an unknown unit returns the seconds
        /// unchanged. Example: 5400 seconds in "rbg" returns 1.5.
        /// </summary>
        public static decimal SecondsToUnit(decimal seconds, string uom)
        {
            switch (uom)
            {
                case "s":
                    return seconds;
                case "min":
                    return seconds / 60;
                case "rbg":
                    return seconds / 3600;
                default:
                    return seconds;
            }
        }

        /// <summary>
        /// Sets up each detail grid of planned jobs when it is expanded: single selection, no
        /// further nesting, column captions, and the context menu that offers deletion. Any
        /// exception is swallowed.
        /// </summary>
        public void GridViewOnMasterRowExpanded(object sender, CustomMasterRowEventArgs e)
        {
            try
            {
                // The detail view object exists only while the row is expanded, so it is
                // configured again on each expansion.
                ColumnView viewOne = (ColumnView)gvReportsPlanning.GetDetailView(e.RowHandle, e.RelationIndex);
                ((GridView)viewOne).PopupMenuShowing += GridView_PopupMenuShowing;
                GridColumnCollection col = viewOne.Columns;
                // Single selection in the detail grid keeps deletion to one job at a time.
                viewOne.OptionsSelection.MultiSelect = false;
                ((GridView)viewOne).OptionsDetail.EnableMasterViewMode = false;

                CommonFunctions.SetColumnValues(col, "ID", "Id", false, false, false);
                CommonFunctions.SetColumnValues(col, "Worker", "Pracownik", false, false, false);
                CommonFunctions.SetColumnValues(col, "OrderOperation", "Operacja", false, false, false);
                CommonFunctions.SetColumnValues(col, "OperationDate", "Dzień operacji", true, false, true);
                CommonFunctions.SetColumnValues(col, "DateStart", "Data start", false, false, false);
                CommonFunctions.SetColumnValues(col, "DateEnd", "Data stop", false, false, false);
                CommonFunctions.SetColumnValues(col, "QTYMaked", "Ilość wyprodukowana", false, false, true);
                CommonFunctions.SetColumnValues(col, "QTYRotten", "Ilość uszkodzona", false, false, true);
                CommonFunctions.SetColumnValues(col, "QTYPlanned", "Ilość zaplanowana", false, false, false);
                CommonFunctions.SetColumnValues(col, "Machine", "Stanowisko", false, false, false);
                CommonFunctions.SetColumnValues(col, "OperationCompleted", "Zakończona", false, false, false);
                CommonFunctions.SetColumnValues(col, "OperationStatus", "Status operacji", false, false, false);
                CommonFunctions.SetColumnValues(col, "PlannedDateStart", "Plan. czas start", false, false, false);
                CommonFunctions.SetColumnValues(col, "PlannedDateEnd", "Plan. czas stop", false, false, false);
                CommonFunctions.SetColumnValues(col, "LineComment", "Uwagi do pozycji", true, false, true);
                CommonFunctions.SetColumnValues(col, "MachineCenterName", "Gniazdo", true, false, true);
                CommonFunctions.SetColumnValues(col, "MachineName", "Stanowisko", true, false, true);
                CommonFunctions.SetColumnValues(col, "WorkerName", "Pracownik", true, false, true);
                CommonFunctions.SetColumnValues(col, "OperationStatusString", "Status operacji", true, false, 4, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a delete item to the detail grid's context menu and records the planned job under
        /// the cursor for ItemZaznacz_Click.
        /// </summary>
        public void GridView_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            try
            {
                // The item is added only to an empty menu, so a menu that already has items gets
                // no delete entry.
                if (e.Menu.Items.Count == 0)
                {
                    DevExpress.Utils.Menu.DXMenuItem menu = new DevExpress.Utils.Menu.DXMenuItem("Usuń");
                    menu.Click += ItemZaznacz_Click;
                    e.Menu.Items.Add(menu);
                }
                // Any failure here, including a hit outside a row, is swallowed.
                var item = e.HitInfo.RowInfo.RowKey as ProductionOrderPlannedJob;

                if (item != null)
                {
                    itemToDelete = item;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the remembered planned job if its status permits, commits at once and reloads
        /// the grid. Any exception, including when no job was remembered, is swallowed.
        /// </summary>
        public void ItemZaznacz_Click(object sender, EventArgs e)
        {
            try
            {
                // CanDeleteItem shows its own message when deletion is refused.
                if (CanDeleteItem(itemToDelete.OperationStatus))
                {
                    uow.Delete(itemToDelete);
                    uow.CommitChanges();


                    GetOperationsToPlan();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves a comment edit straight to the database. The column is identified by its caption,
        /// and the operation by the row's LineID.
        /// </summary>
        public void GridViewOnCellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (e.Column.Caption == "Uwagi")
            {
                object result = gvReportsPlanning.GetRowCellValue(e.RowHandle, "LineID");

                // Only an int LineID is used; other key types are ignored.
                if (result is int)
                {
                    int operationID = (int)result;
                    ProductionOrderOperation operation = uow.GetObjectByKey<ProductionOrderOperation>(operationID);
                    if (operation != null)
                    {
                        string val = e.Value as string;
                        if (val != null)
                        {
                            operation.LineComment = val;
                            uow.CommitChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches the screen's ribbon buttons: refresh, print preview, script editor and adding
        /// planned operations.
        /// </summary>
        public void frmJobEntry_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.RefreshData:
                    GetOperationsToPlan();
                    break;
                case ButtonID.Print:
                    gvReportsPlanning.ShowRibbonPrintPreview();
                    break;
                case ButtonID.LaunchSkryptButton:
                    ShowScriptingWindow();
                    break;
                case ButtonID.AddPlannedOperations:
                    AddPlannedOperations();
                    break;
            }
        }

        /// <summary>
        /// Creates one planned job per checked operation row for the chosen worker, with machine,
        /// centre and date taken from the pickers or, where a picker is empty, from the row. It
        /// commits once at the end and reloads the grid.
        /// </summary>
        public void AddPlannedOperations()
        {
            int[] selectedRows = gvReportsPlanning.GetSelectedRows();
            var workerId = cmbWorkers.EditValue;
            var machineId = cmbMachines.EditValue;
            var machineCenterId = cmbMachineCenters.EditValue;
            if (selectedRows.Length == 0)
            {
                XtraMessageBox.Show("Nie wybrano operacji.");
                return;
            }
            if (workerId == null)
            {
                XtraMessageBox.Show("Nie wybrano pracownika.");
                return;
            }
            // A chosen centre requires a chosen machine. With no centre, the machine may be left
            // empty and each row's own machine is used.
            if(machineCenterId!=null)
            { 
                if(machineId == null)
                {
                    XtraMessageBox.Show("Nie wybrano stanowiska.");
                    return;
                }      
            }
            foreach (var j in selectedRows)
            {
                // Negative handles are group rows selected through their checkbox; they have no
                // operation.
                if (j < 0)
                {
                    continue;
                }

                
                // Reset on each row because the fallback below overwrites this variable with the
                // previous row's centre.
                machineCenterId = cmbMachineCenters.EditValue;

                var orderOperation = uow.GetObjectByKey<ProductionOrderOperation>(gvReportsPlanning.GetRowCellValue(j, "LineID"));

                ProductionMachine machine;
                // An empty machine picker falls back to the machine stored on the grid row.
                if (machineId == null)
                {
                    machine = uow.GetObjectByKey<ProductionMachine>(gvReportsPlanning.GetRowCellValue(j, "MachineID"));
                }
                else
                {
                    machine = (ProductionMachine)uow.GetLoadedObjectByKey<ProductionMachine>(machineId);
                }


                // With no centre picked, the row's MachineCenterID is loaded as a
                // ProductionMachineCenter object, matching the object type the picker itself
                // returns.
                if (machineCenterId == null)
                {
                    machineCenterId =
                        uow.GetObjectByKey<ProductionMachineCenter>(gvReportsPlanning.GetRowCellValue(j,
                            "MachineCenterID"));
                }

                // A null date makes the duplicate check below ignore the date.
                DateTime? plannedOperationDate = DateEdit.EditValue as DateTime?;

                // Counts active jobs, planned or in process, for the same operation, worker and
                // machine. With no date picked any such job counts; with a date, only those on
                // that date. For example, worker 5 already planned on machine A blocks a second
                // plan for worker 5 on A, but not one on machine B.
                int jobsWithDuplicatedOperations = uow.Query<ProductionOrderPlannedJob>().Where(x => x.OrderOperation.ID == orderOperation.ID
                    && (x.OperationStatus == (int)JobStatus.Planed || x.OperationStatus == (int)JobStatus.InProcess)
                    && x.Worker.ID == (int)workerId && x.Machine == machine && (plannedOperationDate == null || x.OperationDate == plannedOperationDate)
                    ).Count();

                if (jobsWithDuplicatedOperations > 0)
                {
                    // On a duplicate the method stops before the commit, so jobs built for earlier
                    // rows in this pass are not saved.
                    uow.RollbackTransaction();
                    XtraMessageBox.Show("Nie można powielić zaplanowanej operacji: " + orderOperation.Operation.OperationName + " w zleceniu: " + orderOperation.Order.DocNumber);
                    return;
                }
                // Constructed with the unit of work, so the new job is tracked by it and saved by
                // the final CommitChanges. Worker and machine names are copied onto the job along
                // with the references.
                var plannedJob = new ProductionOrderPlannedJob(uow)
                {
                    OrderOperation = orderOperation,
                    OperationCompleted = false,
                    OperationStatus = (int)JobStatus.Planed,
                    WorkerName = uow.GetObjectByKey<ProductionWorker>(workerId)?.Name,
                    LineComment = orderOperation?.LineComment,
                    Worker = uow.GetObjectByKey<ProductionWorker>(workerId),
                    Machine = machine,
                    MachineName = machine?.Name,
                };
                DateTime cos;
                // The operation date is set only when the date picker holds a DateTime.
                if (DateEdit.EditValue is DateTime cosik)
                {
                    cos = cosik;
                    plannedJob.OperationDate = cos;
                }



                // The centre name comes from the operation's own centre when neither the picker
                // nor the row supplied one.
                if (machineCenterId == null)
                {
                    if (orderOperation?.MachineCenter != null)
                    {
                        plannedJob.MachineCenterName = orderOperation?.MachineCenter?.Name;
                    }
                }
                else
                {
                    plannedJob.MachineCenterName =
                        uow.GetLoadedObjectByKey<ProductionMachineCenter>(((ProductionMachineCenter)machineCenterId).ID)?
                            .Name;
                }

                // Dodanie nowej zaplanowanej operacji
                var currentJobs = new XPCollection<ProductionOrderPlannedJob>(uow);
                // Adds the job to a new collection on the same unit of work.
                currentJobs.Add(plannedJob);


            }
            // Zatwierdzenie operacji
            uow.CommitChanges();

            // Reached only when no selected row hit a duplicate; the grid is then reloaded so the
            // new jobs appear as detail rows.
            XtraMessageBox.Show("Operacje zostały zaplanowane.");
            GetOperationsToPlan();
        }


        /// <summary>
        /// The Delete button clears the machine picker, which lets each row's own machine be used
        /// when planning.
        /// </summary>
        public void cmbMachines_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                cmbMachines.EditValue = null;
            }
        }

        /// <summary>
        /// Clearing the centre also raises EditValueChanged, which empties the machine picker and
        /// refilters the machine list.
        /// </summary>
        public void cmbMachineCenters_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                cmbMachineCenters.EditValue = null;
            }
        }

        #region Distebuted
        public void gridView_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Disposes the designer component container, then the base form's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the worker, centre, machine and date pickers sit in a row of 240-pixel
        /// cells above a grid whose main view is gvReportsPlanning, with gridView1 registered as a
        /// detail level template.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gvReportsPlanning = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.layoutControlMain = new DevExpress.XtraLayout.LayoutControl();
            this.DateEdit = new DevExpress.XtraEditors.DateEdit();
            this.cmbWorkers = new DevExpress.XtraEditors.LookUpEdit();
            this.cmbMachines = new DevExpress.XtraEditors.LookUpEdit();
            this.cmbMachineCenters = new DevExpress.XtraEditors.LookUpEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.PlannedDateEdit = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReportsPlanning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).BeginInit();
            this.layoutControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWorkers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMachines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMachineCenters.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PlannedDateEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // UserPanel
            // 
            this.UserPanel.Controls.Add(this.layoutControlMain);
            this.UserPanel.Size = new System.Drawing.Size(984, 545);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl;
            this.gridView1.Name = "gridView1";
            // 
            // gridControl
            // 
            gridLevelNode1.LevelTemplate = this.gridView1;
            gridLevelNode1.RelationName = "Level1";
            this.gridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl.Location = new System.Drawing.Point(12, 36);
            this.gridControl.MainView = this.gvReportsPlanning;
            this.gridControl.MenuManager = this.RibbonControlDoc.Manager;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(956, 493);
            this.gridControl.TabIndex = 8;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvReportsPlanning,
            this.gridView1});
            // 
            // gvReportsPlanning
            // 
            this.gvReportsPlanning.GridControl = this.gridControl;
            this.gvReportsPlanning.Name = "gvReportsPlanning";
            this.gvReportsPlanning.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridView_MasterRowGetRelationCount);
            // 
            // layoutControlMain
            // 
            this.layoutControlMain.AllowCustomization = false;
            this.layoutControlMain.Controls.Add(this.DateEdit);
            this.layoutControlMain.Controls.Add(this.gridControl);
            this.layoutControlMain.Controls.Add(this.cmbWorkers);
            this.layoutControlMain.Controls.Add(this.cmbMachines);
            this.layoutControlMain.Controls.Add(this.cmbMachineCenters);
            this.layoutControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlMain.Location = new System.Drawing.Point(2, 2);
            this.layoutControlMain.Name = "layoutControlMain";
            this.layoutControlMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(2860, 297, 650, 400);
            this.layoutControlMain.Root = this.layoutControlGroup1;
            this.layoutControlMain.Size = new System.Drawing.Size(980, 541);
            this.layoutControlMain.TabIndex = 0;
            this.layoutControlMain.Text = "layoutControl1";
            // 
            // DateEdit
            // 
            this.DateEdit.EditValue = null;
            this.DateEdit.Location = new System.Drawing.Point(799, 12);
            this.DateEdit.MenuManager = this.RibbonControlDoc.Manager;
            this.DateEdit.Name = "DateEdit";
            this.DateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DateEdit.Size = new System.Drawing.Size(169, 20);
            this.DateEdit.StyleController = this.layoutControlMain;
            this.DateEdit.TabIndex = 9;
            // 
            // cmbWorkers
            // 
            this.cmbWorkers.Location = new System.Drawing.Point(79, 12);
            this.cmbWorkers.MenuManager = this.RibbonControlDoc.Manager;
            this.cmbWorkers.Name = "cmbWorkers";
            this.cmbWorkers.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbWorkers.Size = new System.Drawing.Size(169, 20);
            this.cmbWorkers.StyleController = this.layoutControlMain;
            this.cmbWorkers.TabIndex = 7;
            // 
            // cmbMachines
            // 
            this.cmbMachines.Location = new System.Drawing.Point(559, 12);
            this.cmbMachines.MenuManager = this.RibbonControlDoc.Manager;
            this.cmbMachines.Name = "cmbMachines";
            this.cmbMachines.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.cmbMachines.Size = new System.Drawing.Size(169, 20);
            this.cmbMachines.StyleController = this.layoutControlMain;
            this.cmbMachines.TabIndex = 6;
            this.cmbMachines.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cmbMachines_ButtonClick);
            // 
            // cmbMachineCenters
            // 
            this.cmbMachineCenters.Location = new System.Drawing.Point(319, 12);
            this.cmbMachineCenters.MenuManager = this.RibbonControlDoc.Manager;
            this.cmbMachineCenters.Name = "cmbMachineCenters";
            this.cmbMachineCenters.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.cmbMachineCenters.Size = new System.Drawing.Size(169, 20);
            this.cmbMachineCenters.StyleController = this.layoutControlMain;
            this.cmbMachineCenters.TabIndex = 5;
            this.cmbMachineCenters.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cmbMachineCenters_ButtonClick);
            this.cmbMachineCenters.EditValueChanged += new System.EventHandler(this.cmbMachineCenters_EditValueChanged);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.layoutControlItem1,
            this.layoutControlItem4,
            this.PlannedDateEdit});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(980, 541);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.cmbMachineCenters;
            this.layoutControlItem2.CustomizationFormText = "Gniazdo";
            this.layoutControlItem2.Location = new System.Drawing.Point(240, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(240, 24);
            this.layoutControlItem2.Text = "Gniazdo";
            this.layoutControlItem2.TextSize = new System.Drawing.Size(64, 13);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.cmbMachines;
            this.layoutControlItem3.CustomizationFormText = "Stanowisko";
            this.layoutControlItem3.Location = new System.Drawing.Point(480, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(240, 24);
            this.layoutControlItem3.Text = "Stanowisko";
            this.layoutControlItem3.TextSize = new System.Drawing.Size(64, 13);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.gridControl;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(960, 497);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.cmbWorkers;
            this.layoutControlItem4.CustomizationFormText = "Pracownik";
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(240, 24);
            this.layoutControlItem4.Text = "Pracownik";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(64, 13);
            // 
            // PlannedDateEdit
            // 
            this.PlannedDateEdit.Control = this.DateEdit;
            this.PlannedDateEdit.CustomizationFormText = "Planowana data operacji";
            this.PlannedDateEdit.Location = new System.Drawing.Point(720, 0);
            this.PlannedDateEdit.Name = "PlannedDateEdit";
            this.PlannedDateEdit.Size = new System.Drawing.Size(240, 24);
            this.PlannedDateEdit.Text = "Data operacji";
            this.PlannedDateEdit.TextSize = new System.Drawing.Size(64, 13);
            // 
            // frmReportsPlanning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(984, 545);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmReportsPlanning";
            this.Text = "Planowanie operacji";
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReportsPlanning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlMain)).EndInit();
            this.layoutControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWorkers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMachines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMachineCenters.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PlannedDateEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
