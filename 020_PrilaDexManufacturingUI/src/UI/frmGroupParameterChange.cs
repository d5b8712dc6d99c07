/*
 * Lets the user pick, for a list of selected product IDs, which parameters to overwrite and with
 * what values, then applies them in one call. Every editor, and every "change" checkbox, is
 * two-way bound to one GroupParameterChangeDetails object, which updates as soon as a property
 * changes. Ticking a change checkbox enables the matching layout item and re-evaluates whether the
 * Change button may be pressed. On Change, the IDs are first checked against products currently
 * being edited elsewhere, and only if none are locked does the service apply the details to all
 * selected products. The lot, serial and reservation checkboxes keep a small set of mutual rules
 * between them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Models;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.UI;

namespace PrilaDex.Manufacturing.UI.UI
{
    public partial class frmGroupParameterChange : XtraForm
    {

        private XPBaseCollection Receipts;
        private XPBaseCollection InventoryItemGroups;

        /// <summary>
        /// Builds the controls only: no details object is created and SetBindings is not called, so
        /// nothing on the form is bound.
        /// </summary>
        public frmGroupParameterChange()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the chosen values and change flags that the service applies to every selected
        /// product; all bindings made in SetBindings point at this instance.
        /// </summary>
        public GroupParameterChangeDetails groupParameterChangeDetails { get; set; }
        List<int> selectedProducts;
        /// <summary>
        /// The details object is created before the bindings and SetBindings runs after
        /// InitializeComponent, because binding needs both the target object and the controls to
        /// exist. The item-group collection must be set first too, since SetBindings uses it as a
        /// data source.
        /// </summary>
        public frmGroupParameterChange(XPBaseCollection inventoryItemGroups, List<int> selectedProducts)
        {
            groupParameterChangeDetails = new GroupParameterChangeDetails();
            InventoryItemGroups = inventoryItemGroups;
            this.selectedProducts = selectedProducts;
            InitializeComponent();
            SetBindings();
        }

        private void btnChange_Click(object sender, System.EventArgs e)
        {
            // The service turns the ID list into one string that both the lock query and,
            // indirectly, the change operate on.
            string ids = GroupParameterChangeService.GenerateListOfIds(this.selectedProducts);
            var list = GroupParameterChangeService.GetLockedProducts(((SessionData)UIGlobals.UISession).DBConnection, ids );
            // Any locked product blocks the whole batch: nothing is changed and the form stays
            // open so the user can retry later.
            if(list.Count()>0)
            {
                // Builds one line per locked product with its code, name and workstation, joined
                // by newlines, so the message shows who is holding each product.
                string listOfActiveProducts = string.Join("\n", list.Select(x => "Kod: '" + x.ProductCode + "' Nazwa: '" + x.ProductName + "' Stanowisko: '" + x.WorkstationID + "'"));
                XtraMessageBox.Show("Nie można zmienić parametrów ponieważ wśród zaznaczonych towarów znajdują się towary w trakcie edycji:\n\n" + listOfActiveProducts, "Zbiorcza zmiana parametrów", MessageBoxButtons.OK, MessageBoxIcon.Stop);

            }
            else
            {
            // An empty or null result means success; any other string is shown as the error text.
            // The form closes in both cases, so a failed run cannot simply be repeated from the
            // same dialog.
            string result =GroupParameterChangeService.GroupChangeParameters(this.selectedProducts, ((SessionData)UIGlobals.UISession).DBConnection, groupParameterChangeDetails);

            if (!string.IsNullOrEmpty(result))
            {
                XtraMessageBox.Show(result, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.Close();
                return;
            }
            XtraMessageBox.Show("Wybrane parametry zostały zmienione", "Zbiorcza zmiana parametrów", MessageBoxButtons.OK, MessageBoxIcon.Information);

            this.Close();
            }

        }

        /// <summary>
        /// Enables Change only when at least one change checkbox is ticked. Every change-handler
        /// calls this, so the button tracks the checkboxes.
        /// </summary>
        private void SetBtnChangeState()
        {
            // The non-short-circuit | reads every checkbox, but the outcome is the same as with
            // ||. For example, with only chkChangeItemGroup ticked the condition is true and the
            // button is enabled. With all twelve unticked it is false.
            if (chkChangeWidth.Checked | chkChangeLength.Checked | chkChangeHeight.Checked | chkChangeVolume.Checked | chkChangeWeight.Checked
                | chkChangeDeliveryDays.Checked | chkChangechkLotNumbersOrSerialNumbers.Checked | chkChangeSequencePattern.Checked | chkChangeQTYPrecision.Checked
                | chkChangeItemGroup.Checked | chkChangechkTraceability.Checked | chkChangeNumerationType.Checked
                )
            {
                btnChange.Enabled = true;
            }
            else
            {
                btnChange.Enabled = false;
            }
        }

        /// <summary>
        /// Same pattern as the other change handlers: the layout item, which holds both the label
        /// and the editor, is enabled only while its checkbox is ticked. The button state is
        /// refreshed, and when ticking, focus moves to the editor so the value can be typed at
        /// once.
        /// </summary>
        private void chkChangeWidth_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemWidth.Enabled = this.chkChangeWidth.Checked;
            SetBtnChangeState();
            if (chkChangeWidth.Checked)
            {
                this.txtWidth.Focus();
            }
        }
        private void chkChangeLength_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemLength.Enabled = this.chkChangeLength.Checked;
            SetBtnChangeState();
            if (chkChangeLength.Checked)
            {
                this.txtLength.Focus();
            }
        }

        private void chkChangeHeight_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemHeight.Enabled = this.chkChangeHeight.Checked;
            SetBtnChangeState();
            if (chkChangeHeight.Checked)
            {
                this.txtHeight.Focus();
            }
        }
        private void chkChangeVolume_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemVolume.Enabled = this.chkChangeVolume.Checked;
            SetBtnChangeState();
            if(chkChangeVolume.Checked)
            {
                this.txtVolume.Focus();
            }
        }

        private void chkChangeWeight_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemWeight.Enabled = this.chkChangeWeight.Checked;
            SetBtnChangeState();
            if(chkChangeWeight.Checked)
            {
                this.txtWeight.Focus();
            }
        }

        private void chkChangeDeliveryDays_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemDeliveryDays.Enabled = this.chkChangeDeliveryDays.Checked;
            SetBtnChangeState();
            if (chkChangeDeliveryDays.Checked)
            {
                this.txtDeliveryDays.Focus();
            }
        }

        /// <summary>
        /// One change checkbox governs three layout items at once: lot numbers, serial numbers and
        /// reservation. These three settings are therefore always changed together as a group.
        /// </summary>
        private void chkChangechkLotNumbers_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemLotNumbers.Enabled = this.chkChangechkLotNumbersOrSerialNumbers.Checked;
            this.layoutControlItemSerialNumbers.Enabled = this.chkChangechkLotNumbersOrSerialNumbers.Checked;
            this.layoutControlItemReservation.Enabled = this.chkChangechkLotNumbersOrSerialNumbers.Checked;

            SetBtnChangeState();
            if (chkChangechkLotNumbersOrSerialNumbers.Checked)
            {
                // Focus goes to the first of the three checkboxes, the lot-number one.
                this.chkLotNumbers.Focus();
            }
        }

        /// <summary>
        /// Enables the traceability checkbox only while its change flag is ticked.
        /// </summary>
        private void chkChangechkTraceability_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlTraceability.Enabled = this.chkChangechkTraceability.Checked;
            SetBtnChangeState();
            if (chkChangechkTraceability.Checked)
            {
                this.chkTraceability.Focus();
            }
        }
        private void chkChangeSequencePattern_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemSequencePattern.Enabled = this.chkChangeSequencePattern.Checked;
            SetBtnChangeState();
            if(chkChangeSequencePattern.Checked)
            {
                this.txtSequencePattern.Focus();
            }
        }

        /// <summary>
        /// Enables the quantity-precision lookup only while its change flag is ticked.
        /// </summary>
        private void chkChangeQTYPrecision_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemQTYPrecision.Enabled = this.chkChangeQTYPrecision.Checked;
            SetBtnChangeState();
            if (chkChangeQTYPrecision.Checked)
            {
                this.cmbQTYPrecision.Focus();
            }
        }

        /// <summary>
        /// Enables the item-group lookup only while its change flag is ticked.
        /// </summary>
        private void chkChangeItemGroup_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemGroup.Enabled = this.chkChangeItemGroup.Checked;
            SetBtnChangeState();
            if (chkChangeItemGroup.Checked)
            {
                this.cmbItemGroup.Focus();
            }

        }

        /// <summary>
        /// Closes without applying anything. Values already pushed into the details object are
        /// simply discarded with the form.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Wires every editor to its property on the details object by property name, so a renamed
        /// property breaks only at run time. It also configures the three lookups. It is public,
        /// but its bindings are added each time it runs, so it belongs to the constructor path.
        /// </summary>
        public void SetBindings()
        {
            BindComboBoxControl(this.cmbQTYPrecision, this.groupParameterChangeDetails, "QTYPrecisionValue");
            BindComboBoxControl(this.cmbNumerationType, this.groupParameterChangeDetails, "NumerationTypeValue");
            BindComboBoxControl(this.cmbItemGroup, this.groupParameterChangeDetails, "ItemGroupValue");

            // With this set, the lookup throws if its EditValue type does not match the type of
            // the ValueMember field. A bound property of the wrong type then fails loudly rather
            // than being silently ignored.
            this.cmbQTYPrecision.Properties.ThrowExceptionOnInvalidLookUpEditValueType = true;
            this.cmbNumerationType.Properties.ThrowExceptionOnInvalidLookUpEditValueType = true;
            this.cmbItemGroup.Properties.ThrowExceptionOnInvalidLookUpEditValueType = true;
            // Item groups come from the collection passed to the constructor. The stored value is
            // the group's ID, while the text shown is its Name.
            this.cmbItemGroup.Properties.DataSource = InventoryItemGroups;
            this.cmbItemGroup.Properties.DisplayMember = "Name";
            this.cmbItemGroup.Properties.ValueMember = "ID";
            // The extra Delete button lets the user clear the group; CmbItemGroup_ButtonClick
            // handles it.
            this.cmbItemGroup.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));
            this.cmbItemGroup.Properties.Columns.Clear();
            this.cmbItemGroup.Properties.Columns.Add(new LookUpColumnInfo
            {
                FieldName = "Code",
                Caption = "Kod",
                Width = 120
            });
            this.cmbItemGroup.Properties.Columns.Add(new LookUpColumnInfo
            {
                FieldName = "Name",
                Caption = "Nazwa",
                Width = 120
            });
            this.cmbItemGroup.ButtonClick += CmbItemGroup_ButtonClick;

            // Enum values are listed as Key/Value pairs: Key is what gets stored in the bound
            // property and Value is what is displayed. Disabling the text editor means a value can
            // only be picked from the list, never typed.
            this.cmbQTYPrecision.Properties.DataSource = EnumHelper.ToList(typeof(QuantityPrecision));
            this.cmbQTYPrecision.Properties.ValueMember = "Key";
            this.cmbQTYPrecision.Properties.DisplayMember = "Value";
            this.cmbQTYPrecision.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cmbQTYPrecision.Properties.Columns.Clear();
            this.cmbQTYPrecision.Properties.Columns.Add(new LookUpColumnInfo
            {
                FieldName = "Value",
                Caption = "",
                Width = 100
            });

            // Numeration type is set up the same way as quantity precision, from its own enum.
            this.cmbNumerationType.Properties.DataSource = EnumHelper.ToList(typeof(NumerationType));
            this.cmbNumerationType.Properties.ValueMember = "Key";
            this.cmbNumerationType.Properties.DisplayMember = "Value";
            this.cmbNumerationType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cmbNumerationType.Properties.Columns.Clear();
            this.cmbNumerationType.Properties.Columns.Add(new LookUpColumnInfo
            {
                FieldName = "Value",
                Caption = "",
                Width = 100
            });


            // The sequence pattern is limited to 250 characters of input.
            this.txtSequencePattern.Properties.MaxLength = 250;
            BindNumericField(this.txtWidth, this.groupParameterChangeDetails, "WidthValue");
            BindNumericField(this.txtLength, this.groupParameterChangeDetails, "LengthValue");
            BindNumericField(this.txtHeight, this.groupParameterChangeDetails, "HeightValue");
            BindNumericField(this.txtVolume, this.groupParameterChangeDetails, "VolumeValue");
            BindNumericField(this.txtWeight, this.groupParameterChangeDetails, "WeightValue");
            BindIntField(this.txtDeliveryDays, this.groupParameterChangeDetails, "DeliveryDaysValue");
            BindBoolField(this.chkLotNumbers, this.groupParameterChangeDetails, "ChkLotNumberValue");
            BindBoolField(this.chkSerialNumbers, this.groupParameterChangeDetails, "ChkSerialNumberValue");
            BindBoolField(this.chkReservation, this.groupParameterChangeDetails, "ChkReservationValue");
            BindBoolField(this.chkTraceability, this.groupParameterChangeDetails, "ChkTraceabilityValue");
            BindStringField(this.txtSequencePattern, this.groupParameterChangeDetails, "SequencePatternValue");
            //Checkboxy
            BindBoolField(this.chkChangeWidth, this.groupParameterChangeDetails, "ChangeWidth");
            BindBoolField(this.chkChangeLength, this.groupParameterChangeDetails, "ChangeLength");
            BindBoolField(this.chkChangeHeight, this.groupParameterChangeDetails, "ChangeHeight");
            BindBoolField(this.chkChangeVolume, this.groupParameterChangeDetails, "ChangeVolume");
            BindBoolField(this.chkChangeWeight, this.groupParameterChangeDetails, "ChangeWeight");
            BindBoolField(this.chkChangeDeliveryDays, this.groupParameterChangeDetails, "ChangeDeliveryDays");
            BindBoolField(this.chkChangechkLotNumbersOrSerialNumbers, this.groupParameterChangeDetails, "ChangeChkLotNumberOrSerialNumber");
            BindBoolField(this.chkChangechkTraceability, this.groupParameterChangeDetails, "ChangeChkTraceability");
            BindBoolField(this.chkChangeSequencePattern, this.groupParameterChangeDetails, "ChangeSequencePattern");
            BindBoolField(this.chkChangeNumerationType, this.groupParameterChangeDetails, "ChangeNumerationType");
            BindBoolField(this.chkChangeQTYPrecision, this.groupParameterChangeDetails, "ChangeQTYPrecision");
            BindBoolField(this.chkChangeItemGroup, this.groupParameterChangeDetails, "ChangeItemGroup");
        }

        /// <summary>
        /// Sets the lookup to null when the added Delete button is pressed; the binding then
        /// carries null into ItemGroupValue. Other buttons, such as the drop-down, are left to
        /// their default behaviour.
        /// </summary>
        private void CmbItemGroup_ButtonClick(object sender, ButtonPressedEventArgs e)
        { 
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                LookUpEdit lookUpEdit = sender as LookUpEdit;
                lookUpEdit.EditValue = null; 
            }
        }

        /// <summary>
        /// Text editors bind through EditValue. OnPropertyChanged writes each edit into the details
        /// object at once, not only when focus leaves the control.
        /// </summary>
        private static void BindStringField(TextEdit controlToBind, object objectToBind, string dataMember)
        {
            controlToBind.DataBindings.Add("EditValue", objectToBind, dataMember, true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// The numeric mask allows two decimal places and uses the same pattern for display. The
        /// text is right-aligned, as usual for numbers.
        /// </summary>
        private static void BindNumericField(TextEdit controlToBind, object objectToBind, string dataMember)
        {
            controlToBind.Properties.Mask.MaskType = MaskType.Numeric;
            controlToBind.Properties.Mask.EditMask = "## ### ### ### ### ### ### ##0.00";
            controlToBind.Properties.Mask.UseMaskAsDisplayFormat = true;
            controlToBind.Properties.Appearance.Options.UseTextOptions = true;
            controlToBind.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            controlToBind.DataBindings.Add("EditValue", objectToBind, dataMember, true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Like BindNumericField, but the mask has no decimal part, so only whole numbers such as
        /// delivery days can be entered.
        /// </summary>
        private static void BindIntField(TextEdit controlToBind, object objectToBind, string dataMember)
        {
            controlToBind.Properties.Mask.MaskType = MaskType.Numeric;
            controlToBind.Properties.Mask.EditMask = "### ### ##0";
            controlToBind.Properties.Mask.UseMaskAsDisplayFormat = true;
            controlToBind.Properties.Appearance.Options.UseTextOptions = true;
            controlToBind.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            controlToBind.DataBindings.Add("EditValue", objectToBind, dataMember, true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        }


        /// <summary>
        /// Checkboxes bind their Checked state, so ticking one updates the bound bool property
        /// immediately.
        /// </summary>
        private static void BindBoolField(CheckEdit controlToBind, object objectToBind, string dataMember)
        {
            controlToBind.DataBindings.Add("Checked", objectToBind, dataMember, true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        }

        private static void BindComboBoxControl(LookUpEdit controlToBind, object objectToBind, string dataMember)
        {
            controlToBind.DataBindings.Add("EditValue", objectToBind, dataMember, true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Lot and serial numbering are kept mutually exclusive. Ticking lot while serial is ticked
        /// clears the serial flag in the details object.
        /// </summary>
        private void chkLotNumbers_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            // This check reads the serial control, while the next one reads the model flag that
            // may have just been cleared.
            if (checkEdit.Checked && this.chkSerialNumbers.Checked)
            {
                this.groupParameterChangeDetails.ChkSerialNumberValue = false;
            }
            // Reservation is only kept while lot or serial numbering is on. Example: serial is on
            // and the user ticks lot, so serial is cleared, but lot is now checked and reservation
            // stays. If the user then unticks lot, both are off and reservation is cleared.
            if ((this.groupParameterChangeDetails.ChkSerialNumberValue == false) && (checkEdit.Checked == false))
            {
                this.groupParameterChangeDetails.ChkReservationValue = false;
            }
        }

        /// <summary>
        /// Mirror of chkLotNumbers_CheckedChanged: ticking serial clears the lot flag, and with
        /// both off, reservation is cleared.
        /// </summary>
        private void chkSerialNumbers_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            if (checkEdit.Checked && this.chkLotNumbers.Checked)
            {
                this.groupParameterChangeDetails.ChkLotNumberValue = false;
            }
            if ((this.groupParameterChangeDetails.ChkLotNumberValue == false) && (checkEdit.Checked == false))
            {
                this.groupParameterChangeDetails.ChkReservationValue = false;
            }
        }

        /// <summary>
        /// Refuses a tick on reservation while neither lot nor serial numbering is set in the
        /// details object. Unticking raises this event again, but Checked is then false, so the
        /// handler does nothing more.
        /// </summary>
        private void chkReservation_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            if (checkEdit.Checked && (!this.groupParameterChangeDetails.ChkLotNumberValue && !this.groupParameterChangeDetails.ChkSerialNumberValue))
            {
                checkEdit.Checked = false;
            }
        }

        /// <summary>
        /// Enables the numeration-type lookup only while its change flag is ticked, following the
        /// same pattern as the other change handlers.
        /// </summary>
        private void chkChangeNumerationType_CheckedChanged(object sender, System.EventArgs e)
        {
            this.layoutControlItemNumerationType.Enabled = this.chkChangeNumerationType.Checked;
            SetBtnChangeState();
            if (chkChangeNumerationType.Checked)
            {
                this.cmbNumerationType.Focus();
            }

        }
    }
}
