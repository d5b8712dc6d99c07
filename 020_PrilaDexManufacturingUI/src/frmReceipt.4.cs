/*
 * Binds the receipt header editors to properties of MainObject and fills each lookup editor with
 * its source list, key field and display field. Enum-backed lookups get Key/Value lists with a
 * single untitled Value column. Some fields depend on the current state: schedule fields need the
 * licence, and unit-price editing needs a user permission. The method reads MainObject and uow
 * while it runs, so both must already be set. It also attaches handlers with +=, so each call adds
 * another copy of each one.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using PrilaDex.Common;
using PrilaDex.Common.Business;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Models;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.ViewModels;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources.Properties;
using PrilaDex.Manufacturing.UI.BackendLogic.PromoShow;
using PrilaDex.Manufacturing.UI.HelperModules;
using PrilaDex.Manufacturing.UI.Templates;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Modules.Forte.Manufacturing;
using InventorySites = PrilaDex.Manufacturing.Core.Business.ProductionSites;
using UoMs = PrilaDex.Manufacturing.Core.Business.ProductionUoM;
using UnitOfMesaureModel = PrilaDex.Manufacturing.Core.Business.ProductionTimeUoM;
using Departments = PrilaDex.Manufacturing.Core.Business.ProductionDepartment;

namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmReceipt : UIBaseDoc
    {
        public void BindHeader()
        {
            // Item code and name are bound as read-only even when the receipt is new, so they only
            // display the item's values.
            BindControl(txtCode, nameof(MainObject.ItemCode), ControlState.DisabledInListEvenInNew,
                NumericType.DevexFormatValue);
            // Receipt code is the only header field here marked Required.
            BindControl(txtReceiptCode, nameof(MainObject.ReceiptCode), ControlState.Required);
            BindControl(txtReceiptName, nameof(MainObject.ReceiptName));
            BindControl(txtName, nameof(MainObject.ItemName), ControlState.DisabledInListEvenInNew,
                NumericType.DevexFormatValue);
            BindControl(txtComments, nameof(MainObject.Comments));
            // The "!Key" path binds the combo to the key of the referenced site rather than to the
            // site object, which is why ValueMember below is the site ID.
            BindControl(cmbDestSiteID, $"{nameof(MainObject.DestSite)}!Key");
            cmbDestSiteID.Properties.DataSource = Inventory.GetInventorySites(null);
            cmbDestSiteID.Properties.DisplayMember = nameof(InventorySites.Description);
            cmbDestSiteID.Properties.ValueMember = nameof(InventorySites.ID);
            // Fills the site code once from the value bound at this point; a DBNull value, meaning
            // no site is chosen, clears the code.
            if (cmbDestSiteID.EditValue != DBNull.Value)
            {
                textEditDestSiteCode.Text = ((ProductionSites)uow.GetObjectByKey(typeof(ProductionSites), cmbDestSiteID.EditValue)).SiteCode;
            }
            else textEditDestSiteCode.Text = "";
            // Keeps the site code in step with later selections. A null EditValue passes the
            // DBNull check and is looked up as key 0.
            cmbDestSiteID.EditValueChanged += delegate
            {
                if (cmbDestSiteID.EditValue != DBNull.Value)
                {
                    textEditDestSiteCode.Text = ((ProductionSites)uow.GetObjectByKey(typeof(ProductionSites), cmbDestSiteID.EditValue ?? 0)).SiteCode;
                }
                else textEditDestSiteCode.Text = "";
            };
            BindControl(cmbReceiptGroup, nameof(MainObject.ReceiptGroup));
            // The ToList extension on the enum type yields items with Key and Value members,
            // matching the ValueMember and DisplayMember strings set below.
            cmbReceiptGroup.Properties.DataSource = typeof(ReceiptGroup).ToList();
            cmbReceiptGroup.Properties.ValueMember = "Key";
            cmbReceiptGroup.Properties.DisplayMember = "Value";
            // Clears the generated columns and adds one Value column with an empty caption, so the
            // dropdown shows only the display text; the same pattern repeats for the other enum
            // lookups.
            cmbReceiptGroup.Properties.Columns.Clear();
            cmbReceiptGroup.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo
            {
                FieldName = "Value",
                Caption = "",
                Width = 200
            });
            // Parent-receipt delay fields are bound only under the schedule licence; without it
            // their layout items are hidden and the editors stay unbound.
            if (Licence.IsScheduleRegistered)
            {
                BindControl(cmbParentReceiptDelayType, nameof(MainObject.ParentReceiptDelayType));
                cmbParentReceiptDelayType.Properties.DataSource = typeof(OperationRelationType).ToList();
                cmbParentReceiptDelayType.Properties.ValueMember = "Key";
                cmbParentReceiptDelayType.Properties.DisplayMember = "Value";
                cmbParentReceiptDelayType.Properties.Columns.Clear();
                cmbParentReceiptDelayType.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo
                {
                    FieldName = "Value",
                    Caption = "",
                    Width = 200
                });
                BindControl(txtParentReceiptDelay, nameof(MainObject.ParentReceiptDelay), ControlState.Normal, NumericType.Normal);
                // Mask "n0" keeps the delay a whole number, for example 2.7 is not accepted as a
                // fraction.
                txtParentReceiptDelay.Properties.EditMask = "n0";
                txtParentReceiptDelay.Properties.DisplayFormat.FormatString = "n0";
            }
            else
            {
                layoutControlItemParentReceiptDelayType.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItemParentReceiptDelay.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            // The unit of measure is stored by UoMCode, not by an ID, and is read-only.
            BindControl(cmbUoM, nameof(MainObject.UoM), ControlState.DisabledInListEvenInNew);
            cmbUoM.Properties.DataSource = Inventory.GetUoMs(null);
            cmbUoM.Properties.ValueMember = nameof(UoMs.UoMCode);
            cmbUoM.Properties.DisplayMember = nameof(UoMs.Name);
            BindControl(txtWorkhours, nameof(MainObject.Workhours), ControlState.Normal, NumericType.Normal);
            // The mask needs at least one integer digit and two decimals and allows up to five, so
            // 1.5 displays as 1.50. Hiding placeholders keeps unused digit positions blank.
            txtWorkhours.Properties.Mask.EditMask = "####0.00###";
            txtWorkhours.Properties.UseMaskAsDisplayFormat = true;
            txtWorkhours.Properties.Mask.ShowPlaceHolders = false;
            BindControl(cmbWorkUnit, nameof(MainObject.WorkUnit));
            cmbWorkUnit.Properties.DataSource = Manufacture.GetTimeUoMs();
            cmbWorkUnit.Properties.ValueMember = nameof(UnitOfMesaureModel.UoM);
            cmbWorkUnit.Properties.DisplayMember = nameof(UnitOfMesaureModel.Description);
            BindControl(cmbPriceCalculateType, nameof(MainObject.PriceCalculateType));
            cmbPriceCalculateType.Properties.DataSource = typeof(PriceCalculateType).ToList();
            cmbPriceCalculateType.Properties.ValueMember = "Key";
            cmbPriceCalculateType.Properties.DisplayMember = "Value";
            cmbPriceCalculateType.Properties.Columns.Clear();
            cmbPriceCalculateType.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo
            {
                FieldName = "Value",
                Caption = "",
                Width = 300
            });
            // Both branches bind the unit price, so it is always visible; only users holding this
            // permission can edit it.
            if (HelperPermissions.CheckPermission(Session.UserId, "ProductionReceiptUnitPrice"))
            {
                BindControl(txtUnitPrice, nameof(MainObject.UnitPrice), ControlState.Normal, NumericType.Normal);
            }
            else
            {
                BindControl(txtUnitPrice, nameof(MainObject.UnitPrice), ControlState.DisabledInListEvenInNew, NumericType.Normal);
            }

            BindControl(cmbMaterialFlushMethod, nameof(MainObject.MaterialFlushMethod));
            cmbMaterialFlushMethod.Properties.DataSource = typeof(MaterialFlushMethod).ToList();
            cmbMaterialFlushMethod.Properties.ValueMember = "Key";
            cmbMaterialFlushMethod.Properties.DisplayMember = "Value";
            cmbMaterialFlushMethod.Properties.Columns.Clear();
            cmbMaterialFlushMethod.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo
            {
                FieldName = "Value",
                Caption = "",
                Width = 300
            });

            BindControl(cmbDepartmentID, $"{nameof(MainObject.Department)}!Key");
            cmbDepartmentID.Properties.DataSource = Manufacture.GetDepartments(null);
            cmbDepartmentID.Properties.ValueMember = nameof(Departments.ID);
            cmbDepartmentID.Properties.DisplayMember = nameof(Departments.Name);

            // The department lookup's buttons go to the form's shared LookupEditButtonClick
            // handler.
            cmbDepartmentID.ButtonClick += this.LookupEditButtonClick;

            BindControl(cmbPicture, nameof(MainObject.Picture));
            BindControl(txtCreatedBy, nameof(MainObject.CreatedBy), ControlState.DisabledInListEvenInNew, NumericType.DevexFormatValue);
            BindControl(txtModifiedBy, nameof(MainObject.ModifiedBy), ControlState.DisabledInListEvenInNew, NumericType.DevexFormatValue);
            BindControl(txtRevision, nameof(MainObject.Revision), ControlState.DisabledInListEvenInNew, NumericType.DevexFormatValueInt);
            BindControl(dtCreateDate, nameof(MainObject.CreateDate), ControlState.DisabledInListEvenInNew, NumericType.DevexFormatValue);
            BindControl(dtModifiedDate, nameof(MainObject.ModifiedDate), ControlState.DisabledInListEvenInNew, NumericType.DevexFormatValue);

            // Status is shown from the ReceiptStatus list but cannot be edited here.
            BindControl(cmdReceiptStatus, nameof(MainObject.Status), ControlState.DisabledInListEvenInNew, NumericType.DevexFormatValue);
            cmdReceiptStatus.Properties.DataSource = typeof(ReceiptStatus).ToList();
            cmdReceiptStatus.Properties.ValueMember = "Key";
            cmdReceiptStatus.Properties.DisplayMember = "Value";
            cmdReceiptStatus.Properties.Columns.Clear();
            cmdReceiptStatus.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo
            {
                FieldName = "Value",
                Caption = "",
                Width = 100
            });

            BindControl(cmbQTYPrecision, nameof(MainObject.QTYPrecision));
            cmbQTYPrecision.Properties.DataSource = typeof(QuantityPrecision).ToList();
            cmbQTYPrecision.Properties.ValueMember = "Key";
            cmbQTYPrecision.Properties.DisplayMember = "Value";
            cmbQTYPrecision.Properties.Columns.Clear();
            cmbQTYPrecision.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo
            {
                FieldName = "Value",
                Caption = "",
                Width = 100
            });
            // EditValueChanging runs before the new precision is committed, so the quantity mask
            // and the stored quantity are adjusted together. For example, switching to precision 2
            // turns mask into "n2" and rounds 3.14159 to 3.14. The cast requires NewValue to unbox
            // as an int.
            cmbQTYPrecision.EditValueChanging += (sender, e) =>
            {
                txtQTYToMake.Properties.EditMask = $"n{(int)e.NewValue}";
                txtQTYToMake.Properties.Precision = (int)e.NewValue;

                MainObject.QTYToMake = Math.Round(MainObject.QTYToMake, (int)e.NewValue);
            };

            BindControl(txtCharge, nameof(MainObject.Charge), ControlState.Normal, NumericType.Normal);
            BindControl(txtLotSize, nameof(MainObject.LotSize), ControlState.Normal, NumericType.Normal);

            // These paths go through the related Item, so they show the item's own unit settings
            // read-only.
            BindControl(textEditUoMDefault, "Item.UoMDef", ControlState.DisabledInListEvenInNew);
            BindControl(textEditUoMAdd1, "Item.UoMAdd1", ControlState.DisabledInListEvenInNew);
            BindControl(textEditUoMAdd2, "Item.UoMAdd2", ControlState.DisabledInListEvenInNew);

            // Checks the box matching the stored selection. Any value outside the three named
            // cases clears all three boxes.
            switch ((UoMDefaultSelected)MainObject.UoMSelected)
            {
                case UoMDefaultSelected.Additional1:
                    checkEditUoMAdd1.CheckState = CheckState.Checked;
                    break;
                case UoMDefaultSelected.Additional2:
                    checkEditUoMAdd2.CheckState = CheckState.Checked;
                    break;
                case UoMDefaultSelected.Default:
                    checkEditUoMDefault.CheckState = CheckState.Checked;
                    break;
                default:
                    checkEditUoMAdd1.CheckState = CheckState.Unchecked;
                    checkEditUoMAdd2.CheckState = CheckState.Unchecked;
                    checkEditUoMDefault.CheckState = CheckState.Unchecked;
                    break;
            }

            // The handlers are attached only after the initial check state is set, so setting that
            // state above does not trigger them; they run only for the user's later changes.
            checkEditUoMAdd1.CheckedChanged += CheckEditUoMAdd1_CheckedChanged;
            checkEditUoMAdd2.CheckedChanged += CheckEditUoMAdd2_CheckedChanged;
            checkEditUoMDefault.CheckedChanged += CheckEditUoMDefault_CheckedChanged;

            BindControl(textEditUoMAdd1Converter, "Item.UoMAdd1Converter", ControlState.DisabledInListEvenInNew, NumericType.Normal);
            BindControl(textEditUoMAdd2Converter, "Item.UoMAdd2Converter", ControlState.DisabledInListEvenInNew, NumericType.Normal);
            BindControl(textEditUoMRegister, "Item.UoM", ControlState.DisabledInListEvenInNew, NumericType.DevexFormatValue);

            // The register unit is read once at this point. When it is empty the labels get a
            // single space instead.
            labelItemUoMRegistert1.Text = string.IsNullOrEmpty(textEditUoMRegister.Text) ? " " : textEditUoMRegister.Text;
            labelItemUoMRegistert2.Text = string.IsNullOrEmpty(textEditUoMRegister.Text) ? " " : textEditUoMRegister.Text;

            BindControl(txtQTYToMake, nameof(MainObject.QTYToMake), ControlState.Normal, NumericType.Normal);
            // The initial quantity mask follows the current precision; precision 3 gives "n3" and
            // three decimal places.
            txtQTYToMake.Properties.EditMask = $"n{(int)MainObject.QTYPrecision}";
            txtQTYToMake.Properties.Precision = (int)MainObject.QTYPrecision;
            // Before a new quantity is accepted, the BOM total (item value times quantity to make)
            // is computed. When that computation completes, the edit is accepted. When it throws,
            // the old and new values are parsed with dots replaced by commas. A smaller new value
            // is accepted; an equal or larger one shows a message and cancels the edit. For
            // example, with old 10, the value 5 is kept and 20 is refused. If either value fails
            // to parse, the edit goes through unchanged.
            txtQTYToMake.EditValueChanging += (sender, e) =>
            {
                try
                {
                    var summ = MainObject.ProductionReceiptBOMs.Sum(x => x.ItemValue * x.Receipt.QTYToMake);
                }
                catch (Exception)
                {
                    if (decimal.TryParse(e.OldValue?.ToString().Replace(".", ","), out decimal oldv) && decimal.TryParse(e.NewValue?.ToString().Replace(".", ","), out decimal newv))
                    {
                        if (newv < oldv) e.Cancel = false;
                        else
                        {
                            XtraMessageBox.Show("Ilość kalkulowana jest za duża");
                            e.Cancel = true;
                        }
                    }
                }
            };
            // The materials total is bound without a state or numeric type, and only its display
            // format is set, to two decimals.
            BindControl(txtSumMaterials, nameof(MainObject.SummaryStock));
            txtSumMaterials.Properties.DisplayFormat.FormatString = "n2";
            // The remaining cost, time and price totals are bound with the Normal state and
            // numeric type, alongside the margin factor used for the calculated sale price.
            BindControl(txtSumOperation, nameof(MainObject.SummaryOperation), ControlState.Normal, NumericType.Normal);
            BindControl(txtSumCosts, nameof(MainObject.SummaryCostsFlex), ControlState.Normal, NumericType.Normal);
            BindControl(txtSumCostsFixed, nameof(MainObject.SummaryCostsConst), ControlState.Normal, NumericType.Normal);
            BindControl(txtSumTotal, nameof(MainObject.SummaryTotal), ControlState.Normal, NumericType.Normal);
            BindControl(txtUnitCalculatePrice, nameof(MainObject.SimulatedUnitCost), ControlState.Normal, NumericType.Normal);
            BindControl(txtTimeTotal, nameof(MainObject.OperationsTimeTotalHRS), ControlState.Normal, NumericType.Normal);
            BindControl(txtUnitTime, nameof(MainObject.SimulatedUnitTimeHRS), ControlState.Normal, NumericType.Normal);
            BindControl(txtSaleMargin, nameof(MainObject.SalePriceFactor), ControlState.Normal, NumericType.Normal);
            BindControl(txtCalcSalePrice, nameof(MainObject.SimulatedSalePrice), ControlState.Normal, NumericType.Normal);

            // Writes a line to the console once all header bindings are in place.
            Console.WriteLine("Binding header completed");
        }
    }
}
