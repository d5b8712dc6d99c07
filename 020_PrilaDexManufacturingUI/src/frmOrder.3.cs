/*
 * Binds the production order form's header controls to properties of MainObject, read as a
 * ProductionOrder, through BindControl with a ControlState and, for quantities, a NumericType.
 * Whether some controls are bound depends on the schedule licence, the session's schedule
 * settings, and whether the order has a plan or a parent order line. Lookup editors get their
 * lists here: enum key/value pairs or the site and order-type lists, whose ID is the stored value.
 * The destination site code box is filled at bind time and refilled on each site change, and the
 * main product and main order boxes are shown only for orders with a parent order line.
 */
using System.Runtime.CompilerServices;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.UI.UITemplates;
using DevExpress.XtraEditors;
using System;
using DevExpress.XtraGrid.Views.Grid;
using Symfonia.Common.Reports;
using PrilaDex.Manufacturing.Core;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraRichEdit;

using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraNavBar;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.UI.Reports.Inventory;
using Symfonia.Common.Reports.Base;

namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmOrder : UIBaseDoc
    {
        #region BindHeader

        public void BindHeader()
        {
            BindControl(txtHeaderItemCode, "ItemCode");
            BindControl(txtHeaderItemName, "ItemName");
            BindControl(txtHeaderReceiptCode, "ReceiptCode");
            BindControl(txtFullNumber, "DocNumber");
            // Comments is passed ControlState.Write, while the identity and creation fields above
            // take BindControl's default state.
            BindControl(txtComments, "Comments", ControlState.Write);
            BindControl(dtCreateDate, "CreateDate");
            BindControl(txtCreatedBy, "CreatedBy");
         
          

            // Without a registered schedule licence, the start and stop date editors are left
            // unbound and their layout items are hidden with LayoutVisibility.Never.
            if (Licence.IsScheduleRegistered)
            {
                BindControl(dtDateStart, "DateStart");
                BindControl(dtDateStop, "DateStop");
         
            }
            else
            {
                layoutControlItemDateStart.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItemDateStop.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            // The due date is bound writable only when scheduling is turned off in the session's
            // schedule settings; with scheduling on, it uses the default state.
            if (Globals.BISession.Parameters.ScheduleSettings.EnableSchedule)
            {
                BindControl(dtDueDate, "DueDate");
            }
            else
            {
                BindControl(dtDueDate, "DueDate", ControlState.Write);
            }

            BindControl(dpPeriod, "Period", ControlState.Write);
            // The planned, produced and lot size totals are bound Disable, but the rejected
            // quantity is bound Write, so it is the one quantity here the user can enter.
            BindControl(txtHeaderQTYAll, "QTYAll",ControlState.Disable,NumericType.Qty);
            BindControl(txtHeaderQTYPlaned, "QTYPlanned", ControlState.Disable, NumericType.Qty);
            BindControl(txtHeaderQTYProduced, "QTYProduced", ControlState.Disable, NumericType.Qty);
            BindControl(txtHeaderQTYTrash, "QTYRejected", ControlState.Write, NumericType.Qty);
            BindControl(txtLotSize, "LotSize", ControlState.Disable, NumericType.Qty);
            BindControl(textHeaderUoM, "Item.UoM");

            // The plan number and parent order number boxes are bound only when the order has a
            // Plan or ParentOrderLine, so they stay unbound otherwise.
            if ((MainObject as ProductionOrder).Plan != null)
            {
                BindControl(txtPlanningID, "PlanNumber", ControlState.Write);
            }

            if ((MainObject as ProductionOrder).ParentOrderLine != null)
            {
                BindControl(txtParentOrderLineID, "ParentOrderNumber", ControlState.Write);
            }
            #region Production order Settings

            // Each enum lookup follows the same pattern: EnumHelper.ToList supplies pairs, Key is
            // stored in the bound property and Value is shown, and the columns are cleared so the
            // dropdown lists one caption-less Value column.
            BindControl(cmbPriceCalculateType, "PriceCalculateType");
            cmbPriceCalculateType.Properties.DataSource = (EnumHelper.ToList(typeof(PriceCalculateType)));
            cmbPriceCalculateType.Properties.ValueMember = "Key";                       
            cmbPriceCalculateType.Properties.DisplayMember = "Value";
            cmbPriceCalculateType.Properties.Columns.Clear();
            cmbPriceCalculateType.Properties.Columns.Add(new LookUpColumnInfo() { FieldName = "Value", Caption = "", Width = 300 });

            BindControl(cmbPriority, "Priority");
            cmbPriority.Properties.DataSource = (EnumHelper.ToList(typeof(PlanningPriority)));
            cmbPriority.Properties.ValueMember = "Key";                       
            cmbPriority.Properties.DisplayMember = "Value";
            cmbPriority.Properties.Columns.Clear();
            cmbPriority.Properties.Columns.Add(new LookUpColumnInfo() { FieldName = "Value", Caption = "", Width = 300 });

            BindControl(cmbMaterialFlushMethod, "MaterialFlushMethod");
            cmbMaterialFlushMethod.Properties.DataSource = (EnumHelper.ToList(typeof(MaterialFlushMethod)));
            cmbMaterialFlushMethod.Properties.ValueMember = "Key";                       
            cmbMaterialFlushMethod.Properties.DisplayMember = "Value";
            cmbMaterialFlushMethod.Properties.Columns.Clear();
            cmbMaterialFlushMethod.Properties.Columns.Add(new LookUpColumnInfo() { FieldName = "Value", Caption = "", Width = 200 });

            #endregion
            #region WareHouses

            // "DestSite!Key" binds to the key of the DestSite reference, which matches the ID
            // value member of the site list.
            BindControl(cmbHeaderDestSiteID, "DestSite!Key");
            var productionSite = Inventory.GetInventorySites(null);
            cmbHeaderDestSiteID.Properties.DataSource = productionSite;
            cmbHeaderDestSiteID.Properties.DisplayMember = "Description";
            cmbHeaderDestSiteID.Properties.ValueMember = "ID";
            // The code box is set once here because the EditValueChanged handler below is attached
            // after binding and only reacts to later changes; DBNull means no site is chosen and
            // leaves the code empty.
            if (cmbHeaderDestSiteID.EditValue != DBNull.Value)
            {
                textEditDestSiteCode.Text = ((ProductionSites)uow.GetObjectByKey(typeof(ProductionSites), cmbHeaderDestSiteID.EditValue))
                    .SiteCode;
            }
            else
            {
                textEditDestSiteCode.Text = "";
            }

            // On every change the site is fetched again from uow by its key, so the code box
            // always shows the SiteCode of the selected ProductionSites record.
            cmbHeaderDestSiteID.EditValueChanged += (o, args) =>
            {
                if (cmbHeaderDestSiteID.EditValue != DBNull.Value)
                {
                    textEditDestSiteCode.Text = ((ProductionSites)uow.GetObjectByKey(typeof(ProductionSites), cmbHeaderDestSiteID.EditValue))
                        .SiteCode;
                }
                else
                {
                    textEditDestSiteCode.Text = "";
                }
            };

            #endregion

            #region Order Type

            // Order types use the same key binding as the site, with
            // Manufacture.GetProductionOrderTypes(null) as the list.
            BindControl(cmbOrderType, "OrderType!Key");
            var ProductionOrderTypes = Manufacture.GetProductionOrderTypes(null);
            cmbOrderType.Properties.DataSource = ProductionOrderTypes;
            cmbOrderType.Properties.DisplayMember = "Description";
            cmbOrderType.Properties.ValueMember = "ID";

            #endregion

            #region CmbStatus

            BindControl(cmbMFOrderStatus, "OrderStatus");
            cmbMFOrderStatus.Properties.DataSource = (EnumHelper.ToList(typeof(ProductionOrderStatus)));
            cmbMFOrderStatus.Properties.ValueMember = "Key";                       
            cmbMFOrderStatus.Properties.DisplayMember = "Value";
            cmbMFOrderStatus.Properties.Columns.Clear();
            cmbMFOrderStatus.Properties.Columns.Add(new LookUpColumnInfo() {FieldName = "Value", Caption = "", Width = 300});

            #endregion

            #region MainProduct && MainOrder

            // The main product and main order are filled only for orders that come from a parent
            // order line and whose PlanDetail has a MasterProduct; the main order is the order
            // found through the master product's ID, and both boxes are made read-only.
            if ((MainObject as ProductionOrder).ParentOrderLine != null)
            {
                if ((MainObject as ProductionOrder).PlanDetail != null &&
                    (MainObject as ProductionOrder).PlanDetail.MasterProduct != null)
                {
                    txtMainProduct.EditValue = (MainObject as ProductionOrder).PlanDetail.MasterProduct.Item.ItemCode;
                    txtMainProduct.Properties.ReadOnly = true;
                    txtMainOrder.EditValue =
                        Orders.GetOrderByPlanDetailID(uow, (MainObject as ProductionOrder).PlanDetail.MasterProduct.ID)
                            .DocNumber;
                    txtMainOrder.Properties.ReadOnly = true;
                    txtMainOrder.ButtonClick += TxtMainOrder_ButtonClick;
                }

                // The parent order line button handler is attached for every order with a parent
                // line, even when no master product was found above.
                txtParentOrderLineID.ButtonClick += TxtParentOrderLineID_ButtonClick;
            }
            else
            {
                // For orders without a parent order line, both main fields are hidden rather than
                // left empty.
                txtMainProduct.Visible = false;
                txtMainOrder.Visible = false;
            }

            #endregion

        }

        #endregion
    }
}
