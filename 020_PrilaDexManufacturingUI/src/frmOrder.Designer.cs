using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Api.Enums;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Code;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.UI.UI;
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraEditors.Repository;
using PrilaDex.Manufacturing.UI.UITemplates;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace PrilaDex.Manufacturing.UI
{
    partial class frmOrder
    {

        #region Other events
        public void RebuildIndexCost()
        {
            if (((ProductionOrder)MainObject).ProductionOrderCosts != null && ((ProductionOrder)MainObject).ProductionOrderCosts.Any())
            {
                int i = 1;
                foreach (ProductionOrderCost item in ((ProductionOrder)MainObject).ProductionOrderCosts.OrderBy(c => c.LP).ToArray())
                {
                    item.LP = i;
                    i++;
                }
            }
        }

        public void RebuildIndexTrash()
        {
            if (((ProductionOrder)MainObject).ProductionOrderTrashes != null && ((ProductionOrder)MainObject).ProductionOrderTrashes.Any())
            {
                int i = 1;
                foreach (ProductionOrderTrash item in ((ProductionOrder)MainObject).ProductionOrderTrashes.OrderBy(c => c.LP).ToArray())
                {
                    item.LP = i;
                    i++;
                }
            }
        }

        public void GvStockDocs_RowCountChanged(object sender, EventArgs e)
        {
            tpStockDocs.Text = $"Magazyn ({gvStockDocs.RowCount})";
        }
        public void GvMaterials_RowCountChanged(object sender, EventArgs e)
        {
            tpMaterials.Text = $"BOM ({gvMaterials.RowCount})";
        }
        public void GvCosts_RowCountChanged(object sender, EventArgs e)
        {
            tpCosts.Text = $"Koszty ({gvCosts.RowCount})";
        }

        public void GvJobs_RowCountChanged(object sender, EventArgs e)
        {
            tpJobs.Text = $"Karta pracy ({gvJobs.RowCount})";
        }

        public void GvTrash_RowCountChanged(object sender, EventArgs e)
        {
            tpTrash.Text = $"Odpady ({gvTrash.RowCount})";
        }

        public void GvDeliveryNumber_RowCountChanged(object sender, EventArgs e)
        {
            tpDeliveryNumber.Text = $"Numery dostaw ({gvDeliveryNumber.RowCount})";
        }

        public void GvOperations_RowCountChanged(object sender, EventArgs e)
        {
            tpOperations.Text = $"Marszruta ({gvOperations.RowCount})";
        }

        public void ChoiceItem(InventoryPositionType postype)
        {
            try
            {
                UIListItem uiListItem;
                if (postype == InventoryPositionType.Product)
                    uiListItem = new UIListItem("", "MANUFACTURE_ITEMLIST_PRODUCTS")
                    {
                        DictionaryMode = true,
                        Text = "Lista produktów",
                    };
                else
                    uiListItem = new UIListItem("", "MANUFACTURE_ITEMLIST")
                    {
                        DictionaryMode = true,
                        Text = "Składniki technologii",
                    };

                DialogResult dialogResult = uiListItem.ShowDialog();
                if (dialogResult == DialogResult.OK)
                    if (uiListItem.gvList.FocusedRowHandle > -1)
                    {
                        ProductionInventoryItem itm = (ProductionInventoryItem)uow.GetObjectByKey(typeof(ProductionInventoryItem),
                            uiListItem.KeyFieldValue, true);

                        if (itm == null)
                        {
                            XtraMessageBox.Show("Problem z odczytem kartoteki towaru", "Uwaga",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        int itemid = itm.HMID;
                        if (itemid == MainObject.Item.HMID)
                        {
                            XtraMessageBox.Show("Kod produktu nie może być taki sam, jak kod w BOM", "Uwaga",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        switch (postype)
                        {
                            case InventoryPositionType.Material:
                                ProductionOrderBOM bom = MainObject.AddMaterial(itm);
                                RebuildIndexMaterial();
                                Script?.BomItemAdded(bom);
                                break;
                            case InventoryPositionType.Trash:
                                ProductionOrderTrash orderTrash = MainObject.AddTrash(itm);
                                RebuildIndexTrash();
                                Script?.TrashAdded(orderTrash);
                                break;
                        }
                    }
            }
            catch (Exception ex)
            {
                var error = new UIErrorMessage("Problem z odczytem kartoteki towaru.", ex.Message + "\n\n" +
                                ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                error.ShowDialog();
            }
        }
        #endregion

        #region PopupMenu
        public void GvOperations_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {

            GridView view = sender as GridView;
            GridHitInfo info1 = view.CalcHitInfo(e.Point);
            if (info1 != null && info1.RowHandle >= 0 && info1.InRow)
            {
                view.FocusedRowHandle = info1.RowHandle;
                gvMaterialsPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        public void GvJobs_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo info1 = view.CalcHitInfo(e.Point);
            if (info1 != null && info1.RowHandle >= 0 && info1.InRow)
            {
                view.FocusedRowHandle = info1.RowHandle;
                gvJobsPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        public void GvCosts_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo info1 = view.CalcHitInfo(e.Point);
            if (info1 != null && info1.RowHandle >= 0 && info1.InRow)
            {
                view.FocusedRowHandle = info1.RowHandle;
                gvCostsPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        public void GvTrash_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo gridhitinfo1 = view.CalcHitInfo(e.Point);
            if (gridhitinfo1 != null && gridhitinfo1.RowHandle >= 0 && gridhitinfo1.InRow)
            {
                view.FocusedRowHandle = gridhitinfo1.RowHandle;
                gvTrashPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        public void GvDeliveryNumber_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo gridhitinfo1 = view.CalcHitInfo(e.Point);
            if (gridhitinfo1 != null && gridhitinfo1.RowHandle >= 0 && gridhitinfo1.InRow)
            {
                view.FocusedRowHandle = gridhitinfo1.RowHandle;
                gvDeliveryNumberPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        public void GvMaterials_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {

            GridView view = sender as GridView;
            GridHitInfo info1 = view.CalcHitInfo(e.Point);
            if (info1 != null && info1.RowHandle >= 0 && info1.InRow)
            {
                view.FocusedRowHandle = info1.RowHandle;
                gvMaterialsPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        public void GvStockDocs_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo gridhitinfo1 = view.CalcHitInfo(e.Point);
            if (gridhitinfo1 != null && gridhitinfo1.RowHandle >= 0 && gridhitinfo1.InRow)
            {
                view.FocusedRowHandle = gridhitinfo1.RowHandle;
                ProductionInventoryDocExtended ProductionInventoryDocExtended =
                    (ProductionInventoryDocExtended)productionInventoryDocsExtended[gvStockDocs.GetDataSourceRowIndex(view.FocusedRowHandle)];
                if (ProductionInventoryDocExtended == null || ProductionInventoryDocExtended.DocStatus != StockDocStatus.Cancelled &&
                    (ProductionInventoryDocExtended.DocStatus != StockDocStatus.Awaiting ||
                     ProductionInventoryDocExtended.StockDocKind !=
                     StockDocKind.Issue) || ((ProductionInventoryDocExtended.StockDocKind == StockDocKind.Issue &&
                                                      MainObject.MaterialFlushMethod == MaterialFlushMethod.Manual) && (MainObject.OrderStatus ==
                                                      ProductionOrderStatus.Finished || MainObject.OrderStatus ==
                                                      ProductionOrderStatus.Finished || MainObject.OrderStatus == ProductionOrderStatus.Closed)) || (!ProductionInventoryDocExtended.IsTrash && ProductionInventoryDocExtended.StockDocKind == StockDocKind.Issue))
                {
                    gvStockDocPopupmenu.ShowPopup(Control.MousePosition);
                }
            }
        }
        #endregion
    }
}
