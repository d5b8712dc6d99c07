using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Support;
using PrilaDex.Manufacturing.UI.UI;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The technology card window's item choice, lock state, material-list import and lookup posting,
    /// which its menu and grid handlers call.
    /// </summary>
    public partial class frmReceipt
    {
        /// <summary>
        /// Chooses an item from the item list: Product sets the card's own item (and its unit),
        /// Material adds a BOM line, Trash a waste line.
        /// </summary>
        public void ChoiceItem(InventoryPositionType postype)
        {
            try
            {
                UIListItem uiListItem = postype == InventoryPositionType.Product
                    ? new UIListItem("", "MANUFACTURE_ITEMLIST_PRODUCTS") { DictionaryMode = true, Text = "Lista produktów" }
                    : new UIListItem("", "MANUFACTURE_ITEMLIST") { DictionaryMode = true, Text = "Składniki technologii" };

                if (uiListItem.ShowDialog() != DialogResult.OK || uiListItem.gvList.FocusedRowHandle < 0)
                    return;

                var itm = (ProductionInventoryItem)uow.GetObjectByKey(typeof(ProductionInventoryItem), uiListItem.KeyFieldValue, true);
                if (itm == null)
                {
                    XtraMessageBox.Show("Problem z odczytem kartoteki towaru", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                switch (postype)
                {
                    case InventoryPositionType.Product:
                        MainObject.Item = itm;
                        MainObject.UoM = itm.UoM;
                        Script?.MainItemSelected(itm);
                        break;
                    case InventoryPositionType.Material:
                        if (MainObject.Item != null && itm.HMID == MainObject.Item.HMID)
                        {
                            XtraMessageBox.Show("Kod produktu nie może być taki sam, jak kod w BOM", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        MainObject.AddMaterial(itm);
                        RebuildIndexMaterial();
                        Script?.BomItemAdded(MainObject.ProductionReceiptBOMs.LastOrDefault(x => x.Item == itm));
                        break;
                    case InventoryPositionType.Trash:
                        MainObject.AddTrash(itm);
                        RebuildIndexTrash();
                        Script?.TrashAdded(MainObject.ProductionReceiptTrashes.LastOrDefault(x => x.Item == itm));
                        break;
                }
            }
            catch (Exception ex)
            {
                new UIErrorMessage("Problem z odczytem kartoteki towaru.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error).ShowDialog();
            }
        }

        /// <summary>
        /// Locks the window (layout, toolbars, grids, attachments) when it is read-only or the card is
        /// cancelled or archived; otherwise grids and attachments follow the window again.
        /// </summary>
        public void SetControlsState()
        {
            if (FormReadOnly || MainObject == null || MainObject.Status == ReceiptStatus.Canceled || MainObject.Archive)
            {
                layoutControlMain.OptionsView.IsReadOnly = DefaultBoolean.True;
                EnableAllToolbars(false, true);
                EnableAllGrids(false);
                EnableAttachmentsBar(userControl, false);
                return;
            }
            layoutControlMain.OptionsView.IsReadOnly = DefaultBoolean.False;
            EnableAllGrids(true);
            EnableAttachmentsBar(userControl, true);
        }

        /// <summary>
        /// Imports the material list from a CSV file (semicolon separated: item code; quantity per
        /// card), one BOM line a row; rows that fail are listed to the user.
        /// </summary>
        public void ImportBOM()
        {
            string path;
            using (var dialog = new OpenFileDialog { Filter = "Pliki CSV (*.csv)|*.csv", Title = "Import listy materiałowej" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                path = dialog.FileName;
            }

            var data = new DataTable();
            data.Columns.Add("ItemCode", typeof(string));
            data.Columns.Add("QTY", typeof(decimal));
            var issues = new StringBuilder();
            try
            {
                TextFileImporter importer = new TextFileImporterFactory().CreateTextFileImporter(path, data);
                foreach (ValidationIssue issue in importer.ImportFile())
                    issues.AppendLine(issue.Description);
            }
            catch (ApplicationException ex)
            {
                XtraMessageBox.Show(ex.Message, "Import BOM", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            foreach (DataRow row in data.Rows)
            {
                string code = row["ItemCode"] as string;
                try
                {
                    ProductionInventoryItem item = Inventory.GetItemByCode(uow, code);
                    if (item == null)
                        continue;
                    MainObject.AddMaterial(item, row["QTY"] is decimal qty ? qty : 1);
                    Script?.BomItemAdded(MainObject.ProductionReceiptBOMs.LastOrDefault(x => x.Item == item));
                }
                catch (Exception ex)
                {
                    issues.AppendLine(code + ": " + ex.Message);
                }
            }
            RebuildIndexMaterial();
            if (issues.Length > 0)
                XtraMessageBox.Show(issues.ToString(), "Import BOM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>Posts a lookup's new value at once to the grid or tree that hosts it.</summary>
        public void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            var edit = sender as BaseEdit;
            if (edit?.Parent is GridControl grid)
                grid.DefaultView.PostEditor();
            else if (edit?.Parent is TreeList tree)
                tree.PostEditor();
        }
    }
}
