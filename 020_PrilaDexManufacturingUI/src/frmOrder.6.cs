/*
 * Builds the materials grid of the production order form from scratch and binds it to the order's
 * BOM lines. It adds bound columns, then handlers that flag rows where the line's unit of measure
 * differs from the item's unit, and two site lookups whose popups show per-site stock from a SQL
 * function. It also adds unbound columns for issued quantity and for the plan scaled to the
 * produced quantity. The order's material flush method decides between editable to-get and
 * to-return columns and hiding a set of BOM toolbar buttons. Context menu items from permissions
 * and API actions follow, then the data source and a zero-stock highlight.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Api.SimpleExperssionEditor;
using PrilaDex.Manufacturing.Common.Implementation;
using PrilaDex.Manufacturing.Common.Model;
using PrilaDex.Manufacturing.Common.Model.Reports;
using PrilaDex.Manufacturing.Common.Repositories;
using PrilaDex.Manufacturing.Common.Repositories.BusinessDocuments;
using PrilaDex.Manufacturing.Common.Repositories.BusinessSubject;
using PrilaDex.Manufacturing.Common.Repositories.Core;
using PrilaDex.Manufacturing.Common.Resources;
using PrilaDex.Manufacturing.Common.Services.DataCollectors.Impl;
using PrilaDex.Manufacturing.Common.Services.DataCollectors.Impl.Reporting;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Business.BusinessDocuments;
using PrilaDex.Manufacturing.Core.Business.BusinessSubject;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Integration;
using PrilaDex.Manufacturing.Integration.Messages;
using PrilaDex.Manufacturing.Integration.Services;
using PrilaDex.Manufacturing.Integration.Services.Base;
using PrilaDex.Manufacturing.Integration.Services.Connectors;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.AdvancedFiltering;
using PrilaDex.Manufacturing.UI.Configurators.EditorConfigurator;
using PrilaDex.Manufacturing.UI.DataCollectors;
using PrilaDex.Manufacturing.UI.DataCollectors.UIDataCollector;
using PrilaDex.Manufacturing.UI.DataCollectors.UIDataCollector.ExcelColumn;
using PrilaDex.Manufacturing.UI.DataCollectors.UIDataCollector.ExcelColumnList;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Management;
using PrilaDex.Manufacturing.UI.Management.Forms;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.ReportConfiguration;
using PrilaDex.Manufacturing.UI.ReportConfiguration.Structures;
using PrilaDex.Manufacturing.UI.UITemplates;
using Enums = PrilaDex.Manufacturing.UI.Enums;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.UI.ProReplication;
using PrilaDex.Manufacturing.Common.Services;
using PrilaDex.Manufacturing.Api.Actions.Commands;
using PrilaDex.Manufacturing.Core.Business.BusinessSubject.AccessGroups;
using PrilaDex.Modules.Forte.Manufacturing;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmOrder : UIBaseDoc
    {

        /// <summary>
        /// Several handlers and the final format condition find columns by field name ("ItemUoM",
        /// "Item.UoM", "Item.HMID", "CurrentStock"), so those columns must be added here before the
        /// handlers run or the data source is bound.
        /// </summary>
        public void BindBOM()
        {
            Application.CommonFunctions.ConfigureGrid(grdMaterials, true, true, true, false, true);
            gvMaterials.OptionsView.ShowGroupPanel = true;
            // Clearing first means any earlier columns are dropped and the layout is rebuilt
            // entirely by the code below.
            gvMaterials.Columns.Clear();

            // Sort index 0 makes LP the first sort key, so rows appear in LP order until the user
            // sorts otherwise.
            GridColumn col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "LP", "LP", UIColumnPresentationType.Text, true, false, null, 50);
            col.SortMode = ColumnSortMode.Default;
            col.SortIndex = 0;    
            // HMID is hidden and cannot be shown by the user, yet its value is read from the
            // focused row by both site lookups to query stock for that item.
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "Item.HMID", "HMID", UIColumnPresentationType.Text, true, false, null, 100);
            col.Visible = false;
            col.OptionsColumn.AllowShowHide = false;

            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "Item.ItemCode", "Kod", UIColumnPresentationType.ReadOnlyText, true, false, null, 100);
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "Item.ItemName", "Nazwa", UIColumnPresentationType.ReadOnlyText, true, false, null, 150);
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "Receipt.ReceiptCode", "Technologia", UIColumnPresentationType.ReadOnlyText, true, false, null, 160);
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "ChildOrder.DocNumber", "Podzlecenie", UIColumnPresentationType.ReadOnlyText, true, false, null, 160);
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "OrderOperation.Operation.OperationCode", "Operacja", UIColumnPresentationType.ReadOnlyText, true, false, null, 160);
            int maskPrecision = 4;
            // The cast expects the parameter as a string. TryParse writes 0 into maskPrecision on
            // failure, which is why the next step restores 4. For example, a value of "2" gives
            // the mask "n2" and editor precision 2, while "abc" gives "n4" and 4.
            bool convertResult = int.TryParse((string)Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkPrecision), out maskPrecision);
            if (!convertResult)
                maskPrecision = 4;
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "QTYPlanned", "Plan", UIColumnPresentationType.CalcEdit, true, false, $"n{maskPrecision}", 80);
            // The calculator editor gets the same precision as the display mask, so edited values
            // round the same way they are shown.
            RepositoryItem rp = col.ColumnEdit;
            ((RepositoryItemCalcEdit)rp).Precision = maskPrecision;
            // The lookup lists the inventory units of measure and uses UoMCode as both shown text
            // and stored value, so the cell holds the code string.
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "ItemUoM", "JM", UIColumnPresentationType.LookupEdit, true, false, null, 60, Core.Services.Inventory.GetUoMs(), "UoMCode", "UoMCode");
            // This hidden column holds the item's own unit. The mismatch checks below look it up
            // by field name, so it must exist even though it is not shown.
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "Item.UoM", "JM ewidencyjna", UIColumnPresentationType.ReadOnlyText, true, false, null, 60);
            col.Visible = false;
            // The row indicator shows a critical error icon on every data row whose BOM unit
            // differs from the item's unit.
            gvMaterials.CustomDrawRowIndicator += (object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e) =>
            {
                try
                {
                    // Negative handles are not data rows, so their indicator is left undrawn by
                    // this handler.
                    if (e.RowHandle < 0) return;
                    // The default indicator is drawn first so the warning icon is painted over it,
                    // not under it.
                    e.DefaultDraw();

                    GridView view = sender as GridView;
                    // Values are compared as strings. A null cell makes ToString throw, and the
                    // empty catch then leaves only the default indicator.
                    if (view.GetRowCellValue(e.RowHandle, view.Columns["ItemUoM"]).ToString() != view.GetRowCellValue(e.RowHandle, view.Columns["Item.UoM"]).ToString())
                    {
                        // The icon is a square the size of the smaller side, centred in the
                        // bounds. Bounds 30 wide and 20 high at (0,40) give size 20 and the
                        // rectangle (5,40,20,20).
                        int indImageSize = e.Bounds.Height < e.Bounds.Width ? e.Bounds.Height : e.Bounds.Width;
                        Rectangle r = new Rectangle((e.Bounds.Width - indImageSize) / 2 + e.Bounds.X, (e.Bounds.Height - indImageSize) / 2 + e.Bounds.Y, indImageSize, indImageSize);
                        e.Cache.Paint.DrawImage(e.Graphics, DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider.GetErrorIconInternal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical), r);
                    }
                }
                catch { }
            };
            // The tooltip repeats the same unit comparison as the indicator, so hovering any cell
            // of a flagged row explains the icon.
            gvMaterials.MouseMove += (object sender, MouseEventArgs e) =>
            {
                try
                {
                    GridView view = sender as GridView;
                    var hitInfo = view.CalcHitInfo(e.Location);
                    // Outside data cells, such as headers, the empty area or group rows, the hint
                    // is hidden so it does not linger.
                    if (hitInfo.RowHandle < 0 || hitInfo.Column == null)
                    {
                        toolTipController1.HideHint();
                        return;
                    }
                    if (view.GetRowCellValue(hitInfo.RowHandle, view.Columns["ItemUoM"]).ToString() != view.GetRowCellValue(hitInfo.RowHandle, view.Columns["Item.UoM"]).ToString())
                    {
                        toolTipController1.ShowHint("Uwaga rozbieżność pomiędzy jednostką miary w pozycjach BOM i module handlowym.");
                    }
                    else
                        toolTipController1.HideHint();
                }
                catch {
                    // On any failure, including a null unit value, the hint is hidden rather than
                    // left showing an old message.
                    toolTipController1.HideHint();

                }
            };
            // The site list is fetched once and shared as the data source of both site lookup
            // columns below.
            DevExpress.Xpo.XPBaseCollection inventorySites = Core.Services.Inventory.GetInventorySites();
            // Both site columns bind the same "SourceSite!Key" field, so each gets a distinct
            // Name. The two differ only in whether the code or the description is displayed.
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "SourceSite!Key", "Kod Magazynu", UIColumnPresentationType.GridLookupEdit, false, false, null, 120); col.Name = "SourceSite.Code";

            // Setup happens only when the created editor really is a grid lookup; otherwise the
            // column keeps its default editor.
            if (col.ColumnEdit is RepositoryItemGridLookUpEdit gridLookUpEdit)
            {
                gridLookUpEdit.DataSource = inventorySites;
                // The popup columns are generated from the data source first, so the "ID" column
                // exists before it is hidden and the unbound stock column is added next to it.
                gridLookUpEdit.PopulateViewColumns();
                gridLookUpEdit.DisplayMember = "SiteCode";
                gridLookUpEdit.ValueMember = "ID";

                var columnQtyInStock = new GridColumn();
                columnQtyInStock.Name = "QtyStock";
                columnQtyInStock.FieldName = "QtyStock";
                columnQtyInStock.Caption = "Stan";
                columnQtyInStock.Visible = true;
                columnQtyInStock.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                columnQtyInStock.OptionsColumn.AllowEdit = false;
                columnQtyInStock.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                columnQtyInStock.DisplayFormat.FormatString = "n4";
                columnQtyInStock.MinWidth = 80;
                gridLookUpEdit.View.Columns.Add(columnQtyInStock);
                gridLookUpEdit.View.Columns["ID"].Visible = false;
                // Each site row in the popup gets its stock from MF.GetItemQTYData. It passes the
                // HMID of the currently focused BOM row and that site's ID, and isnull turns a
                // missing result into 0. The figures therefore always refer to the row being
                // edited.
                gridLookUpEdit.View.CustomUnboundColumnData += (sender, e) =>
                {
                    try
                    {
                        GridView view = sender as GridView;
                        if (e.Column.FieldName == "QtyStock" && e.IsGetData)
                        {
                            // Any exception, for instance with no focused row, leaves the stock
                            // cell empty instead of breaking the popup.
                            e.Value = ((ProductionOrder)MainObject).Session.ExecuteScalar("select isnull(MF.GetItemQTYData(@p0,@p1),0)", new QueryParameterCollection(new OperandValue(gvMaterials.GetRowCellValue(gvMaterials.FocusedRowHandle, "Item.HMID")), new OperandValue(view.GetRowCellValue(e.ListSourceRowIndex, "ID"))));
                        }
                    }
                    catch { }
                };

            }
            // Read-only columns are marked by wrapping the caption in asterisks, so "Kod Magazynu"
            // becomes "*Kod Magazynu*".
            if (col.ReadOnly)
            {
                col.Caption = $"*{col.Caption}*";
            }
            // This second site column shows the site description. VisibleIndex -1 keeps it out of
            // the visible columns at start.
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "SourceSite!Key", "Opis Magazynu", UIColumnPresentationType.GridLookupEdit, false, false, null, 120); col.Name = "SourceSite.Description";
            col.VisibleIndex = -1;
            // The setup matches the code column above, except for DisplayMember, so both popups
            // show the same stock figures.
            if (col.ColumnEdit is RepositoryItemGridLookUpEdit gridLookUpEditOS)
            {
                gridLookUpEditOS.DataSource = inventorySites;
                gridLookUpEditOS.PopulateViewColumns();
                gridLookUpEditOS.DisplayMember = "Description";
                gridLookUpEditOS.ValueMember = "ID";

                var columnQtyInStock = new GridColumn();
                columnQtyInStock.Name = "QtyStock";
                columnQtyInStock.FieldName = "QtyStock";
                columnQtyInStock.Caption = "Stan";
                columnQtyInStock.Visible = true;
                columnQtyInStock.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                columnQtyInStock.OptionsColumn.AllowEdit = false;
                columnQtyInStock.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                columnQtyInStock.DisplayFormat.FormatString = "n4";
                columnQtyInStock.MinWidth = 80;
                gridLookUpEditOS.View.Columns.Add(columnQtyInStock);
                gridLookUpEditOS.View.Columns["ID"].Visible = false;
                gridLookUpEditOS.View.CustomUnboundColumnData += (sender, e) =>
                {
                    try
                    {
                        GridView view = sender as GridView;
                        if (e.Column.FieldName == "QtyStock" && e.IsGetData)
                        {
                            e.Value = ((ProductionOrder)MainObject).Session.ExecuteScalar("select isnull(MF.GetItemQTYData(@p0,@p1),0)", new QueryParameterCollection(new OperandValue(gvMaterials.GetRowCellValue(gvMaterials.FocusedRowHandle, "Item.HMID")), new OperandValue(view.GetRowCellValue(e.ListSourceRowIndex, "ID"))));
                        }
                    }
                    catch { }
                };

            }
            if (col.ReadOnly)
            {
                col.Caption = $"*{col.Caption}*";
            }
            // The zero-stock highlight at the end of this method targets this column by its
            // "CurrentStock" field name.
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "CurrentStock", "Stan", UIColumnPresentationType.CalcEdit, true, false, "n4", 80);

            // The popup menu is created here and filled below, first by the flush-method branch
            // and then by API actions.
            gvMaterials.PopupMenuShowing += GvMaterials_PopupMenuShowing;
            gvMaterialsPopupmenu = new PopupMenu(BarManagerDoc);
            // Any flush method other than Auto gets manual issue and return columns. Auto hides
            // the related toolbar buttons instead.
            if (MainObject.MaterialFlushMethod != MaterialFlushMethod.Auto)
            {

                // The column's editor is replaced with a button editor, and its buttons are
                // cleared so only the glyph button added below can appear.
                col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "QTYRequiredToGet", "Do pobrania", UIColumnPresentationType.TextNotCommitOnExit, false, false, "n4", 80);
                var butEdit = new EditorButton(ButtonPredefines.Glyph);
                col.ShowButtonMode = ShowButtonModeEnum.Default;
                butEdit.IsDefaultButton = true;
                col.ColumnEdit = new RepositoryItemButtonEdit();
                ((RepositoryItemButtonEdit)col.ColumnEdit).Buttons.Clear();
                // The glyph button and its click handler are added only while the order is neither
                // Finished nor Closed; otherwise the cell has no button.
                if (MainObject.OrderStatus != ProductionOrderStatus.Finished && MainObject.OrderStatus != ProductionOrderStatus.Closed)
                {
                    ((RepositoryItemButtonEdit)col.ColumnEdit).Buttons.Add(butEdit);
                    ((RepositoryItemButtonEdit)col.ColumnEdit).ButtonClick += EditorButton_Click;
                }
                // The handler named ColumnEdit_Leave is attached to EditValueChanged, so it runs
                // on every value change, not when the editor is left.
                col.ColumnEdit.EditValueChanged += ColumnEdit_Leave;
                // Custom cell styling is attached only in this branch, so orders with Auto
                // flushing never get it.
                gvMaterials.RowCellStyle += GvMaterials_RowCellStyle;
                ((RepositoryItemTextEdit)(RepositoryItemButtonEdit)col.ColumnEdit).Mask.EditMask = "n4";
                ((RepositoryItemTextEdit)(RepositoryItemButtonEdit)col.ColumnEdit).Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                col.DisplayFormat.FormatString = "n4";
                col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "QTYRequiredToReturn", "Do zwrotu", UIColumnPresentationType.CalcEdit, false, false, "n4", 80);
                col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "Substitutes.ItemCode", "Bazowy towar", UIColumnPresentationType.ReadOnlyText, true, false, "n4", 80);


                // The delivery-issue menu item is added only for users whose right to that bar
                // item is Use.
                if (SystemService.GetRight(RightObjectType.BarItems, Name, "ButtonMFOrderGetFromSite") == ControlRights.Use)
                {
                    BarMenuManager.ContextMenuItemCreate(gvMaterialsPopupmenu, "Wydaj dostawę", ButtonID.buttonMFOrderGetFromSite, true, false, false, null);
                }

                // button00051 is forced visible in this branch; the Auto branch hides it.
                BarButtonItem rp51 = (BarButtonItem)BarMenuManager.GetMenuItem(ref BarBOM, ButtonID.button00051);
                if (rp51 != null)
                {
                    rp51.Visibility = BarItemVisibility.Always;

                }
            }
            else
            {
                // One variable is reused for each lookup. Every button is hidden only if it is
                // found, so buttons absent from BarBOM are skipped.
                BarButtonItem rp51 = (BarButtonItem)BarMenuManager.GetMenuItem(ref BarBOM, ButtonID.button00050);
                if (rp51 != null)
                {
                    rp51.Visibility = BarItemVisibility.Never;
                }
                rp51 = (BarButtonItem)BarMenuManager.GetMenuItem(ref BarBOM, ButtonID.button00051);
                if (rp51 != null)
                {
                    rp51.Visibility = BarItemVisibility.Never;
                }
                rp51 = (BarButtonItem)BarMenuManager.GetMenuItem(ref BarBOM, ButtonID.button00060);
                if (rp51 != null)
                {
                    rp51.Visibility = BarItemVisibility.Never;
                }
                rp51 = (BarButtonItem)BarMenuManager.GetMenuItem(ref BarBOM, ButtonID.button00061);
                if (rp51 != null)
                {
                    rp51.Visibility = BarItemVisibility.Never;
                }
                rp51 = (BarButtonItem)BarMenuManager.GetMenuItem(ref BarBOM, ButtonID.button00062);
                if (rp51 != null)
                {
                    rp51.Visibility = BarItemVisibility.Never;
                }

                rp51 = (BarButtonItem)BarMenuManager.GetMenuItem(ref BarBOM, ButtonID.buttonMFOrderGetFromSite);
                if (rp51 != null)
                {
                    rp51.Visibility = BarItemVisibility.Never;
                }
            }
            // Status and Comments are added after the branch, so they follow whichever optional
            // columns were added.
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "Status", "Status", UIColumnPresentationType.ReadOnlyText, false, false, null, 200);
            col = AddColumn(ref gvMaterials, typeof(ProductionOrderBOM), "Comments", "Uwagi", UIColumnPresentationType.Memo, false, false, null, 200);
            // "Pobrane" (issued) is an unbound decimal column placed at visible index 8. Its value
            // comes from the CustomUnboundColumnData handler below.
            col = new GridColumn
            {
                Caption = "Pobrane",
                FieldName = "QTYIssuedUnbound",
                UnboundType = DevExpress.Data.UnboundColumnType.Decimal,
                Width = 80,
                VisibleIndex = 8,
                Visible = true
            };
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "n4";
            col.OptionsColumn.ReadOnly = true;
            col.OptionsColumn.AllowEdit = false;
            // Keeping it out of the expression editor stops users from building expressions on
            // this per-row query value.
            col.OptionsColumn.ShowInExpressionEditor = false;
            gvMaterials.Columns.Add(col);
            // The plan for the produced amount starts hidden and, like the issued column, is
            // computed in the unbound data handler.
            col = new GridColumn
            {
                Caption = "Plan na ilość wyprodukowaną",
                FieldName = "QtyForProducedAmountUnbound",
                UnboundType = DevExpress.Data.UnboundColumnType.Decimal,
                Width = 80,
                VisibleIndex = -1,
                Visible = false
            };
            col.OptionsColumn.ReadOnly = true;
            col.OptionsColumn.AllowEdit = false;
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "n4";
            gvMaterials.Columns.Add(col);

            // The handler supplies values for both unbound columns, and only for rows that are BOM
            // lines.
            gvMaterials.CustomUnboundColumnData += (object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e) =>
            {
                if (e.IsGetData && e.Row is ProductionOrderBOM bom)
                {
                    if (e.Column.FieldName == "QTYIssuedUnbound")
                    {
                        // This sums QTYProduced from mf.vBOMQTYProduced for rows whose
                        // ProductionLineID equals this BOM line's ID. isnull and the ?? fallback
                        // both give 0 when there is nothing. The query runs each time the grid
                        // asks for the cell.
                        var issuedAmount = uow.ExecuteScalar(@"select isnull(sum(infoQty.QTYProduced),0) as Qty
                                                      from(
                                                      select QTYProduced from mf.vBOMQTYProduced where ProductionLineID=@p0
                                                      ) as infoQty", new QueryParameterCollection(new OperandValue(bom.ID))) ?? 0m;
                        e.Value = issuedAmount;
                    }
                    else if (e.Column.FieldName=="QtyForProducedAmountUnbound")
                    {
                        // The plan is scaled to output. With BOM planned 10, order planned 4 and
                        // produced 2, the ratio is 2.5 and the value is 5. An order planned at 0
                        // leaves the cell empty, which avoids dividing by zero.
                        if(bom!=null && bom.Order.QTYPlanned != 0)
                        {
                            decimal ratio = bom.QTYPlanned / bom.Order.QTYPlanned;
                            decimal QtyPlanned = ratio * bom.Order.QTYProduced;
                            e.Value = QtyPlanned;
                        }
                    }
                }
            };

            // Issued quantities above zero are drawn in bold. The captured variable col holds the
            // last column assigned above, the produced-plan column, so its font family, size and
            // unit are used.
            gvMaterials.CustomDrawCell += (object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) =>
            {
                if (e.Column.FieldName == "QTYIssuedUnbound")
                {
                    if (e.RowHandle < 0)
                        return;
                    if (e.Cell is DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo cell)
                    {
                        // The value is parsed from its string form with the current culture; a
                        // value that fails to parse keeps the normal font.
                        if (cell != null && cell.CellValue != null && decimal.TryParse(cell.CellValue.ToString(), out decimal value))
                        {
                            if (value > 0)
                                e.Appearance.Font = new Font(col.AppearanceCell.Font.FontFamily, col.AppearanceCell.Font.Size, FontStyle.Bold, col.AppearanceCell.Font.Unit);
                        }
                    }

                }
            };
            // API actions become context menu items only with the window-controls licence and the
            // user's API_WindowControls permission. Disabled or hidden actions are skipped, and
            // only actions targeting window controls are added, with LookUpType set to the BOM
            // type. Any exception is swallowed so the grid still binds.
            try
            {
                if (Licence.IsWindowControlsRegistered)
                {
                    if (VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                    {
                        foreach (var apiattr in ApiCollection.GetApi(typeof(ProductionOrderBOM)))
                        {
                            foreach (var action in apiattr.GetActions())
                            {
                                if (action.IsDisableOrHidden)
                                {
                                    continue;
                                }
                                if (action.Target.HasFlag(Api.ApiActionTarget.WindowControl))
                                {
                                    action.LookUpType = typeof(ProductionOrderBOM);
                                    BarMenuManager.ContextMenuItemCreate(gvMaterialsPopupmenu, action.Name, ButtonID.customAction, true, false, false, null, false, action);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // The data source is bound only after every column and handler is in place, so the
            // first load already uses them.
            grdMaterials.MenuManager = BarManagerDoc;
            grdMaterials.DataSource = MainObject.ProductionOrderBOMs;
            // The shared condition is added to the view and then set up, so the CurrentStock cell
            // text turns red where it equals 0, with the row left unstyled.
            gvMaterials.FormatConditions.Add(styleConditionStockCurrent);
            styleConditionStockCurrent.Column = gvMaterials.Columns["CurrentStock"];
            styleConditionStockCurrent.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleConditionStockCurrent.Value1 = 0;
            styleConditionStockCurrent.ApplyToRow = false;
            styleConditionStockCurrent.Appearance.ForeColor = System.Drawing.Color.Red;
            // With the group panel turned on, any grouping the user applies starts with all groups
            // expanded.
            gvMaterials.ExpandAllGroups();
        }
    }

}
