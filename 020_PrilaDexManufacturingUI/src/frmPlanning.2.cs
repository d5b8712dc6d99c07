/*
 * Builds the column layouts of the planning form's two read-only grids. The receipt-materials grid
 * and the operations grid both show ProductionPlanDetail rows. It also handles two commands. One
 * removes the sub-structure under the focused semi-product node of the product tree. The other
 * asks for confirmation before the undo menu button proceeds. Both Bind methods clear their view
 * first and then add columns through AddColumn, so calling them again rebuilds the same layout.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Reports;
using Symfonia.Common.Defs.Standard;
using Symfonia.Common.Users;
using CriteriaOperator = DevExpress.Data.Filtering.CriteriaOperator;
using Globals = PrilaDex.Manufacturing.Core.Globals;
using InventorySite = PrilaDex.Manufacturing.Core.Business.ProductionSites;
using MachineCenter = PrilaDex.Manufacturing.Core.Business.ProductionMachineCenter;

namespace PrilaDex.Manufacturing.UI {
    public partial class frmPlanning: UITemplates.UIBaseDoc {
        public void BindMaterials() {
            // Configures the materials grid as non-editable before its columns are rebuilt.
            CommonFunctions.ConfigureGrid(grdReceiptMaterials, editable: false);
            // Removing the existing columns first means a repeated call rebuilds the layout
            // instead of adding a second copy of each column.
            gvReceiptMaterials.Columns.Clear();
            GridColumn column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), "LP", "LP", UIColumnPresentationType.Number, true, false, null, 30);
            // The position number column is the primary sort key and is placed first, so materials
            // appear in LP order.
            column.SortMode = ColumnSortMode.Default;
            column.SortIndex = 0;
            column.VisibleIndex = 0;

            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), "Item.ItemCode", "Kod", UIColumnPresentationType.Text, true, false, null, 80);

            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), "Item.ItemName", "Nazwa", UIColumnPresentationType.Text, true, false, null, 120);

            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), "CalculationQTY", "Ilość wymagana",
                UIColumnPresentationType.QTY, true, false, "n4", 110);

            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), "CalculationScrapQTY", "Ilość ze stratami",
                UIColumnPresentationType.QTY, true, false, "n4", 110);

            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), "ItemUoM", "JM", UIColumnPresentationType.Text, true, false, null, 60);

            // One inventory-site collection is fetched here and reused as the data source of both
            // warehouse lookup columns below.
            XPBaseCollection ics = Core.Services.Inventory.GetInventorySites(null);
            // Binds to the key of SourceSite and lets the lookup translate it to the site code, so
            // the cell shows the code rather than the ID.
            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), $"{nameof(ProductionPlanDetail.SourceSite)}!Key", "Kod Magazynu", UIColumnPresentationType.LookUpEdit, true, false, null, 80,
                ics, nameof(InventorySite.ID),
                nameof(InventorySite.SiteCode));
            // Both warehouse columns bind the same field, so each gets an explicit Name to tell
            // them apart.
            column.Name = $"{nameof(ProductionPlanDetail.SourceSite)}.Code";
            // The pattern match skips the step when the editor is not a lookup. Otherwise the
            // dropdown columns are generated from the site type and the ID column is hidden,
            // leaving only readable site data in the list.
            if(column.ColumnEdit is RepositoryItemLookUpEdit edit) {
                edit.PopulateColumns();
                edit.Columns[nameof(InventorySite.ID)].Visible = false;
            }
            // A second lookup on the same SourceSite key shows the site description instead of the
            // code.
            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), $"{nameof(ProductionPlanDetail.SourceSite)}!Key", "Opis Magazynu", UIColumnPresentationType.LookUpEdit, true, false, null, 80,
                ics, nameof(InventorySite.ID),
                nameof(InventorySite.Description));
            column.Name = $"{nameof(ProductionPlanDetail.SourceSite)}.{nameof(InventorySite.Description)}";
            // A VisibleIndex of -1 keeps the description column out of the visible layout.
            column.VisibleIndex = -1;
            if(column.ColumnEdit is RepositoryItemLookUpEdit lookUpEdit) {
                lookUpEdit.PopulateColumns();
                lookUpEdit.Columns[nameof(InventorySite.ID)].Visible = false;
            }

            // Reads the working precision from system parameters and falls back to 4 when the
            // value cannot be parsed as an integer, for example a null or non-numeric value. A
            // parameter of "2" gives calculator editors with 2 decimal places.
            if (!int.TryParse((string)Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkPrecision),
                out var globaPrecision)) globaPrecision = 4;

            // The cast below assumes the CalculatorEdit presentation type yields a
            // RepositoryItemCalcEdit; the same holds for the base quantity column.
            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), "CurrentStock", "Stan",
                UIColumnPresentationType.CalculatorEdit, true, false, "n4", 70);
            ((RepositoryItemCalcEdit)column.ColumnEdit).Precision = globaPrecision;

            column = AddColumn(ref gvReceiptMaterials,
                typeof(ProductionPlanDetail), "ItemQTY", "Ilość bazowa",
                UIColumnPresentationType.CalculatorEdit, true, false, "n4", 90);
            ((RepositoryItemCalcEdit)column.ColumnEdit).Precision = globaPrecision;
        }

        /// <summary>
        /// Operations are listed per technology and ordered by their Sequence index.
        /// </summary>
        public void BindOperations() {
            CommonFunctions.ConfigureGrid(grdOperations, editable: false);
            gvOperations.Columns.Clear();
            var column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "Parent.Receipt.ReceiptCode", "Technologia", UIColumnPresentationType.Text, true, false, null, 70);

            // Sequence is the sort key, so operations appear in their process order.
            column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "Sequence", "Indeks", UIColumnPresentationType.QTY, true, false, "n0", 40);
            column.SortMode = ColumnSortMode.Default;
            column.SortIndex = 0;

            column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "Operation.OperationCode", "Kod", UIColumnPresentationType.Text, true, false, null, 70);

            column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "Operation.OperationName", "Nazwa", UIColumnPresentationType.Text, true, false, null, 120);
            column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "PlanedTime", "Ti", UIColumnPresentationType.QTY, true, false, "n5", 80);
            // The work-center lookup uses "This" as its value member, so the cell value is the
            // center object itself, shown by Name. Centers are loaded through the form's unit of
            // work.
            column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "MachineCenter!", "Gniazdo", UIColumnPresentationType.LookUpEdit, true, false, null, 100,
                Core.Services.Manufacture
                    .GetMachineCenters((Session)uow, null),
                "This",nameof(MachineCenter.Name));

            // Workstation is shown as text and sorted by the displayed text rather than the
            // underlying value.
            column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "Machine!Key", "Stanowisko", UIColumnPresentationType.Text, true, false, null, 100);
            column.SortMode = ColumnSortMode.DisplayText;
            // A read-only column gets its caption wrapped in asterisks, for example "Stanowisko"
            // becomes "*Stanowisko*".
            if(column.ReadOnly) column.Caption = $"*{column.Caption}*";

            column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "SetupTime", "Tpz", UIColumnPresentationType.QTY, true, false, "n5", 80);

            column = AddColumn(ref gvOperations,
                typeof(ProductionPlanDetail), "MaxEntities", "Max zasobów", UIColumnPresentationType.QTY, false, false, "n0", 80);
            column.SortMode = ColumnSortMode.Default;
        }

        public void BtnRemoveStructure_ItemClick(object sender, ItemClickEventArgs e) {
            // Takes the record behind the focused tree node; with no focused node this yields
            // null.
            var node = (ProductionPlanDetail)treeListProducts.GetDataRecordByNode( treeListProducts.FocusedNode );
            if(node == null) return;
            // Only a semi-product position that has a receipt has a sub-structure to remove; any
            // other node is ignored.
            if(node.Receipt == null || node.PositionType != PositionType.SemiProduct) return;
            UIGlobals.UISession.StartProgress("Usuwanie struktury wskazanej technologii");
            node.RemoveSubStructure();
            // Refreshes the tree so the removed child nodes disappear from the display.
            treeListProducts.RefreshDataSource();
            UIGlobals.UISession.StopProgress();
        }

        /// <summary>
        /// Only the UndoChanges button is intercepted; every other button passes through unchanged.
        /// </summary>
        public void FrmPlanning_BeforeMenuButtonClick(int buttonID, ref bool cancel) {
            switch((ButtonID)buttonID) {
                case ButtonID.UndoChanges:
                    // Yes marks the changes as cancelled and lets the undo go ahead.
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz wycofać zmiany?","Pytanie",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes) {
                        ChangesCancelled = true;
                        return;
                    }
                    // Any other answer cancels the button action and clears the cancelled flag.
                    cancel = true;
                    ChangesCancelled = false;
                    break;
            }
        }
    }
}
