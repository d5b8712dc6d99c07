/*
 * Builds the order form's additional-fields section at runtime inside AdditionalFieldsGroup. Ten
 * fixed slots come first: two text, two date, two check, two numeric and two lookup. Each one
 * appears only when its system parameter holds a non-empty caption, and it is bound by BindControl
 * to a named property. Every ProductionAdditionalFields record with Context 10 follows, sorted by
 * caption. Its editor is chosen from the record's Type and bound through
 * BindControlAditionalFields by the record's ID. The group is hidden when nothing was added, and
 * errors are shown in UIErrorMessage dialogs instead of being thrown.
 */
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.UI.Application;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.Xpo;
using System;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Module;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Common.Services.AdditionalField;

namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmOrder : UIBaseDoc
    {
		   /// <summary>
		   /// Needs uow and AdditionalFieldsGroup to exist before it runs. Every call appends new
		   /// layout items, and nothing here removes items from an earlier call.
		   /// </summary>
		   public void BindAdditionalFields()
        {
            // An exception not caught by an inner handler stops the build where it happened. Items
            // already added stay in the group, and the visibility check at the end is skipped.
            try
            {
                #region 	
                        

                // A slot is switched on by its parameter's caption text: null or an empty string
                // skips the slot, while a value such as "Kolor" produces a labelled item. The
                // parameter is read again for each test and for the caption.
                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR1) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR1).ToString().Length > 0)
                {
                    LayoutControlItem itemadditionalString1 = AdditionalFieldsGroup.AddItem();
                    // PrepareCaption receives the layout item by ref, so it may change the item as
                    // well as return the text shown as its label.
                    itemadditionalString1.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR1).ToString(), ref itemadditionalString1);
                    // Each slot gets its own fixed Name, so no two added items share one.
                    itemadditionalString1.Name = "itemadditionalString1";

                    // The name txtBarCode is reused in every fixed slot for whatever editor type
                    // that slot needs; each one is local to its own block.
                    TextEdit txtBarCode = new TextEdit();
                    itemadditionalString1.Control = txtBarCode;
                    // Binds the editor to the AdditionalString1 property of the form's data with
                    // ControlState.ReadOnlyIfIncomplate, the state every additional field in this
                    // method uses.
                    BindControl(txtBarCode, "AdditionalString1", ControlState.ReadOnlyIfIncomplate, NumericType.AdditionalString);
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR2) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR2).ToString().Length > 0)
                {
                    LayoutControlItem itemadditionalString2 = AdditionalFieldsGroup.AddItem();
                    itemadditionalString2.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR2).ToString(), ref itemadditionalString2);
                    itemadditionalString2.Name = "itemadditionalString2";

                    TextEdit txtBarCode = new TextEdit();
                    itemadditionalString2.Control = txtBarCode;
                    BindControl(txtBarCode, "AdditionalString2", ControlState.ReadOnlyIfIncomplate, NumericType.AdditionalString);
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE1) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE1).ToString().Length > 0)
                {
                    LayoutControlItem itemadditionalDate1 = AdditionalFieldsGroup.AddItem();
                    itemadditionalDate1.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE1).ToString(), ref itemadditionalDate1);
                    itemadditionalDate1.Name = "itemadditionalDate1";

                    // The date slots use a DateEdit but pass NumericType.AdditionalString, the
                    // same as the text slots; the first one binds to the property name
                    // AdditionalDate as written.
                    DateEdit txtBarCode = new DateEdit();
                    itemadditionalDate1.Control = txtBarCode;
                    BindControl(txtBarCode, "AdditionalDate", ControlState.ReadOnlyIfIncomplate, NumericType.AdditionalString);
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE2) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE2).ToString().Length > 0)
                {
                    LayoutControlItem itemadditionalDate2 = AdditionalFieldsGroup.AddItem();
                    itemadditionalDate2.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE2).ToString(), ref itemadditionalDate2);
                    itemadditionalDate2.Name = "itemadditionalDate2";

                    DateEdit txtBarCode = new DateEdit();
                    itemadditionalDate2.Control = txtBarCode;
                    BindControl(txtBarCode, "AdditionalDate2", ControlState.ReadOnlyIfIncomplate, NumericType.AdditionalString);
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL1) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL1).ToString().Length > 0)
                {
                    LayoutControlItem itemadditionalCheck1 = AdditionalFieldsGroup.AddItem();
                    itemadditionalCheck1.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL1).ToString(), ref itemadditionalCheck1);
                    itemadditionalCheck1.Name = "itemadditionalCheck1";

                    // The check box shows the configured caption as its own text as well as in the
                    // layout item label.
                    CheckEdit txtBarCode = new CheckEdit { Text = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL1).ToString() };
                    itemadditionalCheck1.Control = txtBarCode;
                    // The check slots pass no NumericType, unlike the text and date slots.
                    BindControl(txtBarCode, "AdditionalBool1", ControlState.ReadOnlyIfIncomplate);
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL2) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL2).ToString().Length > 0)
                {
                    LayoutControlItem itemadditionalCheck2 = AdditionalFieldsGroup.AddItem();
                    itemadditionalCheck2.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL2).ToString(), ref itemadditionalCheck2);
                    itemadditionalCheck2.Name = "itemadditionalCheck2";

                    CheckEdit txtBarCode = new CheckEdit { Text = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL2).ToString() };
                    itemadditionalCheck2.Control = txtBarCode;
                    BindControl(txtBarCode, "AdditionalBool2", ControlState.ReadOnlyIfIncomplate);
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM1) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM1).ToString().Length > 0)
                {
                    LayoutControlItem itemadditionalNum1 = AdditionalFieldsGroup.AddItem();
                    itemadditionalNum1.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM1).ToString(), ref itemadditionalNum1);
                    itemadditionalNum1.Name = "itemadditionalNum1";

                    // Numeric slots use a CalcEdit and, like the check slots, bind without a
                    // NumericType.
                    DevExpress.XtraEditors.CalcEdit txtNum = new DevExpress.XtraEditors.CalcEdit { };
                    itemadditionalNum1.Control = txtNum;
                    BindControl(txtNum, "AdditionalNum1", ControlState.ReadOnlyIfIncomplate);
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM2) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM2).ToString().Length > 0)
                {
                    LayoutControlItem itemadditionalNum2 = AdditionalFieldsGroup.AddItem();
                    itemadditionalNum2.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM2).ToString(), ref itemadditionalNum2);
                    itemadditionalNum2.Name = "itemadditionalNum2";

                    DevExpress.XtraEditors.CalcEdit txtNum = new DevExpress.XtraEditors.CalcEdit { };
                    itemadditionalNum2.Control = txtNum;
                    BindControl(txtNum, "AdditionalNum2", ControlState.ReadOnlyIfIncomplate);
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB1) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB1).ToString().Length > 0)
                {
                    // This slot has its own try block so that a failure while loading its choices
                    // shows a dedicated message and the rest of the fields are still built.
                    try
                    {
                        // The Tag is the only thing that tells this button apart from the second
                        // lookup's button, because both are wired to the same ClearButton_Click
                        // handler.
                        var clearReportCriteriaButton = new ClearButton { Tag = "cmb1" }; //this one will clear the right-side edit control's value 
                        clearReportCriteriaButton.Click += ClearButton_Click;
                            
                        LayoutControlItem itemadditionalCmb1 = AdditionalFieldsGroup.AddItem();
                        itemadditionalCmb1.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB1).ToString(), ref itemadditionalCmb1);
                        itemadditionalCmb1.Name = "itemadditionalCmb1";

                        DevExpress.XtraEditors.LookUpEdit txtCmb = new DevExpress.XtraEditors.LookUpEdit { };
                        itemadditionalCmb1.Control = txtCmb;
                        // The binding is set up before the DataSource, ValueMember and columns are
                        // assigned below.
                        BindControl(txtCmb, "AdditionalCmbValue1", ControlState.ReadOnlyIfIncomplate, NumericType.AdditionalString);

                        // The choices come from Manufacture.GetAdditionalAttributes_1 through the
                        // form's current unit of work.
                        txtCmb.Properties.DataSource = PrilaDex.Manufacturing.Core.Services.Manufacture.GetAdditionalAttributes_1(this.uow);
                        // ValueMember and DisplayMember both use "Value", so the stored value is
                        // the same text the user sees.
                        txtCmb.Properties.ValueMember = "Value";
                        txtCmb.Properties.DisplayMember = "Value";

                        // Adds the clear button to the editor's button collection, next to the
                        // default drop-down button.
                        txtCmb.Properties.Buttons.Add(clearReportCriteriaButton);

                        // Replaces any generated columns with a single "Value" column that has an
                        // empty header, 300 pixels wide.
                        txtCmb.Properties.Columns.Clear();
                        txtCmb.Properties.Columns.Add(new LookUpColumnInfo("Value", ""));
                        txtCmb.Properties.Columns[0].Width = 300;
                    }
                    catch (Exception err)
                    {
                        // The message text carries both the exception message and its stack trace,
                        // separated by a blank line.
                        UIErrorMessage ui = new UIErrorMessage("Błąd podczas ładowania Pola dodatkowego: AdditionalCmbValue1", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                        ui.ShowDialog();
                    }
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB2) != null && UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB2).ToString().Length > 0)
                {
                    try
                    {
                        var clearReportCriteriaButton = new ClearButton { Tag = "cmb2" }; //this one will clear the right-side edit control's value 
                        clearReportCriteriaButton.Click += ClearButton_Click;
                        // Same setup as the first lookup slot, but with tag "cmb2", the
                        // AdditionalCmbValue2 property and choices from GetAdditionalAttributes_2.
                        LayoutControlItem itemadditionalCmb2 = AdditionalFieldsGroup.AddItem();
                        itemadditionalCmb2.Text = AdditionalFieldService.PrepareCaption(UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB2).ToString(), ref itemadditionalCmb2);
                        itemadditionalCmb2.Name = "itemadditionalCmb2";

                        DevExpress.XtraEditors.LookUpEdit txtCmb = new DevExpress.XtraEditors.LookUpEdit { };
                        itemadditionalCmb2.Control = txtCmb;
                        BindControl(txtCmb, "AdditionalCmbValue2", ControlState.ReadOnlyIfIncomplate, NumericType.AdditionalString);

                        txtCmb.Properties.DataSource = PrilaDex.Manufacturing.Core.Services.Manufacture.GetAdditionalAttributes_2(this.uow);
                        txtCmb.Properties.ValueMember = "Value";
                        txtCmb.Properties.DisplayMember = "Value";

                        txtCmb.Properties.Buttons.Add(clearReportCriteriaButton);

                        txtCmb.Properties.Columns.Clear();
                        txtCmb.Properties.Columns.Add(new LookUpColumnInfo("Value", ""));
                        txtCmb.Properties.Columns[0].Width = 300;
                    }
                    catch (Exception err)
                    {
                        UIErrorMessage ui = new UIErrorMessage("Błąd podczas ładowania pola dodatkowego: AdditionalCmbValue2", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                        ui.ShowDialog();
                    }
                }

                // Produces the criteria text "Context == 10", which is parsed into a
                // CriteriaOperator to select the records shown below the fixed slots.
                string filter = string.Format("Context == {0}", 10);
                CriteriaOperator criteria = CriteriaOperator.Parse(filter);
                // The collection reads its records through the same unit of work the form binds
                // to.
                XPCollection<ProductionAdditionalFields> production_additional_field_objs = new XPCollection<ProductionAdditionalFields>(uow, criteria); 
                SortingCollection sorting = new SortingCollection();
                // Sorting by Caption ascending means the dynamic fields appear alphabetically,
                // always after any fixed slots added above.
                sorting.Add(new SortProperty("Caption", DevExpress.Xpo.DB.SortingDirection.Ascending));
                production_additional_field_objs.Sorting = sorting;
                // Any() forces the collection to load. With no matching records, the loop is
                // skipped and only the fixed slots count toward the final visibility check.
                if (production_additional_field_objs.Any())
                {                    
                    for (int i = 0; i < production_additional_field_objs.Count; i++)
                    {
                        LayoutControlItem itemadditional = AdditionalFieldsGroup.AddItem();
                        itemadditional.Text = AdditionalFieldService.PrepareCaption(production_additional_field_objs[i].Caption, ref itemadditional);
                        // Names follow the loop index (itemadditional0, itemadditional1, ...), and
                        // the Tag keeps the record's ID on the layout item.
                        itemadditional.Name = $"itemadditional{i}";
                        itemadditional.Tag = production_additional_field_objs[i].ID;

                        // The editor is chosen by matching Type's string form against the literal
                        // case labels. A type matching none of them falls to default, which leaves
                        // the item already added in the group with no editor.
                        switch (production_additional_field_objs[i].Type.ToString())
                        {
                            case "Tekstowe":
                                var item_control_teksto = new TextEdit();
                                itemadditional.Control= item_control_teksto;
                                // Dynamic fields bind by record ID and caption instead of by a
                                // property name.
                                BindControlAditionalFields(item_control_teksto, production_additional_field_objs[i].ID, production_additional_field_objs[i].Caption, ControlState.ReadOnlyIfIncomplate);
                                break;
                            case "Liczbowe":
                                var item_control_liczb = new CalcEdit();
                                itemadditional.Control = item_control_liczb;
                                BindControlAditionalFields(item_control_liczb, production_additional_field_objs[i].ID, production_additional_field_objs[i].Caption, ControlState.ReadOnlyIfIncomplate);
                                break;
                            case "Wyboru":
                                // As with the fixed check slots, the caption also serves as the
                                // check box text.
                                var item_control_wyb = new CheckEdit{ Text = production_additional_field_objs[i].Caption };
                                itemadditional.Control = item_control_wyb;
                                BindControlAditionalFields(item_control_wyb, production_additional_field_objs[i].ID, production_additional_field_objs[i].Caption, ControlState.ReadOnlyIfIncomplate);                                
                                break;
                            case "Data":                                
                                var item_control_dat = new DateEdit();
                                itemadditional.Control = item_control_dat;
                                BindControlAditionalFields(item_control_dat, production_additional_field_objs[i].ID, production_additional_field_objs[i].Caption, ControlState.ReadOnlyIfIncomplate);
                                // Applied after binding, so the date is displayed in the editor's
                                // mask format.
                                item_control_dat.Properties.Mask.UseMaskAsDisplayFormat = true;
                                break;
                            case "Lista":
                                // A per-record try block, so a failing list query affects only
                                // this field; its layout item has already been added and stays in
                                // the group.
                                try
                                {
                                    var item_control_cmb = new LookUpEdit();
                                    itemadditional.Control = item_control_cmb;
                                    BindControlAditionalFields(item_control_cmb, production_additional_field_objs[i].ID, production_additional_field_objs[i].Caption, ControlState.ReadOnlyIfIncomplate);
                                    // Fills the lookup by running the record's ListDataSource
                                    // against the session's DBSAConnection. The editor is passed
                                    // by ref so the service can configure it.
                                    AdditionalFieldService.LoadLookupFromQuery(ref item_control_cmb, production_additional_field_objs[i].ListDataSource, CommonFunctions.UISession.DBSAConnection);
                                }
                                catch (Exception err)
                                {
                                    // The details include the ListDataSource text ahead of the
                                    // exception message and stack trace, so the query that failed
                                    // can be seen.
                                    UIErrorMessage ui = new UIErrorMessage($"Błąd podczas ładowania pola dodatkowego: {production_additional_field_objs[i].Caption}", $"{production_additional_field_objs[i].ListDataSource}\n\n{err.Message}\n\n{err.StackTrace}", "Błąd", MessageBoxIcon.Error);
                                    ui.ShowDialog();
                                }
                                break;

                            default:
                                break;
                        }
                    }
                }

                // Zero items means no fixed slot was configured and no Context 10 record exists.
                // An item whose editor failed to load still counts, so it keeps the group visible.
                if (AdditionalFieldsGroup.Count == 0)
                {
                    AdditionalFieldsGroup.Visibility = LayoutVisibility.Never;
                }

                    #endregion
            }
            catch (Exception err)
            {
                // Reports any failure not handled by an inner block. The method returns normally
                // afterwards, with whatever items were already added.
                UIErrorMessage ui = new UIErrorMessage("Błąd podczas ładowania pól dodatkowych", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                ui.ShowDialog();
            }

        }
	}
}
