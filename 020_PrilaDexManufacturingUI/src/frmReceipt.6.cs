/*
 * Sets up the cost, waste and relation grids and the summary charts of the technological recipe
 * form, and handles the toolbar clicks that add or remove operations, materials, costs, waste
 * items and relations. Every grid and chart reads from MainObject's child collections. Every
 * delete and every new row goes through the shared unit of work uow. After adding operations or
 * costs, or removing operations, materials, costs or waste items, the handler renumbers the
 * affected list so the sequence or LP column the grids sort on has no gaps. The grid Bind methods
 * clear their columns first, so each call rebuilds the layout from scratch. Adding or deleting an
 * operation is also reported to the optional Script object.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Modules.Forte.Manufacturing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    ///     Formularz receptury technologicznej
    /// </summary>
    public partial class frmReceipt : UIBaseDoc
    {
        #region Public methods
        /// <summary>
        ///     Konfigruacja kosztów
        /// </summary>
        public void BindCosts()
        {
            // Applies the shared grid settings before any column is added; the columns are then
            // cleared so repeated calls do not duplicate them.
            CommonFunctions.ConfigureGrid(grdCosts, false, false, true, false, true);
            gvCosts.Columns.Clear();

            GridColumn column;
            // The LP column is the default sort (SortIndex 0), so rows appear in the 1..n order
            // that RebuildIndexCost maintains.
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "LP", "LP", UIColumnPresentationType.Numeric, false, false, null, 50, false);
            column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
            column.SortIndex = 0;
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "Cost.Code", "Kod", UIColumnPresentationType.String, true, false, null, 80, false);
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "Cost.Name", "Nazwa", UIColumnPresentationType.String, true, false, null, 150, false);
            // The calc editor precision is set to 5 to match the "n5" display format, so editing
            // does not round the price to fewer decimals than are shown.
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "Price", "Cena", UIColumnPresentationType.Float, false, false, "n5", 90, false);
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit).Precision = 5;

            // Quantity uses the same five-decimal format and editor precision as the price.
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "QTY", "Ilość", UIColumnPresentationType.Float, false, false, "n5", 90, false);
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit).Precision = 5;

            // Unit of measure is a lookup over all UoMs; the stored value is UoMCode and the
            // dropdown shows Name.
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "UoM", "JM", UIColumnPresentationType.Lookup, false, false, null, 60, Core.Services.Inventory.GetUoMs(null), "UoMCode", "Name");
            // Item value shows two decimals, and its editor precision is set to 2 to match.
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "ItemValue", "Wartość", UIColumnPresentationType.Float, true, true, "n2", 120, false);
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit).Precision = 2;
           
            // FixedPrice appears as a check box; it is copied from the cost dictionary entry when
            // a cost is added in BtnAddCost_ItemClick.
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "FixedPrice", "Stała", UIColumnPresentationType.Boolean, false, false, null, 40, false);
            column = AddColumn(ref gvCosts, typeof(ProductionReceiptCost), "Comments", "Uwagi", UIColumnPresentationType.Multiline, false, false, null, 200, false);

            // Any exception raised while reading API actions is caught and ignored, so the grid
            // still gets its menu manager and data source below.
            try
            {
                // API context-menu items are added only when window controls are licensed and the
                // current user holds the module's API_WindowControls permission.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, PrilaDex.Manufacturing.Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    // Each API class registered for ProductionReceiptCost is asked for its
                    // actions; disabled or hidden ones are skipped.
                    foreach (var apiClass in ApiCollection.GetApi(typeof(ProductionReceiptCost)))
                    {
                        foreach (var action in apiClass.GetActions())
                        {
                            if (action.IsDisableOrHidden) continue;
                            if (action.Target.HasFlag(ApiActionTarget.ContextMenuItem))
                            {
                                // The popup handler is subscribed and the popup menu field is
                                // assigned inside the loop, once for each action that targets the
                                // context menu.
                                gvCosts.PopupMenuShowing += GvCosts_PopupMenuShowing;
                                gvCostsPopupmenu = new DevExpress.XtraBars.PopupMenu(BarManagerDoc);
                                action.LookUpType = typeof(ProductionReceiptBOM);
                                // Creates the context-menu entry for the action, using the
                                // Calculate button image, in the menu just assigned.
                                Navigation.BarMenuManager.ContextMenuItemCreate(gvCostsPopupmenu, action.Name, Resources.ButtonID.Calculate, true, false, false, null, false, action);

                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // The grid uses the form's bar manager for its menus, and the data source is set last,
            // after all columns exist.
            grdCosts.MenuManager = BarManagerDoc;
            grdCosts.DataSource = MainObject.ProductionReceiptCosts;
        }

        /// <summary>
        ///     Konfigruacja Ubytków
        /// </summary>
        public void BindTrash()
        {
            // Same setup order as BindCosts: shared grid settings, clear columns, add columns,
            // then optional API menu, then data source.
            CommonFunctions.ConfigureGrid(grdTrash, false, false, true, false, true);
            gvTrash.Columns.Clear();

            GridColumn column;
            // LP is the default sort column, kept in 1..n order by RebuildIndexTrash.
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptTrash), "LP", "LP", UIColumnPresentationType.Numeric, false, false, null, 50, false);
            column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
            column.SortIndex = 0;
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptTrash), "Item.ItemCode", "Kod", UIColumnPresentationType.String, true, false, null, 100, false);
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptTrash), "Item.ItemName", "Nazwa", UIColumnPresentationType.String, true, false, null, 200, false);
            // Item quantity, price and value use five, five and two decimals.
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptTrash), "ItemQTY", "Ilość", UIColumnPresentationType.Float, false, true, "n5", 80, false);
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptTrash), "ItemPrice", "Cena", UIColumnPresentationType.Float, false, false, "n5", 80, false);
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptTrash), "ItemValue", "Wartość", UIColumnPresentationType.Float, true, true, "n2", 80, false);
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptTrash), "ItemUoM", "JM", UIColumnPresentationType.Lookup, true, false, null, 60, Core.Services.Inventory.GetUoMs(null), "UoMCode", "Name");

            // The site list is read once and shared by both site lookup columns below.
            var umSite = Core.Services.Inventory.GetInventorySites(null);
            // The first of two columns bound to the same "DestSite!Key" field: the stored value is
            // the site ID and the cell shows SiteCode.
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptBOM), "DestSite!Key", "Kod Magazynu", UIColumnPresentationType.Lookup, false, false, null, 120, umSite, "ID", "SiteCode");
            // A distinct Name lets the two columns bound to the same field be told apart.
            column.Name = "SourceSite.Code";

            RepositoryItemLookUpEdit edit = column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit;
            if (edit != null)
            {
                // The dropdown columns are generated from the site data and the ID column is then
                // hidden, so users pick by the visible fields.
                edit.PopulateColumns();
                edit.Columns["ID"].Visible = false;
            }
            // The second column on the same field shows Description instead of SiteCode.
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptBOM), "DestSite!Key", "Opis Magazynu", UIColumnPresentationType.Lookup, false, false, null, 120, umSite, "ID", "Description");
            column.Name = "SourceSite.Description";
            // VisibleIndex -1 keeps this column in the view but hidden until the user shows it.
            column.VisibleIndex = -1;
            edit = column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit;
            if (edit != null)
            {
                edit.PopulateColumns();
                edit.Columns["ID"].Visible = false;
            }

            // Free-text comments use a multiline editor.
            column = AddColumn(ref gvTrash, typeof(ProductionReceiptTrash), "Comments", "Uwagi", UIColumnPresentationType.Multiline, false, false, null, 200, false);

            // Same API context-menu setup as for costs, here for actions registered on
            // ProductionReceiptTrash; exceptions are caught and ignored.
            try
            {
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, PrilaDex.Manufacturing.Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (var apiClass in ApiCollection.GetApi(typeof(ProductionReceiptTrash)))
                    {
                        foreach (var action in apiClass.GetActions())
                        {
                            if (action.IsDisableOrHidden) continue;
                            if (action.Target.HasFlag(ApiActionTarget.ContextMenuItem))
                            {
                                gvTrash.PopupMenuShowing += GvTrash_PopupMenuShowing;
                                gvTrashPopupmenu = new DevExpress.XtraBars.PopupMenu(BarManagerDoc);
                                action.LookUpType = typeof(ProductionReceiptTrash);
                                Navigation.BarMenuManager.ContextMenuItemCreate(gvTrashPopupmenu, action.Name, Resources.ButtonID.Calculate, true, false, false, null, false, action);

                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // The waste grid is bound to the recipe's trash collection after its columns and menu
            // are ready.
            grdTrash.MenuManager = BarManagerDoc;
            grdTrash.DataSource = MainObject.ProductionReceiptTrashes;
        }

        /// <summary>
        ///     Konfigruacja relacji
        /// </summary>
        public void BindRelations()
        {
            // The relation grid uses the same shared configuration, and its columns are cleared
            // before being rebuilt.
            CommonFunctions.ConfigureGrid(grdRelations, false, false, true, false, true);
            gvRelations.Columns.Clear();

            GridColumn column;
            // The predecessor lookup lists the recipe's own operations; value member "This" stores
            // the operation object itself, and the cell shows its operation code.
            column = AddColumn(ref gvRelations, typeof(ProductionReceiptRelation), "Predecesor!", "Poprzednik", UIColumnPresentationType.Lookup, false, false, null, 160, MainObject.ProductionReceiptOperations, "This", "Operation.OperationCode");
            column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
            // The generated dropdown columns are replaced by sequence index, code, name and
            // description, so operations with similar codes can be told apart.
            column.SortIndex = 0;
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).Columns.Clear();
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo("OperationSequence", 50, "Indeks"));
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo("Operation.OperationCode", 100, "Kod"));
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo("Operation.OperationName", 200, "Nazwa"));
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo("Description", 200, "Opis"));

            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).CustomDisplayText += OperationCustomsColumnDisplayText;

            // Relation type is a lookup over the OperationRelationType enum as Key/Value pairs;
            // the dropdown shows only the Value text, with an empty caption.
            column = AddColumn(ref gvRelations, typeof(ProductionReceiptRelation), "RelationType", "Typ", UIColumnPresentationType.Lookup, false, false, null, 50, EnumHelper.ToList(typeof(PrilaDex.Manufacturing.Core.Enums.OperationRelationType)), "Key", "Value");
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).Columns.Clear();
            (column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo("Value", 50, ""));

            // The delay in minutes is edited as a decimal with two places.
            column = AddColumn(ref gvRelations, typeof(ProductionReceiptRelation), "Delay", "Przesunięcie [min]", UIColumnPresentationType.Decimal, false, false, "n2", 60, false);



            // The grid is bound to the operations collection with DataMember set to its relation
            // list, so its rows are ProductionReceiptRelation objects; BtnRemoveRelation_ItemClick
            // relies on this when it casts the view's DataSource.
            grdRelations.DataSource = MainObject.ProductionReceiptOperations;
            grdRelations.DataMember = "ProductionReceiptRelationsOperations";
        }

        /// <summary>
        ///     Dołączanie wykresów
        /// </summary>
        public void BindCharts()
        {
            //grafika
            DevExpress.XtraCharts.Series seriesMaterial = new DevExpress.XtraCharts.Series("M-Materiały", DevExpress.XtraCharts.ViewType.Bar);
            // Each of the four cost series holds one bar, built from one recipe summary total:
            // materials, operations, variable costs and fixed costs.
            seriesMaterial.Points.Add(new DevExpress.XtraCharts.SeriesPoint("M", MainObject.SummaryStock));

            DevExpress.XtraCharts.Series seriesOperation = new DevExpress.XtraCharts.Series("O-Operacje", DevExpress.XtraCharts.ViewType.Bar);
            seriesOperation.Points.Add(new DevExpress.XtraCharts.SeriesPoint("O", MainObject.SummaryOperation));

            DevExpress.XtraCharts.Series seriesCostFlex = new DevExpress.XtraCharts.Series("KZ-Koszty zmienne", DevExpress.XtraCharts.ViewType.Bar);
            seriesCostFlex.Points.Add(new DevExpress.XtraCharts.SeriesPoint("KZ", MainObject.SummaryCostsFlex));

            DevExpress.XtraCharts.Series seriesCostConst = new DevExpress.XtraCharts.Series("KS-Koszty stałe", DevExpress.XtraCharts.ViewType.Bar);
            seriesCostConst.Points.Add(new DevExpress.XtraCharts.SeriesPoint("KS", MainObject.SummaryCostsConst));

            // The four single-point series are added to the cost chart, so it shows one bar for
            // each cost category.
            ChartCosts.Series.Add(seriesMaterial);
            ChartCosts.Series.Add(seriesOperation);
            ChartCosts.Series.Add(seriesCostFlex);
            ChartCosts.Series.Add(seriesCostConst);

            // The materials chart makes one series for each BOM item code (SeriesDataMember), each
            // plotting that line's CalculationValue.
            ChartMaterials.DataSource = MainObject.ProductionReceiptBOMs;
            ChartMaterials.SeriesDataMember = "Item.ItemCode";
            ChartMaterials.SeriesTemplate.ValueDataMembersSerializable = "CalculationValue";
            ChartMaterials.SeriesTemplate.ArgumentDataMember = "Item.ItemCode";
            // RefreshData is called after the data members are set, so the chart is built from the
            // configured bindings.
            ChartMaterials.RefreshData();

            // The operations chart makes one series for each operation code, plotting
            // CalculationValue.
            ChartOperations.DataSource = MainObject.ProductionReceiptOperations;
            ChartOperations.SeriesDataMember = "Operation.OperationCode";
            ChartOperations.SeriesTemplate.ValueDataMembersSerializable = "CalculationValue";
            ChartOperations.SeriesTemplate.ArgumentDataMember = "Operation.OperationCode";
            ChartOperations.RefreshData();

            // The times chart uses the same operations data but plots CalculationTime instead of
            // value.
            ChartTimes.DataSource = MainObject.ProductionReceiptOperations;
            ChartTimes.SeriesDataMember = "Operation.OperationCode";
            ChartTimes.SeriesTemplate.ValueDataMembersSerializable = "CalculationTime";
            ChartTimes.SeriesTemplate.ArgumentDataMember = "Operation.OperationCode";
            ChartTimes.RefreshData();
        }

        /// <summary>
        ///     Konfigruacja menu
        /// </summary>
        public override void ConfigureMenu()
        {
            // The standard recipe menu is set up on the document's bar manager for this form's
            // Name first, and the API menu entries are added after it.
            Navigation.Receipt.ReceiptMenu.MenuReceiptInitialize(BarManagerDoc, Name);
            Navigation.Receipt.ReceiptMenu.MenuReceiptApiInitialize(BarManagerDoc);
        }

        /// <summary>
        ///     Przeliczenie wartości kosztu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnSetCost_Click(object sender, EventArgs e)
        {
            // Copies the simulated unit cost and simulated unit time in hours into the recipe's
            // price and work-hours fields.
            MainObject.UnitPrice = MainObject.SimulatedUnitCost;
            MainObject.Workhours = MainObject.SimulatedUnitTimeHRS;
            // WorkUnit is set to match the hours value copied from SimulatedUnitTimeHRS.
            MainObject.WorkUnit = "rbg"; //godziny
        }
        /// <summary>
        ///     Dodawanie operacji
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnAddOperation_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any failure while choosing or adding operations is shown in an error window with the
            // message and stack trace, instead of propagating.
            try
            {
                // The operations dictionary opens in selection mode; the user's choices are in
                // SelectedElements when the dialog returns OK.
                var frm = new UIOperations
                {
                    DictionaryMode = true,
                    Text = "Operacje"
                };

                var result = frm.ShowDialog();

                if (result == DialogResult.OK)
                {
                    foreach (var element in frm.SelectedElements)
                    {
                        // Each chosen dictionary operation is looked up again by ID through uow,
                        // so the new recipe row refers to an object in this form's unit of work.
                        var operation = element as ProductionOperation;
                        // The starting sequence comes from the count before insertion; for
                        // example, with 3 operations present it is (3+1)*10 = 40.
                        var newProduction = new ProductionReceiptOperation((uow))
                        {
                            Operation = (ProductionOperation)uow.GetObjectByKey(typeof(ProductionOperation), operation.ID),
                            UnitPrice = operation.UnitPrice,                            
                            UnitTime = operation.QTY,
                            UnitTimeUoM = operation.UoM,
                            FixedTime = operation.FixedTime,
                            OperationSequence = (MainObject.ProductionReceiptOperations.Count + 1) * 10
                        };

                        // The initializer's UnitTime is replaced here: fixed-time operations get
                        // 1, and all others keep the operation's QTY.
                        if (operation.FixedTime)
                        {
                            newProduction.UnitTime = 1;
                        }
                        else
                        {
                            newProduction.UnitTime = operation.QTY;
                        }

                        MainObject.ProductionReceiptOperations.Add(newProduction);

                        // Renumbering runs after each insert, so the new row's place among the
                        // existing sequences is normalised straight away.
                        RebuildIndexOperation();

                        // The recipe script, if one is attached, is notified of each added
                        // operation.
                        Script?.OperationAdded(newProduction);
                    }
                }

            }
            catch (Exception err)
            {
                var msg = new UIErrorMessage("Błąd podczas obsługi zdarzenia dodawania operacji.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }

            // Focus moves to the operations grid's Description column whether the dialog
            // succeeded, was cancelled or failed.
            gvOperations.Focus();
            gvOperations.FocusedColumn = gvOperations.Columns["Description"];
        }

        /// <summary>
        /// Renumbers operations in their current sequence order as 10, 20, 30 and so on; for
        /// example, 10, 25, 40 becomes 10, 20, 30, which leaves gaps of 10 between rows. An empty
        /// or null collection is left as it is.
        /// </summary>
        public void RebuildIndexOperation()
        {
            if (MainObject.ProductionReceiptOperations != null && MainObject.ProductionReceiptOperations.Count > 0)
            {
                int index = 10;
                // OrderBy is stable, so operations with equal sequence numbers keep their
                // collection order when renumbered.
                foreach (var item in MainObject.ProductionReceiptOperations.OrderBy(c => c.OperationSequence))
                {
                    item.OperationSequence = index;
                    index += 10;
                }
            }
        }

        /// <summary>
        /// Renumbers BOM lines in LP order as 1..n; for example, LP values 1, 3, 7 become 1, 2, 3.
        /// Equal LP values keep collection order. An empty or null list is left as it is.
        /// </summary>
        public void RebuildIndexMaterial()
        {
            if ((MainObject.ProductionReceiptBOMs != null) && (MainObject.ProductionReceiptBOMs.Count > 0))
            {
                int i = 1;
                foreach (var item in MainObject.ProductionReceiptBOMs.OrderBy(c => c.LP))
                {
                    item.LP = i;
                    i += 1;                    
                }
            }
        }

        /// <summary>
        /// Renumbers cost lines in LP order as 1..n, in the same way as the materials method.
        /// </summary>
        public void RebuildIndexCost()
        {
            if ((MainObject.ProductionReceiptCosts != null) && (MainObject.ProductionReceiptCosts.Count > 0))
            {
                int i = 1;
                foreach (var item in MainObject.ProductionReceiptCosts.OrderBy(c => c.LP))
                {
                    item.LP = i;
                    i += 1;
                }
            }
        }

        /// <summary>
        /// Renumbers waste lines in LP order as 1..n, in the same way as the materials method.
        /// </summary>
        public void RebuildIndexTrash()
        {
            if ((MainObject.ProductionReceiptTrashes != null) && (MainObject.ProductionReceiptTrashes.Count > 0))
            {
                int i = 1;
                foreach (var item in MainObject.ProductionReceiptTrashes.OrderBy(c => c.LP))
                {
                    item.LP = i;
                    i += 1;
                }
            }
        }

        /// <summary>
        ///     Kasowanie operacji
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnRemoveOperation_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Selected row handles are turned into data source indexes to locate each operation in
            // the recipe collection.
            var rows = gvOperations.GetSelectedRows();

            foreach (var row in rows)
            {
                var element = MainObject.ProductionReceiptOperations[gvOperations.GetDataSourceRowIndex(row)];
                // Each operation is deleted through the unit of work, then the sequences are
                // renumbered and the script is notified of the deletion.
                uow.Delete(element);
                RebuildIndexOperation();
                
                Script?.OperationDeleted(element);
            }

            // The materials grid is refreshed after the operation deletions.
            gvMaterials.RefreshData();
        }

        /// <summary>
        ///     Dodawanie materiału
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnAddMaterial_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Item selection and insertion are done by ChoiceItem for the Material position type;
            // the grid is then focused for editing.
            ChoiceItem(InventoryPositionType.Material);
            gvMaterials.Focus();
            gvMaterials.FocusedColumn = gvMaterials.Columns["Description"];
        }

        /// <summary>
        ///     Kasowanie materiału
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnRemoveMaterial_ItemClick(object sender, ItemClickEventArgs e)
        {

            // Each selected BOM line is found by its data source index, removed from the recipe
            // collection, deleted through uow and then renumbered.
            var rows = gvMaterials.GetSelectedRows();

            foreach (var row in rows)
            {
                var element = MainObject.ProductionReceiptBOMs[gvMaterials.GetDataSourceRowIndex(row)];
                if (element != null)
                {
                    MainObject.ProductionReceiptBOMs.Remove(element);                                                          
                    uow.Delete(element);
                    RebuildIndexMaterial();
                }
            }
        }

        /// <summary>
        ///     Kasowanie kosztu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnRemoveCost_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Each selected cost is deleted through uow, and the LP values are renumbered after
            // each deletion.
            var rows = gvCosts.GetSelectedRows();
            foreach (var row in rows)
            {
                var element = MainObject.ProductionReceiptCosts[gvCosts.GetDataSourceRowIndex(row)];

                uow.Delete(element);
                RebuildIndexCost();
            }
        }

        /// <summary>
        ///     Dodawanie kosztu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnAddCost_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The costs dictionary opens in selection mode with editing allowed.
                var frm = new UICosts
                {
                    DictionaryMode = true,
                    DictionaryWihtEditMode = true,
                    Text = "Koszty"
                };

                var result = frm.ShowDialog();

                if (result == DialogResult.OK)
                {
                    //dodajemy co zaznaczono
                    foreach (var element in frm.SelectedElements)
                    {
                        // Each chosen cost is looked up again by ID through uow, and its unit
                        // price, UoM, fixed-price flag and quantity are copied into the new recipe
                        // cost.
                        var production = element as ProductionCosts;
                        var newProduction = new ProductionReceiptCost((uow))
                        {
                            Cost = (ProductionCosts)uow.GetObjectByKey(typeof(ProductionCosts), production.ID),
                            Price = production.UnitPrice,
                            UoM = production.UoM,
                            FixedPrice = production.FixedPrice,
                            QTY = production.QTY
                        };

                        MainObject.ProductionReceiptCosts.Add(newProduction);
                        // The new line is given the count after insertion as its LP; for example,
                        // with 2 costs present it becomes 3, which places it last before
                        // renumbering.
                        newProduction.LP = MainObject.ProductionReceiptCosts.Count;
                        RebuildIndexCost();
                    }
                }

            }
            catch (Exception err)
            {
                // Failures are shown in an error window with the message and stack trace, and
                // focus still moves to the costs grid afterwards.
                var msg = new UIErrorMessage("Błąd podczas obsługi zdarzenia przeliczenia kosztu.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }

            gvCosts.Focus();
            gvCosts.FocusedColumn = gvCosts.Columns["Description"];
        }

        /// <summary>
        ///     Dodawanie ubytku
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnAddTrash_ItemClick(object sender, ItemClickEventArgs e)
        {
            // ChoiceItem adds the waste item for the Trash position type; focus then goes to
            // ItemQTY so the quantity can be entered next.
            ChoiceItem(InventoryPositionType.Trash);
            gvTrash.Focus();
            gvTrash.FocusedColumn = gvTrash.Columns["ItemQTY"];
        }

        /// <summary>
        ///     Kasowanie ubytku
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnRemoveTrash_ItemClick(object sender, ItemClickEventArgs e)
        {

            // Each selected waste line is deleted through uow, and the LP values are renumbered
            // after each deletion.
            var rows = gvTrash.GetSelectedRows();
            foreach (var row in rows)
            {
                var element = MainObject.ProductionReceiptTrashes[gvTrash.GetDataSourceRowIndex(row)];

                uow.Delete(element);
                RebuildIndexTrash();
            }
        }

        /// <summary>
        ///     Kasowanie relacji
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnRemoveRelation_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The view's DataSource is the relation collection reached through the operations
            // binding, so data source indexes point into it directly.
            var rows = gvRelations.GetSelectedRows();

            foreach (var row in rows)
            {
                // Each selected relation is deleted through uow and the view is refreshed;
                // relations have no index column, so nothing is renumbered.
                var element = (gvRelations.DataSource as DevExpress.Xpo.XPCollection<ProductionReceiptRelation>)[gvRelations.GetDataSourceRowIndex(row)];

                uow.Delete(element);                                
                gvRelations.RefreshData();
            }
        }
        #endregion Public methods
    }
}
