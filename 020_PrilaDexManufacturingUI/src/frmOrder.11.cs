/*
 * Event handlers and helpers for the production order form: buttons that open the linked plan,
 * Receipt or parent order, picking deliveries for a material line, display text for operation
 * lookups, renumbering of operations and materials, a scripting dialog, and filtering substitutes
 * against their exclusion records. Most members cast MainObject to ProductionOrder and read or
 * change it directly, so they expect the form to hold an order. The go-to-plan and go-to-Receipt
 * handlers first call a permission method that returns null when access is allowed or a message
 * otherwise. Only on null do they call SwitchForm, passing the target object's ID as the only
 * string argument.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Xpo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization;
using PrilaDex.Manufacturing.Api.Reports;
using PrilaDex.Manufacturing.Core;
using static PrilaDex.Manufacturing.Core.Globals;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Business.Commodities;
using PrilaDex.Manufacturing.Core.Business.InventoryHandling;
using PrilaDex.Manufacturing.Core.Business.PlanHelpers;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.UI.Extensions;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UIBase;
using PrilaDex.Common.Platform.Scripting.Base.ViewModel;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using PrilaDex.Manufacturing.Core.Models.Edi;
using System.Linq;
using System.Windows;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmOrder : UIBaseDoc
    {
        /// <summary>
        /// Builds the list of substitutes that may be used for a Receipt BOM line. It keeps the
        /// exclusion record of each substitute that has one and is not excluded. Each substitute
        /// without a record gets a new, non-excluded record. The result follows the order of
        /// hmSubstituteses.
        /// </summary>
        public List<PrilaDex.Manufacturing.Core.Business.ProductionSubstituteExclusions> GetSubstitutesNotExcluded(
          List<HM_Substitutes> hmSubstituteses,
          ProductionReceiptBOM receiptLine,
          List<ProductionSubstituteExclusions> exclusions)
        {
            List<PrilaDex.Manufacturing.Core.Business.ProductionSubstituteExclusions> substituteExclusionsList = new List<PrilaDex.Manufacturing.Core.Business.ProductionSubstituteExclusions>();
            foreach (HM_Substitutes substitute in hmSubstituteses)
            {
                // A record is matched when its Id equals the substitute's Id; only the first match
                // counts.
                PrilaDex.Manufacturing.Core.Business.ProductionSubstituteExclusions substituteExclusions = exclusions.Where<PrilaDex.Manufacturing.Core.Business.ProductionSubstituteExclusions>((Func<PrilaDex.Manufacturing.Core.Business.ProductionSubstituteExclusions, bool>)(x => x.Id == substitute.Id)).FirstOrDefault<PrilaDex.Manufacturing.Core.Business.ProductionSubstituteExclusions>();
                if (substituteExclusions != null)
                {
                    // A matched record marked IsExcluded drops that substitute from the result.
                    if (!substituteExclusions.IsExcluded)
                        substituteExclusionsList.Add(substituteExclusions);
                }
                else
                {
                    // Example: substitutes A, B and C, with records A (excluded) and B (not
                    // excluded), give B's record plus a new record for C. The new record is
                    // created in its own Session and is tied to the substitute and to receipt line
                    // ID.
                    using (Session session = new Session())
                    {
                        ProductionSubstituteExclusions exclusion = new ProductionSubstituteExclusions(session);
                        exclusion.IsExcluded = false;
                        exclusion.ReceiptBomLineId = receiptLine.ID;
                        exclusion.SubstituteId = substitute.Id;
                        substituteExclusionsList.Add(exclusion);
                    }
                }
            }
            return substituteExclusionsList;
        }

        /// <summary>
        /// Opens the script editor for production order scripts as a modal window. Script is
        /// replaced only when the window leaves a compiled script behind.
        /// </summary>
        public void ShowScriptingWindow()
        {
            ScriptingViewModel<PrilaDex.Manufacturing.Core.Scripting.IOrderScript> context = new ScriptingViewModel<PrilaDex.Manufacturing.Core.Scripting.IOrderScript>((PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script.ICSharpScriptBuilder)new PrilaDex.Manufacturing.Core.Services.Scripting.Builders.ProductionOrderScriptBuilder());
            ScriptingView scriptingView = new ScriptingView((object)context);
            // The context is set before ShowDialog, which blocks, so the editor sees the current
            // order.
            context.Context = MainObject;
            ((Window)scriptingView).ShowDialog();
            // A null CompiledScript leaves the existing Script unchanged.
            if (context. CompiledScript == null)
                return;
            this.Script = context.CompiledScript;
        }

        public void TxtPlanningID_ButtonClick(
          object sender,
          DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Clicks on an order that has no plan are ignored without a message.
            if (((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).Plan != null)
            {
                // An empty or null result means access is allowed; anything else is shown to the
                // user as is.
                string allowedToUseGoToPlanButton = IsUserAllowedToUseGoToPlanButton();
                if (!string.IsNullOrEmpty(allowedToUseGoToPlanButton))
                    XtraMessageBox.Show(allowedToUseGoToPlanButton);
                else
                    UIGlobals.ManufactureMain.SwitchForm(typeof(frmPlanning), new string[1]
                    { ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).Plan.ID.ToString() });
            }
        }
        
        /// <summary>
        /// Returns null if the user may open the order's Receipt, or a message to display. Admins
        /// pass without further checks, and other users need the operation that matches the
        /// Receipt's group. They also need the Receipt's department, when set, in their department
        /// list.
        /// </summary>
        public string IsUserAllowedToUseGoToReceiptButton()
        {
            PrilaDex.Manufacturing.Core.Business.ProductionOrder mainObject = this.MainObject as PrilaDex.Manufacturing.Core.Business.ProductionOrder;
            if (mainObject == null)
                return "Zlecenie jest puste";
            // Admins skip both the operation check and the department check.
            if (BISession.UserInfo.CurrentUserData.IsAdmin)
                return (string)null;
            IOperation operation;
            bool accessGranted = false;
            // The group chooses which operation code is checked. A group outside these three
            // leaves accessGranted false, so the user is refused.
            if (mainObject.Receipt.ReceiptGroup == ReceiptGroup.Products)
            {
                FEKOperations.GetOperation(Module.Defs.ModuleCode + "RECEIPT_LIST_PRODUCTS", out operation);
                // If the operation code is not found, accessGranted stays false and the generic
                // refusal is returned.
                if (operation !=null)
                    FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out accessGranted, new Symfonia.Common.Defs.IIdentifier[1]
                  { operation.Id });
            }
            else if (mainObject.Receipt.ReceiptGroup == ReceiptGroup.SemiProducts)
            {
                FEKOperations.GetOperation(Module.Defs.ModuleCode + "RECEIPT_LIST_SEMIPRODUCTS", out operation);
                if (operation != null)
                    FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out accessGranted, new Symfonia.Common.Defs.IIdentifier[1]
                  { operation.Id });
            }
            else if (mainObject.Receipt.ReceiptGroup == ReceiptGroup.AllGroups)
            {
                FEKOperations.GetOperation(Module.Defs.ModuleCode + "RECEIPT_LIST_ALL", out operation);
                if (operation != null)
                    FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out accessGranted, new Symfonia.Common.Defs.IIdentifier[1]
                  { operation.Id });
            }
            // The department message takes priority only when the operation check passed. For
            // example, granted access with department 7 missing from the user's list gives the
            // department message. Refused access gives the generic message whatever the
            // department.
            return accessGranted && mainObject.Receipt.Department != null && !BISession.UserInfo.CurrentUserData.DepartmentIDList.Contains(mainObject.Receipt.Department.ID) ? "Brak uprawnień do wydziału" : (!accessGranted ? "Brak uprawnień" : (string)null);
        }

        /// <summary>
        /// Returns null if the user may open the order's plan, or a message to display. The checks
        /// follow the same pattern as the Receipt check but use a single operation code.
        /// </summary>
        public string IsUserAllowedToUseGoToPlanButton()
        {
            PrilaDex.Manufacturing.Core.Business.ProductionOrder mainObject = this.MainObject as PrilaDex.Manufacturing.Core.Business.ProductionOrder;
            if (mainObject == null)
                return "Zlecenie jest puste";
            // A missing plan is reported before the admin bypass, so admins also get this message.
            if (mainObject.Plan == null)
                return "Zlecenie nie jest powiązane z planem";
            if (BISession.UserInfo.CurrentUserData.IsAdmin)
                return (string)null;
            IOperation operation;
            bool accessGranted = false;
            FEKOperations.GetOperation(Module.Defs.ModuleCode + "PLANNING_LIST", out operation);
            if (operation != null)
                FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out accessGranted, new Symfonia.Common.Defs.IIdentifier[1]
              { operation.Id });
            // When the plan type or its department is null, the department check is skipped and
            // only the operation check decides.
            return accessGranted && (mainObject.Plan.PlanType?.Department != null) && !BISession.UserInfo.CurrentUserData.DepartmentIDList.Contains(mainObject.Plan.PlanType.Department.ID) ? "Brak uprawnień do wydziału" : (!accessGranted ? "Brak uprawnień" : (string)null);
        }

        public void TxtHeaderReceiptCode_ButtonClick(
          object sender,
          DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Opens the Receipt form on the order's Receipt after the permission check; orders
            // without a Receipt do nothing.
            if (((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).Receipt != null)
            {
                string allowedToUseGoToReceiptButton = IsUserAllowedToUseGoToReceiptButton();
                if (!string.IsNullOrEmpty(allowedToUseGoToReceiptButton))
                    XtraMessageBox.Show(allowedToUseGoToReceiptButton);
                else
                    UIGlobals.ManufactureMain.SwitchForm(typeof(frmReceipt), new string[1]
                    { ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).Receipt.ID.ToString() });
            }
        }

        public void TxtParentOrderLineID_ButtonClick(
          object sender,
          DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Opens another instance of this order form showing the order that owns the parent
            // order line.
            if (((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ParentOrderLine == null)
                return;
            UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new string[1]
              { ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ParentOrderLine.Order.ID.ToString() });
        }

        public void TxtMainOrder_ButtonClick(
          object sender,
          DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Returns early only when ParentOrderLine is null. The target order is then looked up
            // through uow from the ID of PlanDetail.MasterProduct.
            if (((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ParentOrderLine == null)
                return;
            UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new string[1]
                 { PrilaDex.Manufacturing.Core.Services.Orders.GetOrderByPlanDetailID(uow, ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).PlanDetail.MasterProduct.ID).ID.ToString() });
        }

        public void AdditionalFieldsGroup_Click(object sender, EventArgs e)
        {
            // Clicking the group toggles it. A caption on top means expanded, so the click
            // collapses it and moves the caption left; the next click restores both.
            LayoutControlGroup controlGroup = sender as LayoutControlGroup;
            if (controlGroup.TextLocation == DevExpress.Utils.Locations.Top)
            {
                ((BaseLayoutItem)controlGroup).TextLocation = DevExpress.Utils.Locations.Left;
                ((BaseLayoutItem)controlGroup).Expanded = false;
            }
            else
            {
                ((BaseLayoutItem)controlGroup).TextLocation = DevExpress.Utils.Locations.Top;
                ((BaseLayoutItem)controlGroup).Expanded = true;
            }
        }

        public void ClearButton_Click(object sender, EventArgs e)
        {
            // Clears one of the two additional combo values, chosen by the button's Tag text.
            // Senders that are not a ClearButton are ignored.
            ClearButton clearButton = sender as ClearButton;
            if (clearButton == null)
                return;
            // Any exception in this block, for example one raised by a null Tag, is swallowed and
            // the click has no effect.
            try
            {
                if (((EditorButton)clearButton).Tag.ToString() == "cmb1")
                    ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).AdditionalCmbValue1 = "";
                if (((EditorButton)clearButton).Tag.ToString() == "cmb2")
                    ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).AdditionalCmbValue2 = "";
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the user pick stock deliveries for the material line focused in the materials grid.
        /// Rows that are not ProductionOrderBOM are ignored.
        /// </summary>
        public void EditorButton_Click(object sender, EventArgs e)
        {
            var item = (object)gvMaterials.GetFocusedRow();
            if (!(item is ProductionOrderBOM line))
                return;
            // The order must be in Normal state. While it is being edited the user is told to
            // finish editing and nothing else happens.
            if (base.ObjectState != ObjectState.Normal)
            {
                XtraMessageBox.Show("Zlecenie w trybie edycji. Zakończ edycję i spróbuj ponownie.", "Uwaga", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            if (sender is ButtonEdit buttonEdit && buttonEdit.Parent is GridControl)
            {
                var num = default(decimal);
                // A null or empty editor value becomes zero. Other text goes through
                // decimal.Parse, so non-numeric text throws here.
                if (buttonEdit.EditValue != null)
                    num = buttonEdit.EditValue.ToString() != string.Empty ? decimal.Parse(((object)buttonEdit.EditValue).ToString()) : Decimal.Zero;
                // The dialog starts from the line's current deliveries, so earlier choices are
                // shown again.
                frmSelectDeliveryRibbon selectDeliveryRibbon = new frmSelectDeliveryRibbon(line, 2, num, null);
                selectDeliveryRibbon.deliveries = line.ProductionInventoryDeliveries;
                if (selectDeliveryRibbon.ShowDialog() == System.Windows.Forms.DialogResult.OK && selectDeliveryRibbon.deliveries != null && selectDeliveryRibbon.deliveries.Any())
                {
                    line.ProductionInventoryDeliveries = selectDeliveryRibbon.deliveries;
                    // The required quantity is recalculated from the chosen deliveries. For
                    // example, deliveries with QTYToGet 3 and 2 set QTYRequiredToGet to 5.
                    line.QTYRequiredToGet = line.ProductionInventoryDeliveries.Sum((Func<ProductionInventoryDelivery, Decimal>)(c => c.QTYToGet));
                    gvMaterials.RefreshRow(gvMaterials.FocusedRowHandle);
                }
                else
                {
                    // Cancelling, or confirming with no deliveries, clears the line's deliveries
                    // but leaves QTYRequiredToGet unchanged.
                    line.ProductionInventoryDeliveries = null;
                }
                // Stock documents are refreshed and the state is reset to Normal whatever the
                // dialog result.
                RefreshStockDocs();
                base.ObjectState = ObjectState.Normal;
            }
        }

        public void GvJobs_RowUpdated(object sender, RowObjectEventArgs e)
        {
            // Operations are rebuilt from jobs after a job row changes, but only when the system
            // parameter for filling operations from jobs is on.
            if (!(bool)UIGlobals.GetSystemParameters(PrilaDex.Manufacturing.Module.Defs.ParametersFillOperationsFromJobs))
                return;
            ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).UpdateOperations();
        }

        public void OperationRelationCustomsColumnDisplayText(
          object sender,
          CustomDisplayTextEventArgs e)
        {
            // Only lookup editors with a non-null value get custom text; every other display text
            // is left as it is.
            if (!(sender.GetType() == typeof(RepositoryItemLookUpEdit)) || e.Value == null)
                return;
            PrilaDex.Manufacturing.Core.Business.ProductionOrderOperation dataSourceRowByKeyValue = ((RepositoryItemLookUpEdit)sender).GetDataSourceRowByKeyValue(e.Value) as PrilaDex.Manufacturing.Core.Business.ProductionOrderOperation;
            if (dataSourceRowByKeyValue != null)
            {
                // Example: sequence 20 with code C1 and name Cut displays as "   20 : C1 : Cut",
                // with the sequence padded to five characters so the columns line up.
                e.DisplayText = string.Format("{0} : {1} : {2}", (object)((int)dataSourceRowByKeyValue.OperationSequence).ToString().PadLeft(5, ' '), (object)dataSourceRowByKeyValue.Operation.OperationCode, (object)dataSourceRowByKeyValue.Operation.OperationName);
            }
            else
            {
                // A key that is not in the editor's data source is loaded through uow by key. Its
                // text is then prefixed with the owning order's DocNumber, and nothing changes if
                // the key is not found.
                dataSourceRowByKeyValue = uow.GetObjectByKey<PrilaDex.Manufacturing.Core.Business.ProductionOrderOperation>(e.Value);
                if (dataSourceRowByKeyValue == null)
                    return;
                e.DisplayText = string.Format("{0} : {1} : {2}: {3}", (object)dataSourceRowByKeyValue.Order.DocNumber, (object)((int)dataSourceRowByKeyValue.OperationSequence).ToString().PadLeft(5, ' '), (object)dataSourceRowByKeyValue.Operation.OperationCode, (object)dataSourceRowByKeyValue.Operation.OperationName);
            }
        }

        /// <summary>
        /// Renumbers operations in steps of 10, keeping their current relative order. For example,
        /// sequences 5, 30 and 12 become 5→10, 12→20 and 30→30.
        /// </summary>
        public void RebuildIndexOperation()
        {
            if (((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ProductionOrderOperations == null || !((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ProductionOrderOperations.Any<PrilaDex.Manufacturing.Core.Business.ProductionOrderOperation>())
                return;
            // Numbering starts at 10, which leaves room for inserting operations between existing
            // ones.
            int num = 10;
            foreach (PrilaDex.Manufacturing.Core.Business.ProductionOrderOperation productionOrderOperation in ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ProductionOrderOperations.OrderBy<PrilaDex.Manufacturing.Core.Business.ProductionOrderOperation, int>((Func<PrilaDex.Manufacturing.Core.Business.ProductionOrderOperation, int>)(c => c.OperationSequence)))
            {
                productionOrderOperation.OperationSequence = num;
                num += 10;
            }
        }

        /// <summary>
        /// Renumbers material lines LP as 1, 2, 3 and so on in their current LP order. For example,
        /// LP values 4, 2 and 9 become 2→1, 4→2 and 9→3.
        /// </summary>
        public void RebuildIndexMaterial()
        {
            if (((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ProductionOrderBOMs == null || !((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ProductionOrderBOMs.Any<PrilaDex.Manufacturing.Core.Business.ProductionOrderBOM>())
                return;
            int num = 1;
            foreach (PrilaDex.Manufacturing.Core.Business.ProductionOrderBOM productionOrderBom in ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)MainObject).ProductionOrderBOMs.OrderBy<PrilaDex.Manufacturing.Core.Business.ProductionOrderBOM, int>((Func<PrilaDex.Manufacturing.Core.Business.ProductionOrderBOM, int>)(c => c.LP)))
            {
                productionOrderBom.LP = num;
                ++num;
            }
        }
    }
}
