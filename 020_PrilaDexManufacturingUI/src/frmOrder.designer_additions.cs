/*
 * Builds and binds four grids on the production order form: jobs, started operations, operation
 * relations and machine allocations. Each Bind method sets up its view and clears its columns,
 * then adds columns through AddColumn, and sets the data source only at the end, taking the data
 * from the ProductionOrder held in MainObject. The jobs grid reads a system parameter to choose
 * between start/end times and a single operation date, and may add a context menu built from API
 * actions. The started-operations grid is filled by a SQL query run on the order's session, and
 * whether rows come back decides if its split panel stays visible.
 */
using System;
using System.Windows.Forms;

using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UI.Enums;

using DevExpress.XtraGantt;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;


namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmOrder : UIBaseDoc
    {
        #region Metody panelu Pracownicy
        /// <summary>
        /// Rebuilds the workers' jobs grid for ProductionOrderJob rows: single-row selection,
        /// lookup columns for worker, operation and machine, then quantities, a completion flag and
        /// comments, bound last to the order's ProductionOrderJobs.
        /// </summary>
        public void BindJobs()
        {
            PrilaDex.Manufacturing.UI.Application.CommonFunctions.ConfigureGrid(this.grdJobs);
            this.gvJobs.OptionsSelection.MultiSelect = false;
            this.gvJobs.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DevExpress.Utils.DefaultBoolean.False;
            this.gvJobs.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            this.gvJobs.OptionsCustomization.AllowQuickHideColumns = true;
            this.gvJobs.OptionsMenu.EnableColumnMenu = true;
            // Existing columns are removed first, so a repeated call rebuilds the view instead of
            // appending a second set of columns.
            this.gvJobs.Columns.Clear();
            //Worker
            GridColumn column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "Worker!Key", "Pracownik",
                                             PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Lookup, false, false, null, 80,
                                             PrilaDex.Manufacturing.Core.Services.Manufacture.GetWorkers(this.uow, null), "ID", "Name", true);
            // The column's editor is cast to a lookup editor before WorkerService styles the
            // worker list, so the lookup presentation type above must produce a
            // RepositoryItemLookUpEdit.
            WorkerService.DisplayStylesWorkerList(column.ColumnEdit as RepositoryItemLookUpEdit);
            // The operation lookup lists the order's own operations, storing ID and showing the
            // operation code. The dropdown's default columns are then replaced by sequence index,
            // code, name and description.
            column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "Operation!Key", "Operacja",
                                             PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Lookup, false, false, null, 160,
                                             ((ProductionOrder)this.MainObject).ProductionOrderOperations, "ID", "Operation.OperationCode", true);
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Clear();
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "OperationSequence", Caption = "Indeks", Width = 50 });
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "Operation.OperationCode", Caption = "Kod", Width = 100 });
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "Operation.OperationName", Caption = "Nazwa", Width = 200 });
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "Description", Caption = "Opis", Width = 200 });
            //dodatkowe informacje jeżeli mamy ustawiony szczegółowy wykaz czasu pracy
            if ((bool)UIGlobals.GetSystemParameters(Module.Defs.ParametersJobsUseDetailedWorkerTime))
            {
                // With detailed worker time switched on, a job carries a start and an end
                // date-time (120 wide). Otherwise it has only a short OperationDate column.
                column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "DateStart", "Start operacji",
                                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.DateTime, false, false, null, 120, true);
                column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "DateEnd", "Koniec operacji",
                                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.DateTime, false, false, null, 120, true);
            }
            else
            {
                //data operacji
                column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "OperationDate", "Data operacji",
                                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.ShortDate, false, false, null, 80, true);
            }
            //czasy
            //czas w roboczogodzinach
            column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "Workhours", "Czas[rbg]",
                                             PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Number, false, false, "n2", 80, true);
            //jeżeli mamy szczegółowy wykaz czasu pracy to nie możemy edytować
            if ((bool)UIGlobals.GetSystemParameters(Module.Defs.ParametersJobsUseDetailedWorkerTime))
            {
                // Here column still points to the Workhours column just added. The parameter is
                // read again, so this check matches the date-column branch above as long as the
                // setting does not change between the two reads.
                column.OptionsColumn.ReadOnly = true;
            }
            //Stanowisko
            column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "Machine!Key", "Stanowisko",
                                             PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Lookup, false, false, null, 100,
                                             PrilaDex.Manufacturing.Core.Services.Manufacture.GetMachines(this.uow, null), "ID", "Name", true);
            //Ilość dobra
            column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "QTYMaked", "Ilość dobra",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Number, false, false, "n2", 80, true);
            //Ilość zła
            column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "QTYRotten", "Ilość zła",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Number, false, false, "n2", 80, true);
            //czy zakończona
            column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "OperationCompleted", "Zakończona",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.CheckBox, false, false, null, 80, true);
            //Uwaga
            column = AddColumn(ref this.gvJobs, typeof(ProductionOrderJob), "Comments", "Uwaga",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Text, false, false, null, 300, true);

            //jeżeli mamy rejestracje na kontrolki ActiveX
            try
            {
                // Actions are added only when window controls are licensed and the session user
                // has the permission code formed from ModuleCode plus API_WindowControls. The
                // empty catch ends the whole block on any exception, so column setup and data
                // binding below still run, just without the menu.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    // Walks every API attribute registered for ProductionOrderJob and every action
                    // each attribute exposes.
                    foreach (PrilaDex.Manufacturing.Api.ApiAttribute atr in PrilaDex.Manufacturing.Api.ApiCollection.GetApi(typeof(ProductionOrderJob)))
                    {
                        //kolejne akcje
                        foreach (PrilaDex.Manufacturing.Api.Action item in atr.GetActions())
                        {
                            // Only enabled, visible actions whose Target flags include
                            // OptimisationFormBarButton reach the menu code. HasFlag lets an
                            // action carry several targets.
                            if (!item.IsDisableOrHidden)
                            {
                                //Przyciski na formularzu PŚ
                                if (item.Target.HasFlag(PrilaDex.Manufacturing.Api.ApiActionTarget.OptimisationFormBarButton))
                                {
                                    //ustawiamy menu podręczne
                                    this.gvJobs.PopupMenuShowing += GvJobs_PopupMenuShowing;
                                    // The popup menu is created on the document's bar manager, the
                                    // same manager assigned to grdJobs.MenuManager below.
                                    this.gvJobsPopupmenu = new PopupMenu(this.BarManagerDoc);
                                    // LookUpType is set on the action before it is handed over, so
                                    // the menu item carries the row type it acts on.
                                    item.LookUpType = typeof(ProductionOrderJob);
                                    // Adds a btn_Custom menu item captioned with the action name,
                                    // passing the action object itself as the last argument.
                                    PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.ContextMenuItemCreate(this.gvJobsPopupmenu, item.Name, ButtonID.btn_Custom, true, false, false, null, false, item);
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            //podpinamy do grida menadzera
            this.grdJobs.MenuManager = this.BarManagerDoc as DevExpress.Utils.Menu.IDXMenuManager;
            //przypiecie danych 
            this.grdJobs.DataSource = ((ProductionOrder)this.MainObject).ProductionOrderJobs;
        }
        #endregion

        #region rozpoczęte operacje

        /// <summary>
        /// Sets up a read-only, single-select grid of operations already started for this order.
        /// Columns are generated, data is loaded, widths are fitted to the loaded content, and
        /// finally the date column is formatted.
        /// </summary>
        public void BindStartedOperation()
        {

            PrilaDex.Manufacturing.UI.Application.CommonFunctions.ConfigureGrid(this.grdStartedOperation);
            this.gvStartedOperation.OptionsSelection.MultiSelect = false;
            this.gvStartedOperation.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DevExpress.Utils.DefaultBoolean.False;
            this.gvStartedOperation.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            this.gvStartedOperation.OptionsCustomization.AllowQuickHideColumns = true;
            this.gvStartedOperation.OptionsMenu.EnableColumnMenu = true;
            // Editing is turned off for the whole view, since the rows come from a query result
            // and not from the order's objects.
            this.gvStartedOperation.OptionsBehavior.Editable = false;


            this.gvStartedOperation.Columns.Clear();
            // Columns are generated by the grid itself instead of through AddColumn, so their
            // names and order follow the data view built in LoadStartedOperationDatasource.
            this.gvStartedOperation.PopulateColumns();
            this.grdStartedOperation.MenuManager = this.BarManagerDoc as DevExpress.Utils.Menu.IDXMenuManager;
            this.LoadStartedOperationDatasource();
            // Best fit runs after loading so that widths are measured against the actual rows.
            this.gvStartedOperation.BestFitColumns();

            // Index 1 is DataRozpoczęcia because it is the second property added to the data view.
            // Reordering those properties would put this format on a different column. The hh and
            // tt give a 12-hour clock, so 14:05 shows as 02:05 with the culture's PM designator.
            var column = (grdStartedOperation.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView).Columns[1]; //data
            column.DisplayFormat.FormatString = "yyyy-MM-dd hh:mm tt";
        }

        /// <summary>
        /// Runs a joined query from started jobs through planned jobs and order operations to
        /// operations, keeping rows with OperationStatus 20 for this order. It loads them into an
        /// XPDataView and binds that view. Being public and not touching columns, it can also be
        /// called alone to refresh the data.
        /// </summary>
        public void LoadStartedOperationDatasource()
        {
            //pobieramy zadania
            string query = "SELECT pj.WorkerName as Pracownik,pj.DateStart as DataRozpoczęcia,pj.MachineName as Stanowisko,o.OperationCode as Operacja FROM [MF].[ProductionOrderStartedJob] sj  left join mf.ProductionOrderPlannedJob pj on pj.ID = sj.PlannedJobID  left join mf.ProductionOrderOperation oo on oo.ID = pj.OperationID   left join mf.ProductionOperation o on o.ID = oo.OperationID  where pj.OperationStatus = 20 and";
            // The base query ends in "and", so this filter must always be appended. @p0 is filled
            // from the first parameter in the collection, the order's ID.
            string filter = " oo.OrderID=@p0";
            // The query runs on the order's own XPO session and returns raw selected data, not
            // persistent objects.
            DevExpress.Xpo.DB.SelectedData seldata = ((ProductionOrder)this.MainObject).Session.ExecuteQuery(query + filter,
                new DevExpress.Xpo.DB.QueryParameterCollection(new DevExpress.Data.Filtering.OperandValue(((ProductionOrder)this.MainObject).ID)));
            
            // The properties are declared in the same order as the SELECT list (worker, start
            // date, machine, operation code), which LoadData fills row by row. The start date is
            // nullable because the left joins can return no planned job.
            DevExpress.Xpo.XPDataView viewData = new DevExpress.Xpo.XPDataView();
            viewData.AddProperty("Pracownik", typeof(string));
            viewData.AddProperty("DataRozpoczęcia", typeof(DateTime?));
            viewData.AddProperty("Stanowisko", typeof(string));
            viewData.AddProperty("Operacja", typeof(string));

            viewData.LoadData(seldata);
            this.grdStartedOperation.DataSource = viewData;

            //chowamy panel jeżeli nie mamy danych
            if (viewData.Count == 0)
            {
                // With no started operations, only Panel1 of the split container stays visible.
                // With at least one row, both panels are shown again, so repeated loads can hide
                // or restore the panel.
                this.splitContainerControl3.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
            }
            else
            {
                this.splitContainerControl3.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
            }
        }



        #endregion

        #region Metody panelu relacji
        /// <summary>
        /// Builds the relations grid: predecessor operation, relation type and delay in minutes. It
        /// is bound to the relations collection reached through the order's operations.
        /// </summary>
        public void BindRelations()
        {
            //obsługa relacji
            PrilaDex.Manufacturing.UI.Application.CommonFunctions.ConfigureGrid(this.grdRelations, false, false);
            this.gvRelations.Columns.Clear();
            //Kolumny

            //Poprzednik
            GridColumn column = AddColumn(ref this.gvRelations, typeof(ProductionOrderRelations), "Predecesor!Key", "Poprzednik",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Lookup, true, false, null, 160,
                                 ((ProductionOrder)this.MainObject).ProductionOrderOperations, "ID", "Operation.OperationCode", false);
            // Sorting uses the shown operation code instead of the stored ID, and this column is
            // the first sort key.
            column.SortMode = ColumnSortMode.DisplayText;  
            column.SortIndex = 0;
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Clear();
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "OperationSequence", Caption = "Indeks", Width = 50 });
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "Operation.OperationCode", Caption = "Kod", Width = 100 });
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "Operation.OperationName", Caption = "Nazwa", Width = 200 });
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "Description", Caption = "Opis", Width = 200 });
            (column.ColumnEdit as RepositoryItemLookUpEdit).CustomDisplayText += OperationRelationCustomsColumnDisplayText;
            //Typ
            column = AddColumn(ref this.gvRelations, typeof(ProductionOrderRelations), "Direction", "Typ",
                                PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Lookup, true, false, null, 50,
                                PrilaDex.Manufacturing.Core.Enums.EnumHelper.ToList(typeof(OperationRelationType)), "Key", "Value", false);
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Clear();
            (column.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo { FieldName = "Value", Caption = "", Width = 50 });
            //Przesunięcie
            column = AddColumn(ref this.gvRelations, typeof(ProductionOrderRelations), "Delay", "Przesunięcie [min]",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Integer, true, false, "n0", 120);
            // The data source is the operations list, and DataMember names the child collection
            // that supplies the relation rows.
            this.grdRelations.DataSource = ((ProductionOrder)this.MainObject).ProductionOrderOperations;
            this.grdRelations.DataMember = "ProductionOrderRelationsOperationsCollection";
        }

        #endregion
        #region Metody panelu przypisań do maszyn
        /// <summary>
        /// Builds the machine allocations grid, bound to the ProductionMachineAllocations child
        /// collection of the order's operations. Rows are sorted by machine name.
        /// </summary>
        public void BindMachineAllocations()
        {
            PrilaDex.Manufacturing.UI.Application.CommonFunctions.ConfigureGrid(this.grdMachines, false, false);
            this.gvMachines.Columns.Clear();

            //Stanowisko
            GridColumn column = AddColumn(ref this.gvMachines, typeof(ProductionMachineAllocation), "Machine!Key", "Stanowisko",
                                             PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Lookup, true, false, null, 100,
                                             PrilaDex.Manufacturing.Core.Services.Manufacture.GetMachines(this.uow, null), "ID", "Name", false);
            // As in the relations grid, rows sort by the machine's displayed name, not its ID.
            column.SortMode = ColumnSortMode.DisplayText;  
            column.SortIndex = 0;
            column = AddColumn(ref this.gvMachines, typeof(ProductionMachineAllocation), "StartDate", "Rozpoczęcie",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.ShortDate, true, false, null, 90);

            // StartDate is added a second time, now as a short time, so one date-time value is
            // edited in two cells. The date column and the hour column both write to the same
            // property.
            column = AddColumn(ref this.gvMachines, typeof(ProductionMachineAllocation), "StartDate", "Godz. rozp.",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.ShortTime, true, false, null, 70);

            column = AddColumn(ref this.gvMachines, typeof(ProductionMachineAllocation), "EndDate", "Zakończenie",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.ShortDate, true, false, null, 90);
            // EndDate is also split into a date column and a time column over the same property.
            column = AddColumn(ref this.gvMachines, typeof(ProductionMachineAllocation), "EndDate", "Godz. zak.",
                                 PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.ShortTime, true, false, null, 70);
            //dodajemy źródło danych
            this.grdMachines.DataSource = ((ProductionOrder)this.MainObject).ProductionOrderOperations;            
            // DataMember selects the allocations collection, so the grid rows are
            // ProductionMachineAllocation objects and not operations.
            this.grdMachines.DataMember = "ProductionMachineAllocations";
        }

        #endregion



    }
}
