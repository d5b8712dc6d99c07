/*
 * Builds three parts of the production-order form from the order held in MainObject: a
 * plan-demands grid, a stock-documents grid with delivery detail rows, and two bar charts. The
 * plan-demands grid shows the demands of the order's plan detail, or of the master product's plan
 * detail when the order has a parent order line. Its reserved-quantity column is filled row by row
 * from the database through uow, and a checkbox lets the user mark at most one demand for manual
 * reservation. The stock-documents grid is bound to productionInventoryDocsExtended, and the
 * MasterRow handlers give each document one child list of deliveries shown in gvDeliveryInfo,
 * sorted by DeliveryCodeColumnSortHandler. Its context menu gets a correction entry and API
 * actions depending on rights and licence, and cancelled documents are drawn in red. BindCharts
 * compares planned and actual material quantities and operation times.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Mvvm.Native;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGantt.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using KS.Gantt.CollectionWrapper;
using PrilaDex.Common.Platform.Data.Base.O;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Managers;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UI.Dialogs.ConversionDialog;
using PrilaDex.Manufacturing.UI.UI.Ribbons;
using PrilaDex.Manufacturing.UI.UI.ShowFileErrorForm;
using PrilaDex.Manufacturing.UI.UI.TreeLists;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.Asystent;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.DynamicDocCreate;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.OrderBatchIssue;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.ReportInItemInOpersDetails;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.SelectDalG2;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.SelectRelease;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.StructuresType;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.TemplateOrders;
using PrilaDex.Manufacturing.UI.UI.WPF.Dialog.TemplateOrders.SubstitutesItem;
using PrilaDex.Manufacturing.UI.UI.WPF.Filtr;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.ConvertMachiningOperationUserListOrder;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.ConvertMachiningOperationUserListOrder.Enums;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.ConvertMachiningOperationUserListOrder.ViewModel;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.Orders.ChangePatternWin;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.Orders.ChangeScheduleWin;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.Orders.CoverByBatchWin;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.Orders.FillReportWin;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.Orders.MachineResetWin;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.Orders.ManualReportExtWin;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.Orders.PatternListView;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.Orders.ReservationWin;
using PrilaDex.Manufacturing.UI.UI.WPF.Form.TaskBoard;
using PrilaDex.Manufacturing.UI.UI.WPF.ScheduleGantt;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Modules.Forte.Manufacturing;
using PrilaDex.Manufacturing.UI.Application;

#endregion

namespace PrilaDex.Manufacturing.UI
{
    using PrilaDex.Common.Application;
    using PrilaDex.Common.Platform.Scripting.Base.Helper;
    using PrilaDex.Modules.Forte.Manufacturing.ExtendedProperty;
    using Application = Application;
    using Manufacturing.Integration;
    using System.Collections.Generic;
    using UI;

    public partial class frmOrder : UIBaseDoc
    {
        public void BindPlanDemands()
        {
            // Columns are cleared before being added, so rebuilding the grid does not duplicate
            // columns; the event handlers below, however, are attached again on every call and are
            // not detached here.
            CommonFunctions.ConfigureGrid(grdPlanDemands, false, false, true, false, true);

            gvPlanDemands.Columns.Clear();

            var column = base.AddColumn(ref gvPlanDemands, typeof(ProductionPlanDemand), "LP", "LP", UIColumnPresentationType.Text, true, false, null, 50, false);

            // Setting a sort index of 0 makes this column the first sort key, so rows start out
            // ordered by it.
            column.SortMode = ColumnSortMode.Default;
            column.SortIndex = 0;

            column = base.AddColumn(ref gvPlanDemands, typeof(ProductionPlanDemand), "SalesOrderNumber",
                "Zamówienie", UIColumnPresentationType.EditorText, true, false, null, 120, false);
            column = base.AddColumn(ref gvPlanDemands, typeof(ProductionPlanDemand), "ContractorCode",
                "Kontrahent", UIColumnPresentationType.EditorText, true, false, null, 120, false);
            column = base.AddColumn(ref gvPlanDemands, typeof(ProductionPlanDemand), "QTYRequired",
                "Ilość z planu", UIColumnPresentationType.Numeric, true, false, null, 100, false);
            column = base.AddColumn(ref gvPlanDemands, typeof(ProductionPlanDemand), "ItemUoM",
                "JM", UIColumnPresentationType.EditorText, true, false, null, 40, false);
            // The priority column edits through a lookup whose items come from the
            // PlanningPriority enum, with Key as the stored value and Value as the displayed text.
            column = base.AddColumn(ref gvPlanDemands, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Priority),
                "Priorytet", UIColumnPresentationType.ReferenceList, true, false, null, 70, EnumHelper.ToList(typeof(PlanningPriority)), "Key", "Value", false);
            column = base.AddColumn(ref gvPlanDemands, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.DueDate),
                "Termin", UIColumnPresentationType.Date, true, false, null, 90, false);
            column = base.AddColumn(ref gvPlanDemands, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.SalesOrderComments),
               "Opis zamówienia", UIColumnPresentationType.EditorText, true, false, null, 120, false);

            // Bound to IsCurrentReservation on each demand; it is editable, cannot be sorted, and
            // is placed third among the visible columns.
            var checkBoxColumn = new GridColumn();
            checkBoxColumn.Caption = "Ręczne wskazanie rezerwacji";
            checkBoxColumn.FieldName = "IsCurrentReservation";
            checkBoxColumn.Visible = true;
            checkBoxColumn.OptionsColumn.AllowEdit = true;
            checkBoxColumn.OptionsColumn.ReadOnly = false;
            checkBoxColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            checkBoxColumn.VisibleIndex = 2;
            checkBoxColumn.ColumnEdit = new RepositoryItemCheckEdit();
            checkBoxColumn.Width = 30;

            // This editor replaces the one assigned just above; a null IsCurrentReservation is
            // drawn in the inactive style rather than as a third checked state.
            var checkBoxEdit = new RepositoryItemCheckEdit();
            checkBoxEdit.NullStyle = StyleIndeterminate.Inactive;
            checkBoxColumn.ColumnEdit = checkBoxEdit;
            gvPlanDemands.Columns.Add(checkBoxColumn);

            // Unbound decimal column; its value is supplied by the CustomUnboundColumnData handler
            // below, and it is read-only because it only reports reservations already recorded.
            column = new GridColumn();
            column.Caption = "Ilość rezerwacji przyjętej";
            column.FieldName = "QtyReservation";
            column.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            column.OptionsColumn.ReadOnly = true;
            column.OptionsColumn.AllowEdit = false;
            column.Width = 130;
            column.Visible = true;
            column.VisibleIndex = 4;
            // G29 drops trailing zeros, so a stored 12.5000 is shown as 12.5.
            column.DisplayFormat.FormatString = "G29";
            gvPlanDemands.Columns.Add(column);

            gvPlanDemands.CustomUnboundColumnData += (sender, e) =>
            {
                // For a field named exactly "Lp", the value is the source row index plus one with
                // no decimals, so source row 0 shows 1.
                if (e.Column.FieldName == "Lp" && e.IsGetData)
                {
                    e.Value = string.Format("{0:n0}", e.ListSourceRowIndex + 1);
                }
                if (e.IsGetData && e.Row is ProductionPlanDemand planDemand)
                {
                    if (e.Column.FieldName == "QtyReservation")
                    {
                        // Sums reservations recorded for this production order and this demand's
                        // sales order line; a demand with no sales order line is queried with -1,
                        // and IsNull turns an empty result into 0. The query runs each time the
                        // grid asks for the cell's value.
                        e.Value = uow.ExecuteScalar(
                            "select IsNUll(sum(QtyReservation),0) from mf.ProductionHistorySalesOrderReservation where ProductionOrderID=@p0 and SalesOrderLineID=@p1",
                            new QueryParameterCollection(
                                new OperandValue((MainObject as ProductionOrder).ID),
                                new OperandValue(planDemand.SalesOrderLine ?? -1)));
                    }
                }
            };

            // Runs before the new checkbox value is committed, so the other rows can be cleared
            // while the clicked row takes the new value.
            gvPlanDemands.CellValueChanging += (sender, e) =>
            {
                GridView viev = sender as GridView;


                if (e.Column == checkBoxColumn && e.RowHandle != GridControl.InvalidRowHandle)
                {
                    // The cast assumes the editor always passes a bool.
                    bool isChecked = (bool)e.Value;
                    if (isChecked)
                    {
                        // Ensure only one row is checked at a time
                        for (int i = 0; i < viev.RowCount; i++)
                        {
                            // Each row other than the one being changed is set to false, so
                            // checking a row leaves it as the only checked one; unchecking changes
                            // no other row.
                            if (i != e.RowHandle)
                                viev.SetRowCellValue(i, checkBoxColumn, false);
                        }
                    }
                    // Marking the form as Editing makes the checkbox change count as an unsaved
                    // edit of the order.
                    ObjectState = ObjectState.Editing;
                }
            };

            try
            {
                // If PlanDetail is null, the null-conditional gives a null data source and the
                // grid shows no rows.
                XPCollection<ProductionPlanDemand> domyslne =
                    ((MainObject as ProductionOrder).PlanDetail?.ProductionPlanDemands);
                // An order with a parent order line shows the demands of its plan detail's master
                // product instead of its own.
                if ((MainObject as ProductionOrder).ParentOrderLine != null)
                {
                    domyslne =
                        ((MainObject as ProductionOrder).PlanDetail?.MasterProduct?.ProductionPlanDemands);
                }

                grdPlanDemands.DataSource = domyslne;
            }
            catch (Exception ex)
            {
                // Any failure while binding is shown to the user with message and stack trace and
                // not rethrown; the handlers attached above stay in place.
                var ms = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.",
                    ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);

                ms.ShowDialog();
            }
        }

        /// <summary>
        /// Reporting every row as non-empty gives each document an expand button, even one with no
        /// delivery details.
        /// </summary>
        private void gvStockDocs_MasterRowEmpty(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventArgs e)
        {
            e.IsEmpty = false;
        }

        /// <summary>
        /// Relation 0 is named "DeliveryDetails"; the grid uses this name to pick the detail view
        /// for the child rows.
        /// </summary>
        private void gvStockDocs_MasterRowGetRelationName(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventArgs e)
        {
            if (e.RelationIndex == 0)
                e.RelationName = "DeliveryDetails";
        }

        /// <summary>
        /// Every stock document row has exactly one detail relation.
        /// </summary>
        private void gvStockDocs_MasterRowGetRelationCount(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventArgs e)
        {
            e.RelationCount = 1;
        }

        /// <summary>
        /// Only rows holding a ProductionInventoryDocExtended get a child list; the deliveries are
        /// read from its DeliveryDetails.
        /// </summary>
        private void gvStockDocs_MasterRowGetChildList(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventArgs e)
        {
            if (e.RelationIndex == 0)
            {
                GridView view = sender as GridView;
                if (view.GetRow(e.RowHandle) is ProductionInventoryDocExtended item)
                    e.ChildList = item.DeliveryDetails;
            }
        }

        public void BindStockDocs()
        {
            // The grid gets the conditional-formatting menu item and a group panel, and its
            // columns are rebuilt from scratch.
            CommonFunctions.ConfigureGrid(grdStockDocs, false, false, true, false, true);
            gvStockDocs.OptionsMenu.ShowConditionalFormattingItem = true;
            gvStockDocs.OptionsView.ShowGroupPanel = true;
            gvStockDocs.Columns.Clear();

            // The ID column is hidden but is the first sort key, so documents appear in ID order.
            var column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "ID", "ID", UIColumnPresentationType.EditorText, true, false, null, 50, false);
            column.Visible = false;
            column.SortMode = ColumnSortMode.Value;
            column.SortIndex = 0;

            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "DocNumber", "Nr dok.", UIColumnPresentationType.EditorText, true, false, null, 80, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "CorrectionToNr", "Dokument korygowany", UIColumnPresentationType.EditorText, true, false, null, 80, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "DocDate", "Data wyst.", UIColumnPresentationType.Date, true, false, null, 80, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "DocExtType", "Typ dok.", UIColumnPresentationType.EditorText, true, false, null, 80, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "ItemCode", "Kod", UIColumnPresentationType.EditorText, true, false, null, 100, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "ItemName", "Nazwa", UIColumnPresentationType.EditorText, true, false, null, 150, false);

            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "ItemPrice", "Cena", UIColumnPresentationType.Numeric, true, false, "n2", 90, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "PriceAfterCorrection", "Cena po korekcie", UIColumnPresentationType.Numeric, true, false, "n2", 90, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "PriceDeliveries", "Cena dostaw", UIColumnPresentationType.Numeric, true, false, "n2", 90, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "QTY", "Ilość", UIColumnPresentationType.Numeric, true, false, "n4", 90, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "QTYAfterCorrectionForUIDisplay", "Ilość po korekcie", UIColumnPresentationType.Numeric, true, false, "n4", 90, false);

            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "CreatedBy", "Użytkownik", UIColumnPresentationType.EditorText, true, false, null, 80, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "ExtType", "Źródło", UIColumnPresentationType.EditorText, true, false, null, 80, false);
            // The document kind lookup takes its items from the StockDocKind enum; its dropdown is
            // then reduced to the single Value column without a caption.
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended),
                "StockDocKind", "Rodzaj dokumentu", UIColumnPresentationType.ReferenceList, true, false, null, 120, EnumHelper.ToList(typeof(StockDocKind)), "Key", "Value", false);

            ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Clear();
            ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = "Value", Caption = "", Width = 200 });

            // A new popup menu is created on each call; entries are added to it below, based on
            // rights and API actions.
            gvStockDocs.PopupMenuShowing += GvStockDocs_PopupMenuShowing;
            gvStockDocPopupmenu = new DevExpress.XtraBars.PopupMenu(BarManagerDoc);

            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "Attribute1", "Atrybuty", UIColumnPresentationType.EditorText, true, false, null, 130, false);
            // The correction entry is added only when the user has read-write rights to the
            // StockList field of this form.
            if (Manufacturing.Core.Services.SystemService.GetRight(RightObjectType.Field, Name, "StockList") == ControlRights.ReadWrite)
            {
                Navigation.BarMenuManager.ContextMenuItemCreate(gvStockDocPopupmenu, "Korekta pozycji", ButtonID.StockDocEditCorrectionRows, true, false, false, null, false, null);
            }

            // The status lookup is built the same way as the document kind lookup; the
            // cancelled-row condition at the end of this method refers to this column.
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended),
                "DocStatus", "Status", UIColumnPresentationType.ReferenceList, true, false, null, 120, EnumHelper.ToList(typeof(StockDocStatus)), "Key", "Value", false);

            ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Clear();
            ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = "Value", Caption = "", Width = 200 });

            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "SiteCode", "Kod magazynu", UIColumnPresentationType.EditorText, true, false, null, 90, false);
            column = base.AddColumn(ref gvStockDocs, typeof(ProductionInventoryDocExtended), "InfoMSG", "Informacje dodatkowe", UIColumnPresentationType.EditorText, true, false, null, 150, false);

            // delivery info
            column = base.AddColumn(ref gvDeliveryInfo, typeof(ProductionDeliveryDocInfo), "Key.DeliveryID", "Id", UIColumnPresentationType.Text, true, false, null, 80, false);
            column.SortMode = ColumnSortMode.Default;
            column.SortIndex = 0;            
            column.Visible = false;

            column = base.AddColumn(ref gvDeliveryInfo, typeof(ProductionDeliveryDocInfo), "DeliveryCode", "Dostawa", UIColumnPresentationType.EditorText, true, false, null, 120, false);
            // Custom sort mode passes comparisons of this column to DeliveryCodeColumnSortHandler.
            column.SortMode = ColumnSortMode.Custom;
            gvDeliveryInfo.CustomColumnSort += DeliveryCodeColumnSortHandler;
            
            column = base.AddColumn(ref gvDeliveryInfo, typeof(ProductionDeliveryDocInfo), "Qty", "Ilość", UIColumnPresentationType.Numeric, true, false, "n4", 60, false);
            column = base.AddColumn(ref gvDeliveryInfo, typeof(ProductionDeliveryDocInfo), "Price", "Cena dostawy", UIColumnPresentationType.Numeric, true, false, "n2", 90, false);

            try
            {
                // API actions are offered only when window controls are licensed and the current
                // user has the module's API_WindowControls permission.
                if (Manufacturing.Core.Services.Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (ApiAttribute api in ApiCollection.GetApi(typeof(ProductionInventoryDoc)))
                    {
                        foreach (PrilaDex.Manufacturing.Api.Action action in api.GetActions())
                        {
                            // Disabled or hidden actions are skipped, and only actions whose
                            // Target includes StockDoc become menu entries.
                            if (action.IsDisableOrHidden) continue;

                            if (action.Target.HasFlag(ApiActionTarget.StockDoc))
                            {
                                // LookUpType is set on the action before it is attached to the
                                // menu item, so the action is tied to ProductionInventoryDoc.
                                action.LookUpType = typeof(ProductionInventoryDoc);
                                Navigation.BarMenuManager.ContextMenuItemCreate(gvStockDocPopupmenu, action.Name, ButtonID.DynamicApiWindowControls, true, false, false, null, false, action);
                            }
                        }
                    }
                }
            }
            catch { }

            // Attaching BarManagerDoc lets the grid use the form's bar manager for its menus
            // before the document list is bound and its groups expanded.
            grdStockDocs.MenuManager = BarManagerDoc;
            grdStockDocs.DataSource = productionInventoryDocsExtended;
            gvStockDocs.ExpandAllGroups();

            // condition cancelled rows
            this.gvStockDocs.FormatConditions.Add(this.styleConditionStockDocCancelled);
            // The condition is configured after it is added to the view: a DocStatus equal to
            // Cancelled turns the whole row's text red.
            this.styleConditionStockDocCancelled.Column = this.gvStockDocs.Columns["DocStatus"];
            this.styleConditionStockDocCancelled.Condition = FormatConditionEnum.Equal;
            this.styleConditionStockDocCancelled.Value1 = StockDocStatus.Cancelled;
            this.styleConditionStockDocCancelled.ApplyToRow = true;
            this.styleConditionStockDocCancelled.Appearance.ForeColor = Color.Red;
        }

        /// <summary>
        ///Metoda obsługująca sortowanie kolumny "Dostawy"
        /// </summary>
        private void DeliveryCodeColumnSortHandler(object sender, CustomColumnSortEventArgs e)
        {
            try
            {
                // Only the DeliveryCode column is handled here; other columns keep the grid's own
                // sorting.
                if (e.Column.FieldName == "DeliveryCode")
                {
                    // If either value is blank, the method returns without setting Handled, so the
                    // grid compares the pair in its default way.
                    if (string.IsNullOrWhiteSpace(e.Value1?.ToString()) ||
                        string.IsNullOrWhiteSpace(e.Value2?.ToString()))
                        return;

                    // When both codes parse as long they are compared as numbers: "9" and "10"
                    // give -1, so 9 sorts before 10, where a text comparison would put "10" first.
                    if (long.TryParse(e.Value1?.ToString(), out long deliveryID1) &&
                        long.TryParse(e.Value2?.ToString(), out long deliveryID2))
                    {
                        e.Result = Comparer<long>.Default.Compare(deliveryID1, deliveryID2);
                        e.Handled = true;
                    }
                    else
                    {
                        // If either code is not numeric, both are compared as text with the
                        // default string comparer.
                        e.Result = Comparer<string>.Default.Compare(e.Value1?.ToString(), e.Value2?.ToString());
                        e.Handled = true;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        public void BindCharts()
        {
            #region Chart Material

            // Two bar series per material item code compare the order BOM's planned quantity with
            // its issued quantity.
            var series1 = new Series("Ilość plan", ViewType.Bar);
            var series2 = new Series("Ilość rzeczywista", ViewType.Bar);

            series1.ArgumentDataMember = "Item.ItemCode";
            series1.DataSource = (MainObject as ProductionOrder).ProductionOrderBOMs;
            series1.ValueDataMembersSerializable = "QTYPlanned";

            series2.ArgumentDataMember = "Item.ItemCode";
            series2.DataSource = (MainObject as ProductionOrder).ProductionOrderBOMs;
            series2.ValueDataMembersSerializable = "QTYIssued";

            // New series are added to chartMaterials without removing those already on the chart.
            chartMaterials.Series.Add(series1);
            chartMaterials.Series.Add(series2);
            chartMaterials.RefreshData();

            #endregion

            #region Chart Operations

            // Before rebinding, the first existing series of the operations chart, if there is
            // one, is removed and the chart's own data source cleared; errors here are ignored.
            try
            {
                if (ChartOperations.Series != null &&
                    ChartOperations.Series.Any())
                {
                    ChartOperations.Series.RemoveAt(0);
                }

                ChartOperations.DataSource = null;
            }
            catch
            {
            }

            // Two bar series per operation code compare planned time with real time from the
            // order's operations.
            var series3 = new Series("Czas planowany", ViewType.Bar);
            var series4 = new Series("Czas rzeczywisty", ViewType.Bar);

            series3.ArgumentDataMember = "Operation.OperationCode";
            series3.DataSource = (MainObject as ProductionOrder).ProductionOrderOperations;
            series3.ValueDataMembersSerializable = "PlanedTime";

            series4.ArgumentDataMember = "Operation.OperationCode";
            series4.DataSource = (MainObject as ProductionOrder).ProductionOrderOperations;
            series4.ValueDataMembersSerializable = "RealTime";

            ChartOperations.Series.Add(series3);
            ChartOperations.Series.Add(series4);
            // RefreshData redraws the chart from the newly assigned series data sources.
            ChartOperations.RefreshData();

            #endregion
        }
    }
}
