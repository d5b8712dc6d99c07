/*
 * Sets up the receipt form's two detail grids: operations and materials (BOM). Each Bind method
 * clears its view's columns, adds columns through AddColumn, wires lookup editors and event
 * handlers, optionally adds API row actions to a popup menu, and only then assigns the grid's
 * MenuManager and DataSource from MainObject. The materials grid reads ItemQTY precision from a
 * system parameter in three places: when building the column, when formatting display text and
 * when validating edits. All three must apply the same rule. The form-level fields uow,
 * MainObject, BarManagerDoc, toolTipController1 and the two popup-menu fields are shared by both
 * methods.
 */
using DevExpress.Utils.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Modules.Forte.Manufacturing;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmReceipt : UIBaseDoc
    {
        /// <summary>
        /// Rebuilds the operations grid from scratch. Clearing the columns first means a repeated
        /// call replaces the columns instead of adding a second set next to the old ones.
        /// </summary>
        public void BindOperations()
        {
            CommonFunctions.ConfigureGrid(grdOperations, false, false, true);
            gvOperations.Columns.Clear();

            GridColumn myColumn;

            Type itemType = typeof(ProductionReceiptOperation);

            // A sort index of 0 in ascending order makes the view show rows by OperationSequence,
            // whatever order the bound collection holds them in.
            myColumn = AddColumn(ref gvOperations, itemType, "OperationSequence", "Indeks", UIColumnPresentationType.Number, true);
            myColumn.SortMode = ColumnSortMode.Default;
            myColumn.SortIndex = 0;
            myColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            myColumn = AddColumn(ref gvOperations, itemType, "Operation.OperationCode", "Kod", UIColumnPresentationType.String, true);
            myColumn = AddColumn(ref gvOperations, itemType, "Operation.OperationName", "Nazwa", UIColumnPresentationType.String, true);
            myColumn = AddColumn(ref gvOperations, itemType, "Description", "Opis", UIColumnPresentationType.String, false);

            // The lookup values come from GetMachineCenters(uow), with "This" as the value member
            // and Name as the display member. The extra ellipsis button raises ButtonClick, which
            // goes to the shared LookupEditButtonClick handler used by every lookup column on both
            // grids.
            myColumn = AddColumn(ref gvOperations, itemType, "MachineCenter!", "Gniazdo", UIColumnPresentationType.ObjectLookUpEdit, false, false, null, 100, Manufacture.GetMachineCenters(uow), "This", "Name");
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).ButtonClick += LookupEditButtonClick;


            myColumn = AddColumn(ref gvOperations, itemType, "Machine!", "Stanowisko", UIColumnPresentationType.ObjectLookUpEdit, false, false, null, 100, Manufacture.GetMachines(uow), "This", "Name");
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).ButtonClick += LookupEditButtonClick;

            // The third-from-last argument is the display format string. "n5" shows five decimals,
            // while the later "n2" columns show two.
            myColumn = AddColumn(ref gvOperations, itemType, "SetupTime", "Tpz", UIColumnPresentationType.DecimalNumber, false, false, "n5", 80);
            // The calc editor's Precision is set to 5 so that editing keeps as many decimals as
            // the "n5" display format shows. Without it, a typed value could be rounded to fewer
            // digits than appear in the cell.
            myColumn = AddColumn(ref gvOperations, itemType, "UnitTime", "Ti", UIColumnPresentationType.DecimalNumberDontCalcTotalSummary, false, false, "n5", 80);
            ((RepositoryItemCalcEdit)myColumn.ColumnEdit).Precision = 5;
            // Unlike the other lookups, the time units are fetched without the unit of work. UoM
            // is the stored value and Description is the text shown.
            myColumn = AddColumn(ref gvOperations, itemType, "UnitTimeUoM", "JM", UIColumnPresentationType.ObjectLookUpEdit, false, false, null, 100, Manufacture.GetTimeUoMs(), "UoM", "Description");
            myColumn = AddColumn(ref gvOperations, itemType, "UnitQTY", "Norma", UIColumnPresentationType.DecimalNumber, false, false, "n2");
            myColumn = AddColumn(ref gvOperations, itemType, "UnitPrice", "Cena", UIColumnPresentationType.DecimalNumber, false, false, "n2");
            myColumn = AddColumn(ref gvOperations, itemType, "ItemValue", "Wartość", UIColumnPresentationType.DecimalNumber, true, true, "n2");

            myColumn = AddColumn(ref gvOperations, itemType, "MaxEntities", "Współbieżność", UIColumnPresentationType.Number, false, false, "n0");
            myColumn = AddColumn(ref gvOperations, itemType, "FixedTime", "Stały czas", UIColumnPresentationType.CheckBox, false);
            myColumn = AddColumn(ref gvOperations, itemType, "OutputQTY", "Ilość wyjściowa", UIColumnPresentationType.DecimalNumber, false, false, "n5", 80);

            // The system parameter is cast straight to bool. When it is true, tools are picked
            // from the GetTools(uow) lookup keyed by ID. Otherwise the same caption heads a
            // free-text Tools column. BindBOM makes the same choice.
            if ((bool)UIGlobals.GetSystemParameters(Module.Defs.ParametersUseToolsDictionary))
            {
                myColumn = AddColumn(ref gvOperations, itemType, "ToolID!Key", "Narzędzia", UIColumnPresentationType.ObjectLookUpEdit, false, false, null, 120, Manufacture.GetTools(uow), "ID", "Name");
                ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
                ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).ButtonClick += LookupEditButtonClick;
            }
            else
            {
                myColumn = AddColumn(ref gvOperations, itemType, "Tools", "Narzędzia", UIColumnPresentationType.String, false, false, null, 120);
            }

            myColumn = AddColumn(ref gvOperations, itemType, "Comments", "Uwagi", UIColumnPresentationType.MemoEdit, false, false, null, 200);
            myColumn = AddColumn(ref gvOperations, itemType, "Picture", "Obraz", UIColumnPresentationType.Picture, false, false, null, 100);

            // API row actions are added only when both the licence flag and the user's permission
            // for the module's API_WindowControls code pass. Any exception thrown while building
            // these menus is swallowed, so the grid is still bound, just without those menu items.
            try
            {
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (var item in ApiCollection.GetApi(typeof(ProductionReceiptOperation)))
                    {
                        foreach (var action in item.GetActions())
                        {
                            // Actions that are disabled or hidden are skipped. Only actions whose
                            // Target flags include Row get a context-menu item.
                            if (action.IsDisableOrHidden) { continue; }
                            if (action.Target.HasFlag(ApiActionTarget.Row))
                            {
                                gvOperations.PopupMenuShowing += GvOperations_PopupMenuShowing;
                                gvOperationsPopupmenu = new PopupMenu(BarManagerDoc);
                                // LookUpType is set on the action before the menu item is created,
                                // so the item carries the row type it applies to.
                                action.LookUpType = typeof(ProductionReceiptOperation);
                                BarMenuManager.ContextMenuItemCreate(gvOperationsPopupmenu, action.Name, ButtonID.Invoke, true, false, false, null, false, action);
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {

            }


            // The menu manager and data source are assigned after every column and handler is in
            // place. AutoFocusNewRow then moves the focus to each newly added row.
            grdOperations.MenuManager = BarManagerDoc;
            grdOperations.DataSource = MainObject.ProductionReceiptOperations;
            gvOperations.OptionsNavigation.AutoFocusNewRow = true;
        }

        /// <summary>
        /// Rebuilds the materials grid in the same order as BindOperations: clear, add columns,
        /// hook handlers, add API menu items, bind.
        /// </summary>
        public void BindBOM()
        {


            CommonFunctions.ConfigureGrid(grdMaterials, false, false, true);
            gvMaterials.Columns.Clear();

            GridColumn myColumn;

            // LP gets sort index 0. No SortOrder is set on this column, unlike the operations
            // index column.
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "LP", "LP", UIColumnPresentationType.Number, true);
            myColumn.SortMode = ColumnSortMode.Default;
            myColumn.SortIndex = 0;
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "Item.ItemCode", "Kod", UIColumnPresentationType.String, true);
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "Item.ItemName", "Nazwa", UIColumnPresentationType.String, true);
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "Description", "Opis", UIColumnPresentationType.String, false);

            // The operation lookup draws its choices from this receipt's own
            // ProductionReceiptOperations, so a material can only be linked to an operation on the
            // same receipt. Its dropdown columns are replaced with index, code, name and
            // description, and its displayed text is produced by
            // OperationCustomsColumnDisplayText.
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "OperationLine!", "Operacja", UIColumnPresentationType.ObjectLookUpEdit, false, false, null, 160, MainObject.ProductionReceiptOperations, "This", "Operation.OperationCode");

            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Columns.Clear();
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Columns
                .Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = "OperationSequence", Caption = "Indeks", Width = 50 });
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Columns
                .Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = "Operation.OperationCode", Caption = "Kod", Width = 100 });
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Columns
                .Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = "Operation.OperationName", Caption = "Nazwa", Width = 200 });
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Columns
                .Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = "Description", Caption = "Opis", Width = 200 });

            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).CustomDisplayText += OperationCustomsColumnDisplayText;

            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).ButtonClick += LookupEditButtonClick;

            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "DefaultReceipt!Key", "Technologia", UIColumnPresentationType.String, false);
            // Sets the precision used by ItemQTY. TryParse sets its out value to 0 on failure, so
            // the value is reset to 4. A result of exactly 4 is raised to 5. For example, no
            // parameter gives 4 and then 5, so "n5"; "4" also gives 5; "3" stays 3, so "n3".
            int iDecimal = 4;
            Boolean parsedOK = Int32.TryParse((string)(Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkPrecision)), out iDecimal);
            if (!parsedOK) iDecimal = 4;
            if (iDecimal == 4) iDecimal = iDecimal + 1;
            
            // The display format and the calc editor's Precision use the same iDecimal, so what is
            // shown and what can be edited agree.
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "ItemQTY", "Ilość", UIColumnPresentationType.DecimalNumberBold, false, true, "n" + iDecimal, 80);
            ((RepositoryItemCalcEdit)myColumn.ColumnEdit).Precision = iDecimal;

            // "n0" shows the scrap percentage as a whole number.
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "ScrapPercentage", "% strat", UIColumnPresentationType.DecimalNumberBold, false, true,"n0", 80);

            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "ItemPrice", "Cena", UIColumnPresentationType.DecimalNumberBold, false, false, "n5", 80);
            ((RepositoryItemCalcEdit)myColumn.ColumnEdit).Precision = 5;
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "ItemValue", "Wartość", UIColumnPresentationType.DecimalNumberBold, true, true, "n2", 80);
            ((RepositoryItemCalcEdit)myColumn.ColumnEdit).Precision = 2;
            // ItemUoM uses UoMCode as both value member and display member, so the cell holds the
            // code text. The ToString comparisons below rely on this.
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "ItemUoM", "JM", UIColumnPresentationType.ObjectLookUpEdit, true, false, null, 60, Inventory.GetUoMs(), "UoMCode", "UoMCode");
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "Item.UoM", "JM ewidencyjna", UIColumnPresentationType.String, true, false, null, 60);

            // myColumn is now the Item.UoM column. It is hidden but stays in the view, so the
            // indicator and tooltip handlers can still read it through view.Columns["Item.UoM"].
            myColumn.Visible = false;

            gvMaterials.ValidatingEditor += GvMaterials_ValidatingEditor;

            // Marks the row indicator of any material row whose ItemUoM text differs from its
            // item's UoM.
            gvMaterials.CustomDrawRowIndicator += (sender, e) =>
            {
                try
                {
                    // Negative handles are not data rows, so they keep their default drawing.
                    if (e.RowHandle < 0)
                        return;
                   

                    // The default drawing runs first so the icon is painted on top of it. If a
                    // compared cell is null, ToString throws, the catch swallows it and the
                    // default indicator stays.
                    e.DefaultDraw();

                    GridView view = sender as GridView;
                    if (view.GetRowCellValue(e.RowHandle, view.Columns["ItemUoM"]).ToString() != view.GetRowCellValue(e.RowHandle, view.Columns["Item.UoM"]).ToString())
                    {
                        // The icon is a square with side min(height, width), centred in the
                        // bounds. Example: bounds of 40×20 at (0,100) give side 20, x = (40−20)/2
                        // + 0 = 10, y = (20−20)/2 + 100 = 100.
                        int minSize = e.Bounds.Height < e.Bounds.Width ? e.Bounds.Height : e.Bounds.Width;
                        Rectangle bounds = new Rectangle((e.Bounds.Width - minSize) / 2 + e.Bounds.X, (e.Bounds.Height - minSize) / 2 + e.Bounds.Y, minSize, minSize);

                       

                        e.Cache.Paint.DrawImage(e.Graphics, DXErrorProvider.GetErrorIconInternal(ErrorType.Critical), bounds);
                    }
                   

                }
                catch (Exception)
                {

                }
            };

            // Shows the mismatch hint while the pointer is over any cell of a row whose two units
            // differ. It hides the hint off rows, outside columns, on matching rows and on any
            // exception.
            gvMaterials.MouseMove +=  (sender, e) =>
            {
                try
                {
                    GridView view = sender as GridView;
                    GridHitInfo hi = view.CalcHitInfo(e.Location);
                    if (hi.RowHandle < 0 || hi.Column == null)
                    {
                        toolTipController1.HideHint();
                        return;
                    }

                    if (view.GetRowCellValue(hi.RowHandle, view.Columns["ItemUoM"]).ToString() != view.GetRowCellValue(hi.RowHandle, view.Columns["Item.UoM"]).ToString())
                    {
                        toolTipController1.ShowHint($"Uwaga rozbieżność pomiędzy jednostką miary w pozycjach BOM i module handlowym.");

                    }
                    else
                    {
                        toolTipController1.HideHint();
                    }
                } catch (Exception)
                {
                    toolTipController1.HideHint();
                }
            };

            // The site list is fetched once and shared by both site columns below.
            var defSite = Inventory.GetInventorySites();

            // Two columns bind the same SourceSite!Key field. They are given distinct Names so
            // they can be told apart: this one shows SiteCode and the next shows Description.
            // PopulateColumns builds the dropdown columns from the data source, and then the ID
            // column is hidden from the list.
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "SourceSite!Key", "Kod Magazynu", UIColumnPresentationType.ObjectLookUpEdit, false, false, null, 120, defSite, "ID", "SiteCode");
            myColumn.Name = "SourceSite.Code";
            RepositoryItemLookUpEdit RepLook = (myColumn.ColumnEdit as RepositoryItemLookUpEdit);
            if (RepLook != null)
            {
                RepLook.PopulateColumns();
                RepLook.Columns["ID"].Visible = false;
            }

            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "SourceSite!Key", "Opis Magazynu", UIColumnPresentationType.ObjectLookUpEdit, false, false, null, 120, defSite, "ID", "Description");
            myColumn.Name = "SourceSite.Description";
            // A VisibleIndex of −1 keeps the description column out of the visible layout at
            // first.
            myColumn.VisibleIndex = -1;
            RepositoryItemLookUpEdit LookInfo = (myColumn.ColumnEdit as RepositoryItemLookUpEdit);
            if (LookInfo != null)
            {
                LookInfo.PopulateColumns();
                LookInfo.Columns["ID"].Visible = false;
            }


            if ((bool)UIGlobals.GetSystemParameters(Module.Defs.ParametersUseToolsDictionary))
            {
                myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "ToolID!Key", "Narzędzia", UIColumnPresentationType.ObjectLookUpEdit, false, false, null, 120, Manufacture.GetTools(uow), "ID", "Name");
                ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
                ((RepositoryItemLookUpEdit)myColumn.ColumnEdit).ButtonClick += LookupEditButtonClick;

            }
            else
            {
                myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "Tools", "Narzędzia", UIColumnPresentationType.String, false, false, null, 120);
            }



            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "Comments", "Uwagi", UIColumnPresentationType.MemoEdit, false, false, null, 200);
            myColumn = AddColumn(ref gvMaterials, typeof(ProductionReceiptBOM), "Picture", "Obraz", UIColumnPresentationType.Picture, false, false, null, 100);

            // Reformats ItemQTY cells with the parameter-driven precision; see
            // GvMaterials_CustomColumnDisplayText1.
            gvMaterials.CustomColumnDisplayText += GvMaterials_CustomColumnDisplayText1;

            try
            {
                // Same licence, permission and row-action rule as for operations, but typed to
                // ProductionReceiptBOM and attached to the materials menu.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (var item in ApiCollection.GetApi(typeof(ProductionReceiptBOM)))
                    {
                        foreach (var action in item.GetActions())
                        {
                            if (action.IsDisableOrHidden) { continue; }
                            if (action.Target.HasFlag(ApiActionTarget.Row))
                            {
                                gvMaterials.PopupMenuShowing += GvMaterials_PopupMenuShowing;
                                gvMaterialsPopupmenu = new PopupMenu(BarManagerDoc);
                                action.LookUpType = typeof(ProductionReceiptBOM);
                                BarMenuManager.ContextMenuItemCreate(gvMaterialsPopupmenu, action.Name, ButtonID.Invoke, true, false, false, null, false, action);
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {

            }


            // The grid is bound last, after all materials columns and handlers exist.
            grdMaterials.MenuManager = BarManagerDoc;
            grdMaterials.DataSource = MainObject.ProductionReceiptBOMs;
        }

        /// <summary>
        /// Affects only ItemQTY cells whose value parses as decimal. Null values keep the default
        /// text. Precision is read again on every call with the same rule as BindBOM. Example: with
        /// parameter "2", a value of 2.5 shows as "2.50" in the current culture; with no parameter
        /// it uses "n5" and shows "2.50000".
        /// </summary>
        public void GvMaterials_CustomColumnDisplayText1(Object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Value == null)
                return;
            decimal decimalValue;
            if (e.Column.FieldName == "ItemQTY" && decimal.TryParse(e.Value.ToString(), out decimalValue))
            {
                int iDecimal;
                Boolean parsedOK = Int32.TryParse((string)(Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkPrecision)), out iDecimal);
                if (!parsedOK) iDecimal = 4;
                if (iDecimal == 4) iDecimal = iDecimal + 1;
                e.DisplayText = decimalValue.ToString("n" + iDecimal.ToString());
            }

        }

        /// <summary>
        /// Checks typed values only in the ItemPrice and ItemQTY columns. ItemQTY follows the
        /// shared precision rule, and ItemPrice is fixed at 5 decimals.
        /// </summary>
        public void GvMaterials_ValidatingEditor(Object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            GridView view = sender as GridView;

            if (view.FocusedColumn.FieldName == "ItemPrice" || view.FocusedColumn.FieldName == "ItemQTY")
            {
                var str = e.Value?.ToString();

                int iDecimal = 4;
                Boolean parsedOK = Int32.TryParse((string)(Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkPrecision)), out iDecimal);
                if (!parsedOK) iDecimal = 4;
                if (view.FocusedColumn.FieldName == "ItemQTY") if (iDecimal == 4) iDecimal = iDecimal + 1;
                if (view.FocusedColumn.FieldName == "ItemPrice") iDecimal = 5;

                // The pattern accepts 1 to 12 digits, then optionally a comma and 1 to iDecimal
                // digits. It allows no sign, no group separators and no dot. For example, with
                // iDecimal 5, "12,5" passes but "12,123456" fails.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex($"^\\d{{1,12}}(?:\\,\\d{{1,{iDecimal}}})?$");

                // The checks run in order: unparsable text (including a null value), then a
                // negative number, then the pattern. So "-1" gets the negative-value message, not
                // the format message.
                if (!decimal.TryParse(str != null ? str.ToString() : null, out decimal result))
                {
                    e.Valid = false;
                    e.ErrorText = "Błędna wartość";
                }
                else if (result < 0)
                {
                    e.Valid = false;
                    e.ErrorText = "Wartość nie może być ujmena";
                }
                else if (!r.IsMatch(str))
                {
                    e.Valid = false;
                    e.ErrorText = $"Wprowadź poprawną wartość z maksymalnie 12 cyfr przed przecinkiem i maksymalnie {iDecimal} cyfr po przecinku.";
                }

            }
        }
    }
}
