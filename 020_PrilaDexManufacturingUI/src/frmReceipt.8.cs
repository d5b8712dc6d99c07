/*
 * Event handlers for the partial form that edits a production receipt and its four grids:
 * materials, operations, trash and costs. Typed item codes are resolved against the shared unit of
 * work `uow` and added to `MainObject`. Each grid's row count is mirrored into its tab caption,
 * and a right-click on a row focuses it and opens that grid's popup menu. The operations grid's
 * machine lookup is narrowed by `GvOperations_ShownEditor` through the shared field
 * `grdMachineLookupDatasource`, which `GvOperations_HiddenEditor` resets. Toolbar handlers open
 * documentation and substitute dialogs for the focused row, or switch to a material's default
 * receipt.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Exceptions;
using PrilaDex.Manufacturing.Core.Business;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using PrilaDex.Manufacturing.UI.UI;

namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmReceipt : UITemplates.UIBaseDoc
    {
        /// <summary>
        /// Opens the documentation dialog modally for the focused operation row. Any exception
        /// raised while building or showing it is reported in a `UIErrorMessage` dialog and does
        /// not propagate.
        /// </summary>
        public void BarButtonItemAttachments_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The permission flag is checked first, so without it no row lookup is done and no
                // dialog is created.
                if (!_attachmentsPermission)
                {
                    XtraMessageBox.Show("Brak uprawnień do wyświetlania załączników.");
                    return;
                }

                // A negative handle means no data row is focused, so the user is asked to pick an
                // operation instead.
                if (gvOperations.FocusedRowHandle >= 0)
                {

                    // The focused row handle is passed straight to `GetObject` as the collection
                    // index.
                    frmDocumentation frmDocumentationView = new frmDocumentation("Operacje technologia", MainObject.ProductionReceiptOperations.GetObject(gvOperations.FocusedRowHandle));

                    System.Windows.Forms.DialogResult dlgRes = frmDocumentationView.ShowDialog();

                }
                else
                {
                    XtraMessageBox.Show("Wybierz operacja dla której chcesz przeglądać dokumentację.");
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas otwierania dokumentacji dla operacji.", ex.Message, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }



        #region DetailCard
        /// <summary>
        /// Opens the substitute exclusions dialog for the focused BOM line when substitutes exist
        /// for its item. Substitutes are matched where `IdTwBase` equals the line item's `HMID`.
        /// The dialog receives the same `uow`, so whatever it changes belongs to this form's unit
        /// of work. When no substitutes match, nothing is shown.
        /// </summary>
        public void SubstitutesButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (gvMaterials.FocusedRowHandle > -1)
            {
                // `GetDataSourceRowIndex` converts the visible handle into the collection index,
                // so the right line is read even when the grid is sorted or filtered.
                var _line = this.MainObject.ProductionReceiptBOMs.GetObject(gvMaterials.GetDataSourceRowIndex(gvMaterials.FocusedRowHandle));

                if (_line != null)
                {
                    var zamienne = uow.Query<HM_Substitutes>().Where(c => c.IdTwBase == _line.Item.HMID);
                    // `Any()` and `ToList()` each run the query, so the dialog is only built when
                    // at least one substitute exists.
                    if (zamienne.Any())
                    {
                        var materialy = zamienne.ToList();

                        frmSubstituteExclusions frmSubstituteExclusions = new frmSubstituteExclusions(materialy, _line, uow);

                        frmSubstituteExclusions.ShowDialog();

                    }
                }
            }
        }
        #endregion DetailCard

        #region DetailCard
        /// <summary>
        /// Switches the main window to another receipt form, passing the BOM line's default receipt
        /// ID as a string parameter. Nothing happens if no row is focused or the line has no
        /// default receipt.
        /// </summary>
        public void BtnShowDetailCard_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (gvMaterials.FocusedRowHandle > -1)
            {
                var _line = MainObject.ProductionReceiptBOMs.GetObject(gvMaterials.GetDataSourceRowIndex(gvMaterials.FocusedRowHandle));

                if (_line != null)
                {
                    if (_line.DefaultReceipt != null)
                    {
                        UIGlobals.ManufactureMain.SwitchForm(typeof(frmReceipt), new string[] { _line.DefaultReceipt.ID.ToString() }, false, null, false);
                    }
                }
            }
        }
        #endregion DetailCard

        #region Materials
        /// <summary>
        /// Runs on every row count change, so for example three materials give the caption "BOM
        /// (3)". The other three grids follow the same pattern.
        /// </summary>
        public void GvMaterials_RowCountChanged(object sender, EventArgs e)
        {
            this.tbMaterials.Text = String.Format("BOM ({0})", this.gvMaterials.RowCount);
        }
        #endregion Materials

        #region Operations
        public void GvOperations_RowCountChanged(object sender, EventArgs e)
        {
            this.tbOperations.Text = String.Format("Marszruta ({0})", this.gvOperations.RowCount);
        }
        #endregion Operations

        #region Trash
        public void GvTrash_RowCountChanged(object sender, EventArgs e)
        {
            this.tbTrash.Text = String.Format("Odpady ({0})", this.gvTrash.RowCount);
        }
        #endregion Trash

        #region Costs
        public void GvCosts_RowCountChanged(object sender, EventArgs e)
        {
            this.tbCosts.Text = String.Format("Koszty ({0})", this.gvCosts.RowCount);
        }
        #endregion Costs

        #region OperationsGridView

        /// <summary>
        /// Handles the Delete button of a lookup editor by clearing its value and closing its
        /// popup.
        /// </summary>
        public void LookupEditButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                (sender as BaseEdit).EditValue = null;
                // The value is cleared before the `try`, so it stays cleared even if the cast
                // below throws and the popup close is skipped. Any exception in this block is
                // swallowed.
                try
                {
                    GridControl _gridControl = (GridControl)(object)((LookUpEdit)sender).Parent;

                    ((LookUpEdit)sender).ClosePopup();
                    (sender as BaseEdit).EditValue = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Formats the display text of an operation lookup as "sequence : code : name". The
        /// sequence is left-padded to five characters, so sequence 10 shows as "   10 : code :
        /// name". The handler acts only when the sender's exact type is `RepositoryItemLookUpEdit`.
        /// If the key is not found in the data source, the default text is kept.
        /// </summary>
        public void OperationCustomsColumnDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (sender.GetType() == typeof(RepositoryItemLookUpEdit))
            {
                if (e.Value != null)
                {
                    if ((RepositoryItemLookUpEdit)sender is RepositoryItemLookUpEdit)
                    {
                        ProductionReceiptOperation _operation = (((RepositoryItemLookUpEdit)sender)).GetDataSourceRowByKeyValue(e.Value) as ProductionReceiptOperation;
                        if (_operation != null)
                        {
                            e.DisplayText = $"{_operation.OperationSequence.ToString().PadLeft(5, ' ')} : {_operation.Operation.OperationCode} : {_operation.Operation.OperationName}";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the lookup editor opens in the "Machine!" column, its data source is replaced with
        /// machines that share the focused operation's `MachineCenter`. If the operation has no
        /// center, only machines without a center are listed.
        /// </summary>
        public void GvOperations_ShownEditor(object sender, EventArgs e)
        {
            GridView gridView = sender as GridView;
            if (gridView.ActiveEditor is LookUpEdit)
            {
                if (gridView.FocusedColumn.FieldName == "Machine!")
                {
                    ProductionReceiptOperation _receiptOperation = this.MainObject.ProductionReceiptOperations.GetObject(gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle));
                    if (_receiptOperation != null)
                    {
                        LookUpEdit _lookupEdit = (LookUpEdit)gridView.ActiveEditor;

                        CriteriaOperator filterCriteria;
                        if (_receiptOperation.MachineCenter == null)
                        {
                            // Equality against a null operand would not match null values, so a
                            // separate `NullOperator` criterion is built for the no-center case.
                            filterCriteria = new NullOperator("MachineCenter");
                        }
                        else
                        {
                            filterCriteria = new OperandProperty("MachineCenter") == new OperandValue(_receiptOperation.MachineCenter);
                        }

                        // The loaded collection is kept in the field so
                        // `GvOperations_HiddenEditor` can reset it once the editor closes.
                        this.grdMachineLookupDatasource = (XPCollection<ProductionMachine>)Manufacture.GetMachines(this.uow, filterCriteria);
                        _lookupEdit.Properties.DataSource = this.grdMachineLookupDatasource;

                    }
                }

            }

        }

        /// <summary>
        /// Undoes the narrowing from `GvOperations_ShownEditor` when the editor in the "Machine!"
        /// column closes. The stored collection's filter is cleared and the field is set to null,
        /// then the operations grid is refreshed. The field check makes a second call do nothing.
        /// </summary>
        public void GvOperations_HiddenEditor(object sender, EventArgs e)
        {
            GridView gridView = sender as GridView;
            if (gridView.FocusedColumn.FieldName == "Machine!")
            {
                if (this.grdMachineLookupDatasource != null)
                {
                    this.grdMachineLookupDatasource.Filter = null;
                    this.grdMachineLookupDatasource = null;

                    this.gvOperations.RefreshData();
                }
            }

        }
        #endregion OperationsGridView

        #region Materials
        /// <summary>
        /// On the Plus button, resolves the typed code to an inventory item and adds it as a
        /// material. An unknown code reported through `WrongItemCodeException` is shown as a
        /// message. An empty editor (null value) does nothing. The typed text is kept after the
        /// button is used.
        /// </summary>
        public void RepositoryItemButtonMaterialCode_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)
            {
                try
                {
                    if (((TextEdit)sender).EditValue == null)
                    {
                        return;
                    }
                    ProductionInventoryItem _item = Inventory.GetItemByCode(this.uow, ((TextEdit)sender).EditValue.ToString());
                    if (_item != null)
                    {
                        this.MainObject.AddMaterial(_item);
                    }
                }
                catch (WrongItemCodeException ex)
                {
                    XtraMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Does the same as the Plus button on Enter, but clears the text after a successful add so
        /// the next code can be typed straight away.
        /// </summary>
        public void RepositoryItemButtonMaterialCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    if (((TextEdit)sender).EditValue == null)
                    {
                        return;
                    }
                    ProductionInventoryItem _item = Inventory.GetItemByCode(this.uow, ((TextEdit)sender).EditValue.ToString());
                    if (_item != null)
                    {
                        this.MainObject.AddMaterial(_item);
                        ((TextEdit)sender).EditValue = "";
                    }
                }
                catch (WrongItemCodeException ex)
                {
                    XtraMessageBox.Show(ex.Message);
                }
            }
        }
        #endregion Materials

        #region Trash
        /// <summary>
        /// Plus button handler for the trash grid. It works like the materials one but calls
        /// `AddTrash`, and the typed text is kept.
        /// </summary>
        public void RepositoryItemButtonTrashCode_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)
            {
                try
                {
                    if (((TextEdit)sender).EditValue == null)
                    {
                        return;
                    }
                    ProductionInventoryItem _item = Inventory.GetItemByCode(this.uow, ((TextEdit)sender).EditValue.ToString());
                    if (_item != null)
                    {
                        this.MainObject.AddTrash(_item);
                    }
                }
                catch (WrongItemCodeException ex)
                {
                    XtraMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Enter key handler for the trash grid. It calls `AddTrash` and empties the editor after a
        /// successful add.
        /// </summary>
        public void RepositoryItemButtonTrashCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    if (((TextEdit)sender).EditValue == null)
                    {
                        return;
                    }
                    ProductionInventoryItem _item = Inventory.GetItemByCode(this.uow, ((TextEdit)sender).EditValue.ToString());
                    if (_item != null)
                    {
                        this.MainObject.AddTrash(_item);
                        ((TextEdit)sender).EditValue = "";
                    }
                }
                catch (WrongItemCodeException ex)
                {

                    XtraMessageBox.Show(ex.Message);
                }
            }
        }
        #endregion Trash

        #region MaterialsGridView
        /// <summary>
        /// Shows the default receipt's `ReceiptCode` in the "DefaultReceipt!Key" column instead of
        /// the raw key. The list source index is mapped back to a row handle to fetch the row
        /// object. Rows without a default receipt keep the default text.
        /// </summary>
        public void GvMaterials_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "DefaultReceipt!Key")
            {
                GridView gridView = sender as GridView;
                int rowHandle = gridView.GetRowHandle(e.ListSourceRowIndex);
                ProductionReceiptBOM _line = (ProductionReceiptBOM)gridView.GetRow(rowHandle);
                if (_line != null)
                {
                    if (_line.DefaultReceipt != null)
                    {
                        e.DisplayText = $"{_line.DefaultReceipt.ReceiptCode}";
                    }
                }
            }
        }

        /// <summary>
        /// Each time a cell in the "DefaultReceipt!Key" column is edited, the shared lookup is
        /// rebound to that row's item receipts. This way the dropdown only offers receipts of the
        /// material on the edited row. It shows `ReceiptCode` and stores `ID`.
        /// </summary>
        public void GvMaterials_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "DefaultReceipt!Key")
            {
                // The row handle is mapped to the collection index here as well, so sorting does
                // not attach another line's receipts.
                this.lookupReceiptsForMaterial.DataSource = this.MainObject.ProductionReceiptBOMs.GetObject(this.gvMaterials.GetDataSourceRowIndex(e.RowHandle)).Item.Receipts;
                this.lookupReceiptsForMaterial.DisplayMember = "ReceiptCode";
                this.lookupReceiptsForMaterial.ValueMember = "ID";

                // Columns are cleared before being added, because this runs on every edit and the
                // columns would otherwise pile up.
                this.lookupReceiptsForMaterial.Columns.Clear();
                this.lookupReceiptsForMaterial.Columns.Add(new LookUpColumnInfo { FieldName = "ReceiptCode", Caption = "Kod", Width = 50 });
                this.lookupReceiptsForMaterial.Columns.Add(new LookUpColumnInfo { FieldName = "ReceiptName", Caption = "Nazwa", Width = 100 });

                e.RepositoryItem = this.lookupReceiptsForMaterial;
            }
        }

        #endregion MaterialsGridView

        #region OperationsGridView

        /// <summary>
        /// On a right-click inside a data row, focuses that row first so the menu commands act on
        /// the clicked row, then shows the operations menu at the cursor. Clicks on headers or
        /// empty space, or with no menu assigned, show nothing.
        /// </summary>
        public void GvOperations_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView grid = sender as GridView;
            GridHitInfo hit = grid.CalcHitInfo(e.Point);
            if (hit.InRow && gvOperationsPopupmenu != null)
            {
                grid.FocusedRowHandle = hit.RowHandle;
                gvOperationsPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        #endregion OperationsGridView

        #region CostsGridView

        /// <summary>
        /// Same row-focus-then-popup behavior for the costs grid and its menu.
        /// </summary>
        public void GvCosts_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView grid = sender as GridView;
            GridHitInfo hit = grid.CalcHitInfo(e.Point);
            if (hit.InRow && gvCostsPopupmenu != null)
            {
                grid.FocusedRowHandle = hit.RowHandle;
                gvCostsPopupmenu.ShowPopup(Control.MousePosition);
            }
        }



        #endregion CostsGridView

        #region TrashGridView

        /// <summary>
        /// Same row-focus-then-popup behavior for the trash grid and its menu.
        /// </summary>
        public void GvTrash_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView grid = sender as GridView;
            GridHitInfo hit = grid.CalcHitInfo(e.Point);
            if (hit.InRow && gvTrashPopupmenu != null)
            {
                grid.FocusedRowHandle = hit.RowHandle;
                gvTrashPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        #endregion TrashGridView

        #region MaterialsGridView

        /// <summary>
        /// Same row-focus-then-popup behavior for the materials grid and its menu.
        /// </summary>
        public void GvMaterials_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView grid = sender as GridView;
            GridHitInfo hit = grid.CalcHitInfo(e.Point);
            if (hit.InRow && gvMaterialsPopupmenu != null)
            {
                grid.FocusedRowHandle = hit.RowHandle;
                gvMaterialsPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        #endregion MaterialsGridView

        /// <summary>
        /// Enables the substitutes button only when the newly focused BOM line's item has matching
        /// substitute rows, using the same query as `SubstitutesButton_ItemClick`.
        /// </summary>
        public void GvMaterials_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // With no row focused, the button keeps its previous enabled state.
            if (gvMaterials.FocusedRowHandle > -1)
            {
                var _line = this.MainObject.ProductionReceiptBOMs.GetObject(gvMaterials.GetDataSourceRowIndex(gvMaterials.FocusedRowHandle));

                var zamienne = uow.Query<HM_Substitutes>().Where(c => c.IdTwBase == _line.Item.HMID);
                if(zamienne.Any())
                {
                    SubstitutesButton.Enabled = true;
                }
                else
                {
                    SubstitutesButton.Enabled = false;
                }
            }
            // The button is redrawn on every focus change, whichever branch ran.
            SubstitutesButton.Refresh();
        }
    }
}
