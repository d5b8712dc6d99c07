/*
 * Builds the operations grid on the production-order form. It clears and re-creates the
 * gvOperations columns for ProductionOrderOperation rows, and some columns appear only under the
 * schedule licence or certain system parameters. Lookup columns read their lists from the
 * Manufacture services once, at bind time, using the form's uow. When the window-controls licence
 * and the user's permission allow it, actions that external API attributes declare are turned into
 * context-menu items. The grid is bound to the current order's operations only after all of this
 * is done.
 */
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Enums;

namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    /// <summary>
    /// Zlecenie produkcyjne v2.0
    /// </summary>
    public partial class frmOrder : UITemplates.UIBaseDoc
    {
        public void BindOperations()
        {
            // The stopwatch is started here, but no elapsed time is read anywhere in this method.
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            CommonFunctions.ConfigureGrid(grdOperations, false, false, true, false, true);
            // Existing columns are removed first, so a repeated call rebuilds the layout rather
            // than adding a second set of columns.
            gvOperations.Columns.Clear();
            DevExpress.XtraGrid.Columns.GridColumn columnGridColumn;
            // Every time and quantity CalcEdit column below takes this precision, which matches
            // their "n5" display format.
            int tempFirstColPrecision = 5;
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "OperationSequence", "Indeks", UIColumnPresentationType.TextEdit, true, false, null, 80, false);
            columnGridColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
            // SortIndex 0 makes the operation sequence the first sort key, so rows appear in
            // routing order.
            columnGridColumn.SortIndex = 0;
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "Operation.OperationCode", "Kod", UIColumnPresentationType.GridLookUpEdit, true, false, null, 80, false);
            // The Status column exists only under the schedule licence. Its lookup dropdown is
            // then reduced to the Value column, so the user sees the text and not the enum key.
            if (Core.Services.Licence.IsScheduleRegistered)
            {
                columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "OperationStatus", "Status", UIColumnPresentationType.LookupListBoxEdit, false, false, null, 70, Core.Enums.EnumHelper.ToList(typeof(Core.Enums.OperationStatus)), "Key", "Value", false);
                ((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)columnGridColumn.ColumnEdit).Columns.Clear();
                ((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)columnGridColumn.ColumnEdit).Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = "Value", Caption = "", Width = 100 });
            }
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "Operation.OperationName", "Nazwa", UIColumnPresentationType.GridLookUpEdit, true, false, null, 150, false);
            // The lookup stores the MachineCenter object itself ("This") as the cell value and
            // shows its Name. The list is fetched once from uow, so centers added later do not
            // appear until the grid is bound again.
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "MachineCenter!", "Gniazdo", UIColumnPresentationType.LookupListBoxEdit, true, false, null, 100, Core.Services.Manufacture.GetMachineCenters(uow, null), "This", "Name", false);
            // Machines work the same way as machine centers: the whole object is the value, and
            // the name is what is displayed.
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "Machine!", "Stanowisko", UIColumnPresentationType.LookupListBoxEdit, true, false, null, 100, Core.Services.Manufacture.GetMachines(uow, null), "This", "Name", false);
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), nameof(Core.Business.ProductionOrderOperation.PlanedTime), "Czas plan", UIColumnPresentationType.CalcEdit, true, false, "n5", 80, false);
            ((DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit)columnGridColumn.ColumnEdit).Precision = tempFirstColPrecision;
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), nameof(Core.Business.ProductionOrderOperation.SetupTime), "Tpz", UIColumnPresentationType.CalcEdit, false, false, "n5", 80, false);
            ((DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit)columnGridColumn.ColumnEdit).Precision = tempFirstColPrecision;
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), nameof(Core.Business.ProductionOrderOperation.NominalTime), "Czas nomin.", UIColumnPresentationType.CalcEdit, true, false, "n5", 80, false);
            ((DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit)columnGridColumn.ColumnEdit).Precision = tempFirstColPrecision;
            // Actual time is never marked required, unlike planned and nominal time.
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), nameof(Core.Business.ProductionOrderOperation.RealTime), "Czas rzecz.", UIColumnPresentationType.CalcEdit, false, false, "n5", 80, false);
            ((DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit)columnGridColumn.ColumnEdit).Precision = tempFirstColPrecision;
            // When operations are filled from jobs, actual time comes from job data, so it is
            // locked in the grid. The produced and rejected quantity columns below follow the same
            // rule.
            if ((bool)UIGlobals.GetSystemParameters(PrilaDex.Manufacturing.Module.Defs.ParametersFillOperationsFromJobs))
                columnGridColumn.OptionsColumn.ReadOnly = true;
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), nameof(Core.Business.ProductionOrderOperation.QTYProduced), "Ilość wykonana", UIColumnPresentationType.CalcEdit, false, false, "n5", 80, false);
            ((DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit)columnGridColumn.ColumnEdit).Precision = tempFirstColPrecision;
            if ((bool)UIGlobals.GetSystemParameters(PrilaDex.Manufacturing.Module.Defs.ParametersFillOperationsFromJobs))
                columnGridColumn.OptionsColumn.ReadOnly = true;
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), nameof(Core.Business.ProductionOrderOperation.QTYRejected), "Ilość uszkodzona", UIColumnPresentationType.CalcEdit, false, false, "n5", 80, false);
            ((DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit)columnGridColumn.ColumnEdit).Precision = tempFirstColPrecision;
            if ((bool)UIGlobals.GetSystemParameters(PrilaDex.Manufacturing.Module.Defs.ParametersFillOperationsFromJobs))
                columnGridColumn.OptionsColumn.ReadOnly = true;
            // The Start and End columns are added only when the system parameter asks for dates on
            // routing lines. They use the long date format "D".
            if ((bool)UIGlobals.GetSystemParameters(PrilaDex.Manufacturing.Module.Defs.ParametersShowDatesOnOrderRoutingLine))
            {
                columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), nameof(Core.Business.ProductionOrderOperation.StartDatetime), "Start", UIColumnPresentationType.DateEdit, true, false, "D", 120, false);
                columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), nameof(Core.Business.ProductionOrderOperation.EndDatetime), "Koniec", UIColumnPresentationType.DateEdit, true, false, "D", 120, false);
            }
            // The unit lookup keys on the UoM code and shows its Description. Its list comes from
            // GetTimeUoMs, so only time units are offered.
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "UoM", "JM", UIColumnPresentationType.LookupListBoxEdit, true, false, null, 100, Core.Services.Manufacture.GetTimeUoMs(), "UoM", "Description", false);
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "LineComment", "Uwagi", UIColumnPresentationType.TextEditMultiline, false, false, null, 200, false);
            // Actual value is shown with 2 decimals, not the 5 used for times and quantities.
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "RealValue", "Wart. rzecz.", UIColumnPresentationType.CalcEdit, true, true, "n2", 80, false);
            ((DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit)columnGridColumn.ColumnEdit).Precision = 2;
            // The cooperant-state lookup is built the same way as Status, showing only the enum's
            // Value text.
            columnGridColumn = AddColumn(ref gvOperations, typeof(Core.Business.ProductionOrderOperation), "CooperantState", "Kooperant status", UIColumnPresentationType.LookupListBoxEdit, false, false, null, 80, Core.Enums.EnumHelper.ToList(typeof(Core.Enums.CooperantState)), "Key", "Value", false);
            ((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)columnGridColumn.ColumnEdit).Columns.Clear();
            ((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)columnGridColumn.ColumnEdit).Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = "Value", Caption = "", Width = 100 });
            // The column stays in the view's column collection but is hidden.
            columnGridColumn.Visible = false;
            // Any exception during API menu setup is swallowed. This keeps the grid usable and
            // ensures the data source is still assigned below.
            try
            {
                // API menus are set up only when the window-controls licence is registered and the
                // current user has the module's API_WindowControls permission.
                if (Core.Services.Licence.IsWindowControlsRegistered && Common.Services.Permissions.VeryfyPermissions.CheckPermissions(Modules.Forte.Manufacturing.Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    // api zewnetrzne
                    Api.ApiAttribute[] apis = Api.ApiCollection.GetApi(typeof(Core.Business.ProductionOrderOperation));
                    foreach (Api.ApiAttribute api in apis)
                        foreach (var item in api.GetActions())
                        {
                            // Actions marked disabled or hidden produce no menu item.
                            if (item.IsDisableOrHidden == true)
                                continue;
                            // Only actions whose Target flags include UIListView go into the row
                            // context menu.
                            if (item.Target.HasFlag(Api.ApiActionTarget.UIListView) == true)
                            {
                                // [menu kontekstowe]
                                gvOperations.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.GvOperations_PopupMenuShowing);
                                // The popup menu is created on BarManagerDoc, the same manager
                                // later given to the grid as its MenuManager.
                                gvOperationsPopupmenu = new DevExpress.XtraBars.PopupMenu(BarManagerDoc);
                                // The action is told which business type it acts on before its
                                // menu item is created.
                                item.LookUpType = typeof(Core.Business.ProductionOrderOperation);
                                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.ContextMenuItemCreate(gvOperationsPopupmenu, item.Name, PrilaDex.Manufacturing.Resources.ButtonID.APIList, true, false, false, null, false, item);
                            }
                        }
                }
            }
            catch
            { }
            // The grid's menus go through the document's bar manager.
            grdOperations.MenuManager = this.BarManagerDoc;
            // Binding comes last, so rows render with the finished column set. MainObject must be
            // a ProductionOrder, or this cast throws.
            grdOperations.DataSource = ((Core.Business.ProductionOrder)MainObject).ProductionOrderOperations;
        }
    }
}
