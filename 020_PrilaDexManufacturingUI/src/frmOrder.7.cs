/*
 * Configures three detail grids of the production order form (costs, trash and lot/delivery
 * reservations) and two handlers on the materials grid. Each Bind method follows the same steps:
 * clear the view's columns, add columns through AddColumn, optionally add API action items to a
 * context menu, then attach the bar manager and bind a collection of the ProductionOrder held in
 * MainObject. The bind methods cast MainObject to ProductionOrder, so they must run only after
 * that object is loaded. The materials handlers share one piece of state, a BOM row's
 * ProductionInventoryDeliveries: the style handler paints it, and the leave handler clears it when
 * it stops matching the entered quantity.
 */
using System;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Modules.Forte.Manufacturing;
using Action = PrilaDex.Manufacturing.Api.Action;

namespace PrilaDex.Manufacturing.UI
{
    #region Production Order

    public partial class frmOrder : UIBaseDoc
    {
        #region Methods

        /// <summary>
        /// Paints only the QTYRequiredToGet cell: light green when the BOM row has deliveries
        /// attached, transparent when it has none. Other columns keep their default look. Any
        /// exception is swallowed so that painting of the grid continues.
        /// </summary>
        public void GvMaterials_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            try
            {
                object row = gvMaterials.GetRow(e.RowHandle);
                // Rows that are not ProductionOrderBOM objects, including a null result from
                // GetRow, are skipped and keep their default appearance.
                if (row is ProductionOrderBOM bom)
                {
                    if (e.Column.FieldName == "QTYRequiredToGet") e.Appearance.BackColor = bom.ProductionInventoryDeliveries != null ? Color.LightGreen : Color.Transparent;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs when the quantity editor loses focus and works on the grid's focused row, so it
        /// assumes focus is still on the row being edited. If the typed value differs from the
        /// total QTYToGet of the attached deliveries, the deliveries are dropped, which also
        /// removes the green highlight. For example, deliveries of 3 and 2 give 5: an entry of 5
        /// keeps them, and an entry of 4 clears them.
        /// </summary>
        public void ColumnEdit_Leave(object sender, EventArgs e)
        {
            try
            {
                object row = gvMaterials.GetFocusedRow();
                if (row is ProductionOrderBOM bom)
                {
                    if (bom.ProductionInventoryDeliveries != null)
                        if (sender is ButtonEdit editor)
                        {
                            decimal deliveredQty = bom.ProductionInventoryDeliveries.Sum(x => x.QTYToGet);
                            // decimal.Parse uses the current culture. A null EditValue or an
                            // unparseable text throws, the catch below absorbs it, and the
                            // deliveries stay as they were.
                            if (decimal.Parse(editor.EditValue.ToString()) != deliveredQty) bom.ProductionInventoryDeliveries = null;
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the costs grid from scratch and binds it to the order's ProductionOrderCosts
        /// collection.
        /// </summary>
        public void BindCosts()
        {
            CommonFunctions.ConfigureGrid(grdCosts, false, false, true, false, true);
            // Clearing first means a repeated call rebuilds the columns instead of adding a second
            // set.
            gvCosts.Columns.Clear();
            // The LP column becomes the grid's primary sort column through SortIndex 0.
            var lpColumn = AddColumn(ref gvCosts, typeof(ProductionOrderCost), "LP", "LP", UIColumnPresentationType.Integer,
                true, false, null, 50);
            lpColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
            lpColumn.SortIndex = 0;

            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "Cost.Code", "Kod", UIColumnPresentationType.Text, true,
                false, null, 80);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "Cost.Name", "Nazwa", UIColumnPresentationType.Text, true,
                false, null, 150);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "QTYPlanned", "Plan", UIColumnPresentationType.Number, true,
                false, "n2", 80);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "QTYNominal", "Ilość nomin.", UIColumnPresentationType.Number,
                true, false, "n2", 80);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "QTYReal", "Ilość rzecz.", UIColumnPresentationType.Number, false,
                false, "n2", 80);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "UnitPrice", "Cena", UIColumnPresentationType.Number, false,
                false, "n2", 90);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "FixedPrice", "Stała", UIColumnPresentationType.Bool, true,
                false, null, 40);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "CostDate", "Data", UIColumnPresentationType.Date, false,
                false, null, 70);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "UoM", "JM", UIColumnPresentationType.Choice, false, false,
                null, 60, Inventory.GetUoMs(), "UoMCode", "Name");
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "NominalValue", "Wartość nominalna", UIColumnPresentationType.Number,
                true, true, "n2", 120);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "RealValue", "Wartość rzeczywista", UIColumnPresentationType.Number,
                true, true, "n2", 120);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "Comments", "Uwagi", UIColumnPresentationType.Memo, false,
                false, null, 200);
            AddColumn(ref gvCosts, typeof(ProductionOrderCost), "Status", "Status", UIColumnPresentationType.Text, false,
                false, null, 60);

            // When materials are flushed automatically, the add-cost and delete-cost buttons are
            // hidden. The pattern match skips any item GetMenuItem does not return as a
            // BarButtonItem.
            if (((ProductionOrder)this.MainObject).MaterialFlushMethod == MaterialFlushMethod.Auto)
            {
                if (BarMenuManager.GetMenuItem(
                        ref BarCosts,
                        ButtonID.btnAddCosts) is BarButtonItem menuCosts1)
                    menuCosts1.Visibility = BarItemVisibility.Never;
                if (BarMenuManager.GetMenuItem(
                        ref BarCosts,
                        ButtonID.btnDeleteCosts) is BarButtonItem menuCosts2)
                    menuCosts2.Visibility = BarItemVisibility.Never;
            }


            // Any failure while reading API definitions or checking permissions is swallowed, so
            // the grid is still bound, just without API menu items.
            try
            {
                // API actions are offered only when window controls are licensed and the current
                // user holds the module's API_WindowControls permission.
                if (Licence.IsWindowControlsRegistered &&
                    VeryfyPermissions.CheckPermissions(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (ApiAttribute api in ApiCollection.GetApi(typeof(ProductionOrderCost)))
                    {
                        foreach (Action Api_Action in api.GetActions())
                        {
                            // Disabled or hidden actions are skipped, and only actions whose
                            // Target includes ControlButton become menu entries.
                            if (Api_Action.IsDisableOrHidden) continue;
                            if (Api_Action.Target.HasFlag(ApiActionTarget.ControlButton))
                            {
                                gvCosts.PopupMenuShowing += GvCosts_PopupMenuShowing;
                                gvCostsPopupmenu = new PopupMenu(BarManagerDoc);
                                // LookUpType is set to the row type before the item is created, so
                                // the action is tied to ProductionOrderCost rows.
                                Api_Action.LookUpType = typeof(ProductionOrderCost);
                                BarMenuManager.ContextMenuItemCreate(gvCostsPopupmenu, Api_Action.Name,
                                    ButtonID.btnAPI_Action_Run, true, false, false, null, false, Api_Action);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // The menu manager and data source are set last, after every column exists.
            grdCosts.MenuManager = BarManagerDoc;
            grdCosts.DataSource =
                ((ProductionOrder)this.MainObject).ProductionOrderCosts;
        }

        /// <summary>
        /// Builds the trash grid the same way as the costs grid and binds it to
        /// ProductionOrderTrashes. Quantities use four decimals and prices two.
        /// </summary>
        public void BindTrash()
        {
            CommonFunctions.ConfigureGrid(grdTrash, false, false, true, false, true);
            gvTrash.Columns.Clear();

            var lpColumn = AddColumn(ref gvTrash, typeof(ProductionOrderTrash), "LP",
                "LP", UIColumnPresentationType.Integer, true, false, null, 50);
            lpColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
            lpColumn.SortIndex = 0;
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "Item.ItemCode", "Kod", UIColumnPresentationType.Text, true, false, null, 100);
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "Item.ItemName", "Nazwa",
                UIColumnPresentationType.Text, true, false, null, 200);
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "QTYPlanned", "Plan",
                UIColumnPresentationType.Number, true, false, "n4", 80);
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "QTYNominal", "Ilość kalkulowana",
                UIColumnPresentationType.Number, true, false, "n4", 80);
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "QTYReal", "Ilość przyjęta",
                UIColumnPresentationType.Number, true, false, "n4", 80);
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "QTYToPut", "Do przyjęcia",
                UIColumnPresentationType.Number, false, false, "n4", 80);
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "UnitPrice", "Cena",
                UIColumnPresentationType.Number, false, false, "n2", 80);
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "RealValue", "Wartość rzeczywista",
                UIColumnPresentationType.Number, true, true, "n2", 80);
            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "ItemUoM", "JM", UIColumnPresentationType.Choice,
                true, false, null, 60,
                PrilaDex.Manufacturing.Core.Services.Inventory.GetUoMs(), "UoMCode", "Name");

            // The site list is fetched once and shared by both site lookup columns below.
            XPBaseCollection sites =
                Inventory.GetInventorySites();

            // Two columns are bound to the same DestSite!Key field. This one displays SiteCode and
            // the next displays Description. Each needs its own Name so the two can be told apart
            // in the view.
            var column2 =
                AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                    "DestSite!Key", "Kod Magazynu",
                    UIColumnPresentationType.Choice, true,
                    false, null, 120,
                    sites, "ID", "SiteCode");
            column2.Name = "SourceSite.Code";
            if (column2.ColumnEdit is RepositoryItemLookUpEdit repositoryItemLookUpEdit2)
            {
                // PopulateColumns builds the lookup's dropdown columns from the site list. The ID
                // column is then hidden so only readable fields appear in the dropdown.
                repositoryItemLookUpEdit2.PopulateColumns();
                repositoryItemLookUpEdit2.Columns["ID"].Visible = false;
            }

            var column3 = AddColumn(ref gvTrash, typeof(ProductionOrderTrash), "DestSite!Key", "Opis Magazynu",
                UIColumnPresentationType.Choice, true, false, null, 120,
                sites, "ID", "Description");
            column3.Name = "SourceSite.Description";
            // A VisibleIndex of -1 keeps the description column out of the default layout while it
            // stays in the view's Columns collection.
            column3.VisibleIndex = -1;
            if (column3.ColumnEdit is RepositoryItemLookUpEdit repositoryItemLookUpEdit3)
            {
                repositoryItemLookUpEdit3.PopulateColumns();
                repositoryItemLookUpEdit3.Columns["ID"].Visible = false;
            }

            // A read-only column gets asterisks around its caption, for example "*Opis Magazynu*".
            if (column3.ReadOnly) column3.Caption = $"*{column3.Caption}*";

            AddColumn(ref gvTrash, typeof(ProductionOrderTrash),
                "Comments", "Uwagi",
                UIColumnPresentationType.Memo, false, false, null, 200);


            // Same API action step as in BindCosts, but scoped to ProductionOrderTrash rows.
            // Failures are swallowed in the same way.
            try
            {
                if (Licence.IsWindowControlsRegistered &&
                    VeryfyPermissions.CheckPermissions(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (ApiAttribute api in ApiCollection.GetApi(typeof(ProductionOrderTrash)))
                    {
                        foreach (Action Api_Action in api.GetActions())
                        {
                            if (Api_Action.IsDisableOrHidden) continue;
                            if (Api_Action.Target.HasFlag(ApiActionTarget.ControlButton))
                            {
                                gvTrash.PopupMenuShowing += GvTrash_PopupMenuShowing;
                                gvTrashPopupmenu = new PopupMenu(BarManagerDoc);
                                Api_Action.LookUpType = typeof(ProductionOrderTrash);
                                BarMenuManager.ContextMenuItemCreate(gvTrashPopupmenu, Api_Action.Name,
                                    ButtonID.btnAPI_Action_Run, true, false, false, null, false, Api_Action);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // The grid is bound to the order's trash collection after columns and menus are set
            // up.
            grdTrash.MenuManager = BarManagerDoc;
            grdTrash.DataSource =
                ((ProductionOrder)this.MainObject).ProductionOrderTrashes;
        }

        /// <summary>
        /// Builds the lot/delivery reservation grid. It mixes bound columns with three unbound
        /// ones, Lp, QtyIncomeMaked and DocNumbersInventory, whose values come from the
        /// CustomUnboundColumnData handler below. VisibleIndex values 0 to 6 fix the column order.
        /// </summary>
        public void BindDeliveryNumber()
        {
            CommonFunctions.ConfigureGrid(grdDeliveryNumber, false, false, true, false, true);
            gvDeliveryNumber.Columns.Clear();

            var column1 = AddColumn(ref gvDeliveryNumber, typeof(ProductionDeliveryReservation),
                nameof(ProductionDeliveryReservation.DeliveryName), "Numer serii/partii",
                UIColumnPresentationType.Text, true, false, null, 200);
            column1.VisibleIndex = 1;

            var column2 = AddColumn(ref gvDeliveryNumber, typeof(ProductionDeliveryReservation),
                nameof(ProductionDeliveryReservation.PlannedIncomeQuantity), "Ilość planowana",
                UIColumnPresentationType.Float, true, false, "G29", 120);
            column2.VisibleIndex = 2;

            // The editable quantity-to-receive column exists only when lot numbers are enabled.
            // Its format follows the receipt's precision: a QTYPrecision of 3 gives "n3", so 12.5
            // shows as 12.500.
            if (((ProductionOrder)this.MainObject).EnableLotNumbers == true)
            {
                var column3 = AddColumn(ref gvDeliveryNumber, typeof(ProductionDeliveryReservation),
                    nameof(ProductionDeliveryReservation.QuantityToIncome),
                    "Ilość do przyjęcia",
                    UIColumnPresentationType.Float, true, false, $"n{(int)((ProductionOrder)this.MainObject).Receipt.QTYPrecision}", 120);
                column3.VisibleIndex = 3;
                if (column3.ColumnEdit is RepositoryItemTextEdit repositoryItemTextEdit3)
                {
                    // The edit mask is also used for display, so the cell looks the same while
                    // editing and while not.
                    repositoryItemTextEdit3.UseMaskAsDisplayFormat = true;
                }
            }

            // Unbound row number column. Its value is ListSourceRowIndex + 1, so it follows the
            // position in the data source, not the sorted or filtered display order.
            GridColumn column4 = new()
            {
                Caption = "Lp", FieldName = "Lp", UnboundType = DevExpress.Data.UnboundColumnType.Integer,
                Visible = true, Width = 50, VisibleIndex = 0
            };
            column4.OptionsColumn.ReadOnly = true;
            column4.OptionsColumn.AllowEdit = false;
            column4.OptionsColumn.ShowInExpressionEditor = false;
            gvDeliveryNumber.Columns.Add(column4);

            // Read-only unbound column holding the quantity already received for the reservation,
            // computed by SQL per row.
            GridColumn column5 = new()
            {
                Caption = "Ilość przyjęta", FieldName = "QtyIncomeMaked",
                UnboundType = DevExpress.Data.UnboundColumnType.Decimal, Width = 120, Visible = true, VisibleIndex = 4
            };
            column5.OptionsColumn.ReadOnly = true;
            column5.OptionsColumn.AllowEdit = false;
            gvDeliveryNumber.Columns.Add(column5);

            // Read-only unbound column listing the linked inventory documents with their
            // quantities, also computed by SQL.
            GridColumn column6 = new()
            {
                Caption = "Numery dokumentów (ilość)", FieldName = "DocNumbersInventory",
                UnboundType = DevExpress.Data.UnboundColumnType.String, Width = 200, Visible = true, VisibleIndex = 5
            };
            column6.OptionsColumn.ReadOnly = true;
            column6.OptionsColumn.AllowEdit = false;
            gvDeliveryNumber.Columns.Add(column6);


            var column7 = AddColumn(ref gvDeliveryNumber, typeof(ProductionDeliveryReservation),
                nameof(ProductionDeliveryReservation.Comments),
                "Uwagi", UIColumnPresentationType.Text, false, false, null, 200);
            column7.VisibleIndex = 6;

            // Supplies values for the unbound columns only on get requests. Each QtyIncomeMaked or
            // DocNumbersInventory cell runs a scalar query through uow, with the reservation ID
            // passed as parameter @p0.
            gvDeliveryNumber.CustomUnboundColumnData += (sender, e) =>
            {
                if (e.Column.FieldName == "Lp" && e.IsGetData)
                    e.Value = e.ListSourceRowIndex + 1;

                if (e.IsGetData && e.Row is ProductionDeliveryReservation row)
                {
                    // Sums mz.ilosc over lines sharing superkoryg with each document linked to the
                    // reservation, keeping only headers with anulowany = 0. The result is returned
                    // as an absolute value. With no linked documents the sum is null and Isnull
                    // turns it into 0.
                    if (e.Column.FieldName == "QtyIncomeMaked")
                        e.Value = uow.ExecuteScalar(@"SELECT abs(Isnull(sum(mz.ilosc),0)) FROM MF.ProductionDeliveryReservation r
                                              left join mf.ProductionDeliveryPwRelation d on r.id=d.DeliveryReservationId  
                                              left join hm.mz mz on mz.superkoryg =(select top 1 fff.superkoryg from hm.mz fff where fff.id =d.InventoryDocumentId)
							                  left join hm.mg mg on mg.id = mz.super
						                      where mg.anulowany=0 and r.ID=@p0",
                            new QueryParameterCollection(new OperandValue(row.ID)));
                    // Groups the linked documents' lines by superkoryg and takes the absolute sum
                    // per group. It drops cancelled headers and zero totals, then joins the
                    // entries as "kod(qty)" separated by commas, for example "A(5), B(2)".
                    // COALESCE starts the list without a leading comma. With no matching documents
                    // the query returns NULL.
                    if (e.Column.FieldName == "DocNumbersInventory")
                        e.Value = uow.ExecuteScalar(@"declare @result varchar(MAX)
                                                            select @result = COALESCE(@result+', '+ isnull(result.code,''), result.code)
                                                            from (
                                                            select mg.kod +'('+ cast(r.qty as varchar)+')' as code from 
                                                            (
                                                            select superkoryg, abs(sum(ilosc)) as qty from hm.MZ where superkoryg in(
                                                            select distinct superkoryg from hm.MZ 
                                                            where id in(select InventoryDocumentId from mf.ProductionDeliveryPwRelation where DeliveryReservationId=@p0)
                                                            ) 
                                                            group by superkoryg
                                                            ) as r
                                                            left join hm.mg on mg.id=r.superkoryg
                                                            where mg.anulowany=0 and r.qty>0
                                                            ) as result
                                                            select @result",
                            new QueryParameterCollection(new OperandValue(row.ID)));
                }
            };

            // Keeps row selection in step with the quantity to receive. A positive value selects
            // the row, and zero or a negative value unselects it. A null or unparseable value
            // leaves the selection unchanged. Only the column named colQuantityToIncome is
            // watched.
            gvDeliveryNumber.CellValueChanged += (sender, e) =>
            {
                if (e.Column.Name == "colQuantityToIncome" && e.Value != null &&
                    decimal.TryParse(e.Value.ToString(), out var decimalValue))
                    if (decimalValue > 0)
                        gvDeliveryNumber.SelectRow(e.RowHandle);
                    else
                        gvDeliveryNumber.UnselectRow(e.RowHandle);
            };

            // The popup menu is created once here and always gets the btnProductionInventoryMake
            // item. API action items, when allowed, are appended to this same menu.
            gvDeliveryNumberPopupmenu = new PopupMenu(BarManagerDoc);
            gvDeliveryNumber.PopupMenuShowing += GvDeliveryNumber_PopupMenuShowing;
            BarMenuManager.ContextMenuItemCreate(gvDeliveryNumberPopupmenu, "Korekty zaznaczonych pozycji",
                ButtonID.btnProductionInventoryMake, true, true, false, null, false);

            // API actions for ProductionDeliveryReservation rows are added only with the license
            // and permission. Errors are swallowed so the grid still binds.
            try
            {
                if (Licence.IsWindowControlsRegistered &&
                    VeryfyPermissions.CheckPermissions(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, PrilaDex.Manufacturing.Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (ApiAttribute api in ApiCollection.GetApi(typeof(ProductionDeliveryReservation)))
                    {
                        foreach (Action Api_Action in api.GetActions())
                        {
                            if (Api_Action.IsDisableOrHidden) continue;
                            if (Api_Action.Target.HasFlag(ApiActionTarget.ControlButton))
                            {
                                Api_Action.LookUpType = typeof(ProductionDeliveryReservation);
                                BarMenuManager.ContextMenuItemCreate(gvDeliveryNumberPopupmenu, Api_Action.Name,
                                    ButtonID.btnAPI_Action_Run, true, false, false, null, false, Api_Action);
                            }
                        }
                    }
                }
            }
            catch { }

            grdDeliveryNumber.MenuManager = BarManagerDoc;
            // Binds the reservations collection after columns, handlers and menus are in place, so
            // the unbound handlers are already attached when rows first load.
            grdDeliveryNumber.DataSource = ((ProductionOrder)MainObject).ProductionDeliveryReservations;
        }

        #endregion
    }

    #endregion
}
