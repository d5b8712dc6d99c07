/*
 * Part of the production order form: this code reloads the order and its related collections from
 * the data store and redraws the dependent grids. It also switches the form between editable and
 * read-only according to the order status. It enables or disables the attachments toolbar, and
 * decides whether the substitute-replacement menu button is available for the focused material
 * line. Lookup editors inside grids get a delete button that clears their value. All of these
 * methods work on the shared `MainObject`, cast to `ProductionOrder`, and on the form's grid
 * views.
 */
namespace PrilaDex.Manufacturing.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.Xpo;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraLayout;
    using PrilaDex.Common.Platform.Scripting.Base;
    using PrilaDex.Manufacturing.Core.Business;
    using PrilaDex.Manufacturing.Core.Enums;
    using PrilaDex.Manufacturing.Resources;
    using PrilaDex.Manufacturing.Resources.Enumerations;
    using PrilaDex.Manufacturing.UI.Navigation;
    using PrilaDex.Manufacturing.UI.UI;
    using PrilaDex.Manufacturing.UI.UITemplates;

    public partial class frmOrder : UIBaseDoc
    {
        /// <summary>
        /// Refreshes in three stages: first the order and each related collection with every one of
        /// its elements are reloaded, then the started-operations source is rebuilt and the grids
        /// are redrawn, and finally the header quantity and any validation message are updated. An
        /// exception at any step ends the method without notice and skips the steps after it.
        /// </summary>
        public void RefreshStockDocs()
        {
            try
            {
                var orderId = ((ProductionOrder)MainObject).ID;
                ((XPBaseObject)((ProductionOrder)MainObject)).Reload();
                ((XPBaseCollection)this.productionInventoryDocsExtended).Reload();
                // Reloading the collection refetches which objects belong to it, and reloading
                // each element refetches its field values. Both are needed so the grids show
                // stored data rather than cached data.
                foreach (var productionInventoryDocsExtended in this.productionInventoryDocsExtended)
                {
                    ((XPBaseObject)productionInventoryDocsExtended).Reload();
                }

                ((XPBaseCollection)((ProductionOrder)MainObject).ProductionInventoryDocs).Reload();
                foreach (var inventoryDoc in ((ProductionOrder)MainObject).ProductionInventoryDocs)
                {
                    ((XPBaseObject)inventoryDoc).Reload();
                }

                ((XPBaseCollection)((ProductionOrder)MainObject).ProductionOrderOperations).Reload();
                foreach (var productionOrderOperations in ((ProductionOrder)MainObject).ProductionOrderOperations)
                {
                    ((XPBaseObject)productionOrderOperations).Reload();
                }

                ((XPBaseCollection)((ProductionOrder)MainObject).ProductionOrderAdditionalFieldsCollection).Reload();
                foreach (var productionOrderAdditionalFieldsCollection in ((ProductionOrder)MainObject).ProductionOrderAdditionalFieldsCollection)
                {
                    ((XPBaseObject)productionOrderAdditionalFieldsCollection).Reload();
                }

                ((XPBaseCollection)((ProductionOrder)MainObject).ProductionOrderJobs).Reload();
                foreach (var productionOrderJobs in ((ProductionOrder)MainObject).ProductionOrderJobs)
                {
                    ((XPBaseObject)productionOrderJobs).Reload();
                }

                // Runs after all reloads so the started-operations data is built from the fresh
                // operations.
                this.LoadStartedOperationDatasource();

                // For each grid, `RefreshData` re-reads the bound rows and `RefreshEditor(true)`
                // refreshes the active in-place editor so it does not keep a stale value.
                this.gvOperations.RefreshData();
                this.gvOperations.RefreshEditor(true);

                this.gvMaterials.RefreshData();
                this.gvMaterials.RefreshEditor(true);

                this.gvStockDocs.RefreshData();
                this.gvStockDocs.RefreshEditor(true);

                this.gvTrash.RefreshData();
                this.gvTrash.RefreshEditor(true);

                this.gvDeliveryNumber.RefreshData();
                this.gvDeliveryNumber.RefreshEditor(true);

                this.gvPlanDemands.RefreshData();
                this.gvPlanDemands.RefreshEditor(true);

                this.gvJobs.RefreshData();
                this.gvJobs.RefreshEditor(true);

                this.gvStartedOperation.RefreshData();
                this.gvStartedOperation.RefreshEditor(true);

                // Taken from the reloaded order, so the header matches the quantity currently
                // stored.
                this.txtHeaderQTYProduced.EditValue = ((ProductionOrder)MainObject).QTYProduced;
                // A null or empty message produces no dialog, so a normal refresh is silent.
                if (!string.IsNullOrEmpty(((ProductionOrder)MainObject).ValidationMessage))
                {
                    XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The form becomes read-only when the order is Finished or Closed, or when `FormReadOnly`
        /// is set. Otherwise only the grids and the attachments bar are enabled.
        /// </summary>
        public void SetControlsState()
        {
            if (((ProductionOrder) this.MainObject).OrderStatus.Equals(ProductionOrderStatus.Finished) ||
                this.FormReadOnly || ((ProductionOrder) this.MainObject).OrderStatus.Equals(ProductionOrderStatus.Closed))
            {
                this.layoutControlMain.OptionsView.IsReadOnly = DefaultBoolean.True;
                // Disables the toolbars, while the grids and attachments are handled separately
                // below.
                this.EnableAllToolbars(false, true);
                this.EnableAllGrids(false);
                this.EnableAttachmentsBar(this.userControl, false);
                // Detaching the popup handlers removes the grid context menus in read-only mode.
                // Removing a handler that is not attached does nothing, so calling this method
                // repeatedly is harmless. The editable branch does not re-add these handlers.
                this.gvOperations.PopupMenuShowing -= this.GvOperations_PopupMenuShowing;
                this.gvMaterials.PopupMenuShowing -= this.GvMaterials_PopupMenuShowing;
                this.gvTrash.PopupMenuShowing -= this.GvTrash_PopupMenuShowing;
                this.gvDeliveryNumber.PopupMenuShowing -= this.GvDeliveryNumber_PopupMenuShowing;
                this.gvCosts.PopupMenuShowing -= this.GvCosts_PopupMenuShowing;
                this.gvJobs.PopupMenuShowing -= this.GvJobs_PopupMenuShowing;
                this.gvStockDocs.PopupMenuShowing -= this.GvStockDocs_PopupMenuShowing;
                // Returning here stops the enabling calls below from undoing the read-only state.
                return;
            }

            // The editable branch does not touch the layout read-only option or the toolbars; it
            // only enables the grids and attachments.
            this.EnableAllGrids(true);
            this.EnableAttachmentsBar(this.userControl, true);
        }

        /// <summary>
        /// Enables or disables the attachment toolbar items and the editing of the attachments grid.
        /// </summary>
        /// <param name="userControlAttachments">
        /// The user control Attachments.
        /// </param>
        /// <param name="value">
        /// The value that is to be set.
        /// </param>        
        public void EnableAttachmentsBar(UserControlAttachments userControlAttachments, bool value)
        {
            try
            {
                // A null control means nothing is changed.
                if (userControlAttachments != null)
                {
                    foreach (var item in userControlAttachments.barManager.Items)
                    {
                        // Items that are not a `BarItem` are skipped by the `as` check.
                        var barItem = item as BarItem;
                        if (barItem != null)
                        {
                            switch (barItem.Name)
                            {
                                // save is enabled always
                                case "barButtonSaveAttachment":
                                // Save and print stay usable even on a read-only order, whatever
                                // `value` is.
                                case "barButtonPrintAttachments":
                                    barItem.Enabled = true;
                                    break;
                                // This button's state depends on the focused attachment row rather
                                // than on `value`. For that reason it is delegated to the control.
                                case "barButtonSetDefaultPicture":
                                    userControlAttachments.StateBarButtonSetDefaultPicture(
                                        userControlAttachments.gvAttachmentsNav.FocusedRowHandle);
                                    break;
                                default:
                                    barItem.Enabled = value;
                                    break;
                            }
                        }
                    }

                    // Editing in the attachments grid follows `value` inversely: `value` false
                    // makes the grid read-only.
                    userControlAttachments.gvAttachmentsNav.OptionsBehavior.ReadOnly = !value;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Yields the nine main grids lazily and always in this fixed order. Each caller enumerates
        /// them afresh.
        /// </summary>
        public IEnumerable<GridControl> GetGridControls()
        {
            yield return this.grdCosts;
            yield return this.grdJobs;
            yield return this.grdMachines;
            yield return this.grdMaterials;
            yield return this.grdOperations;
            yield return this.grdPlanDemands;
            yield return this.grdRelations;
            yield return this.grdStockDocs;
            yield return this.grdTrash;
        }

        /// <summary>
        /// Enables the replace-substitute button only when the focused material has at least one
        /// substitute that is not excluded for its receipt BOM line. In every other case, including
        /// any exception, the button is left disabled or unchanged.
        /// </summary>
        public void GvMaterials_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                // Negative handles are not data rows, so the button keeps its previous state for
                // them.
                if (this.gvMaterials.FocusedRowHandle > -1)
                {
                    // The row handle is translated to a data-source index because sorting or
                    // filtering makes the visible position differ from the list position.
                    var line = ((ProductionOrder)this.MainObject).ProductionOrderBOMs.Objects[
                        this.gvMaterials.GetDataSourceRowIndex(this.gvMaterials.FocusedRowHandle)];

                    // Collects the substitute records whose base item is this line's item.
                    var itemLlistBaseId =
                        this.uow.Query<HM_Substitutes>().Where(c => c.IdTwBase == line.Item.HMID).ToList();
                    // Takes the first receipt BOM line with the same item. If there is none, the
                    // button is disabled below.
                    var rbom = line.Order.Receipt.ProductionReceiptBOMs
                        .Where(v => v.Item.HMID == line.Item.HMID).FirstOrDefault();
                    if (rbom!=null)
                    {
                        // Loads the exclusion records for that receipt line whose `IsExcluded`
                        // flag is false. These are passed along with the substitutes to decide
                        // which substitutes remain.
                        var optAlists = this.uow.Query<ProductionSubstituteExclusions>()
                            .Where(c => c.ReceiptBomLineId == rbom.ID && !c.IsExcluded).ToList();
                        var itemNotExclude = this.GetSubstitutesNotExcluded(itemLlistBaseId, rbom, optAlists);
                        // For example, if two substitutes are found but none survives
                        // `GetSubstitutesNotExcluded`, `Any()` is false and the button is
                        // disabled.
                        if (itemLlistBaseId != null && itemNotExclude.Any())
                        {
                            var bBmaterialchange = (BarButtonItem)BarMenuManager.GetMenuItem(ref this.BarBOM, ButtonID.FrmProdOrder_ReplaceSubstitute);
                            bBmaterialchange.Enabled = true;
                            bBmaterialchange.Refresh();
                        }
                        else
                        {
                            var bBmaterialchange = (BarButtonItem)BarMenuManager.GetMenuItem(ref this.BarBOM, ButtonID.FrmProdOrder_ReplaceSubstitute);
                            bBmaterialchange.Enabled = false;
                            bBmaterialchange.Refresh();
                        }
                    }
                    else
                    {
                        var bBmaterialchange = (BarButtonItem)BarMenuManager.GetMenuItem(ref this.BarBOM, ButtonID.FrmProdOrder_ReplaceSubstitute);
                        bBmaterialchange.Enabled = false;
                        bBmaterialchange.Refresh();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the delete button of a grid lookup editor by clearing its value.
        /// </summary>
        public void LookupEditButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                ((BaseEdit)sender).EditValue = null;
                // `PostEditor` pushes the cleared value into the grid row at once. If the sender's
                // parent is not a `GridControl`, the cast throws and is ignored, which leaves only
                // the editor value cleared.
                try
                {
                    ((GridControl)((LookUpEdit)sender).Parent).DefaultView.PostEditor();
                }
                catch
                {
                }
            }
        }
    }
}
