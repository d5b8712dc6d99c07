/*
 * Builds and wires the product tree of the planning form. BindProductsTree turns treeListProducts
 * into a self-referencing tree over MainObject.ProductionPlanDetails, adding bound columns with
 * lookup, button, calc and text editors, plus an optional attribute column chosen by the schedule
 * settings, and a context menu built from API actions. The handlers it attaches then act on the
 * same collection and unit of work: a mouse click on the order cell's button area opens that
 * order, and a calendar change can be pushed to every operation of the group. The two calc-editor
 * handlers guard the "from stock" quantity. BindProductsTree has to run before any of these
 * handlers can fire, because it is what subscribes them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraTreeList.Columns;
using PrilaDex.Modules.Forte;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Application;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using KsUtils.Extensions;
using PrilaDex.Manufacturing.Core.Extensions;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using PrilaDex.Data;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Resources;
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using Item = PrilaDex.Manufacturing.Core.Business.ProductionInventoryItem;
using RoutingOperation = PrilaDex.Manufacturing.Core.Business.ProductionOperation;
using Receipt = PrilaDex.Manufacturing.Core.Business.ProductionReceipt;
using InventorySite = PrilaDex.Manufacturing.Core.Business.ProductionSites;
using ProductionStructureDetail = PrilaDex.Manufacturing.Core.Business.ProductionPlanDetail;
using ShowButtonModeEnum = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum;

namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmPlanning : UIBaseDoc
    {
        /// <summary>
        /// Configures the tree, binds it to the plan details and builds its context menu. Each run
        /// appends a new set of columns and subscribes the handlers again; nothing existing is
        /// cleared first.
        /// </summary>
        public void BindProductsTree()
        {
            treeListProducts.OptionsView.AutoWidth = false;
            // The key is the detail object itself, and "Parent!" in XPO yields the referenced
            // parent object rather than its key, so each row hangs under the node whose object
            // equals its Parent.
            treeListProducts.KeyFieldName = nameof(PrilaDex.Common.PL_DataBaseClass.This);
            treeListProducts.ParentFieldName = "Parent!";
            treeListProducts.OptionsView.ShowIndentAsRowStyle = false;
            // The node image index is read from the PositionType value, so the enum's numeric
            // values pick the images shown for each kind of row.
            treeListProducts.ImageIndexFieldName = "PositionType";
            treeListProducts.OptionsView.ShowRoot = true;
            treeListProducts.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            // This later assignment overrides the earlier false, so indents end up drawn with the
            // row style.
            treeListProducts.OptionsView.ShowIndentAsRowStyle = true;
            treeListProducts.OptionsBehavior.Editable = true;
            treeListProducts.OptionsMenu.ShowConditionalFormattingItem = true;
            var colitempos = treeListProducts.Columns.Add();
            colitempos.FieldName = "LP";
            colitempos.Name = colitempos.FieldName;
            colitempos.Caption = "LP";
            colitempos.Width = 60;
            colitempos.VisibleIndex = 0;
            colitempos.OptionsColumn.ReadOnly = true;
            colitempos.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
            // LP sorts ascending; the hidden Sequence column below gets SortIndex 1 to order rows
            // further by routing index.
            colitempos.SortOrder = SortOrder.Ascending;
            var colKodTow = treeListProducts.Columns.Add();
            // A dotted field path walks the Item reference, so the cell shows the code of the item
            // linked to each detail.
            colKodTow.FieldName = nameof(ProductionPlanDetail.Item) + "." + nameof(Item.ItemCode);
            colKodTow.Name = colKodTow.FieldName;
            colKodTow.Caption = "Kod towaru";
            colKodTow.Width = 170;
            colKodTow.VisibleIndex = 1;
            colKodTow.OptionsColumn.ReadOnly = true;
            var colTermin = treeListProducts.Columns.Add();
            colTermin.FieldName = nameof(ProductionPlanDetail.DueDate);
            colTermin.Name = colTermin.FieldName;
            colTermin.Caption = "Termin";
            colTermin.Width = 100;
            colTermin.VisibleIndex = 2;
            colTermin.Format.FormatType = DevExpress.Utils.FormatType.DateTime;
            // Format "d" shows only the short date part of DueDate; this column stays editable,
            // unlike most others.
            colTermin.Format.FormatString = "d";
            colTermin.OptionsColumn.AllowEdit = true;
            colTermin.OptionsColumn.ReadOnly = false;
            var colPriorytet = treeListProducts.Columns.Add();
            colPriorytet.FieldName = nameof(ProductionPlanDetail.Priority);
            colPriorytet.Name = colPriorytet.FieldName;
            colPriorytet.Caption = "Priorytet";
            colPriorytet.Width = 70;
            colPriorytet.VisibleIndex = 3;
            // The enum is turned into key/value pairs; Key is the stored enum value and Value the
            // text the lookup displays.
            lookupPriorityForTree.DataSource = EnumHelper.ToList(typeof(PlanningPriority));
            lookupPriorityForTree.ValueMember = nameof(KeyValuePair<Enum, string>.Key);
            lookupPriorityForTree.DisplayMember = nameof(KeyValuePair<Enum, string>.Value);
            // Only the text column is kept, with an empty caption, so the dropdown lists just the
            // priority names.
            lookupPriorityForTree.Columns.Clear();
            lookupPriorityForTree.Columns.Add(new LookUpColumnInfo()
            {
                FieldName = nameof(KeyValuePair<Enum, string>.Value),
                Caption = "",
                Width = 100
            });
            colPriorytet.ColumnEdit = lookupPriorityForTree;
            // The column is read-only, so the lookup serves only to translate the stored enum into
            // its display text.
            colPriorytet.OptionsColumn.ReadOnly = true;
            // A single ellipsis button; the mouse handler reads Buttons[0] to find the clickable
            // width, so this must stay the first button.
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            button.IsDefaultButton = true;
            RepositoryItemButtonEdit editorButton = new RepositoryItemButtonEdit();
            editorButton.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            // With the text editor disabled the order number cannot be typed over; the cell acts
            // only as a link.
            editorButton.TextEditStyle = TextEditStyles.DisableTextEditor;
            editorButton.Buttons.Clear();
            editorButton.Buttons.Add(button);
            var colZlecenie = treeListProducts.Columns.Add();
            colZlecenie.FieldName = nameof(ProductionPlanDetail.Order) + "." + nameof(ProductionOrder.DocNumber);
            colZlecenie.Name = colZlecenie.FieldName;
            colZlecenie.Caption = "Zlecenie";
            colZlecenie.Width = 130;
            colZlecenie.VisibleIndex = 3;
            // ShowAlways keeps the button painted on every row, which matches the mouse handler's
            // test of the cell's right edge on unfocused rows too.
            colZlecenie.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            colZlecenie.ColumnEdit = editorButton;
            // Clicks are caught at the tree level by TreeListProducts_MouseDown, which compares
            // the cursor position with the button area instead of using the editor's ButtonClick
            // event.
            treeListProducts.MouseDown += TreeListProducts_MouseDown;
            // Registering the editor in the tree's repository ties its lifetime to the tree.
            treeListProducts.RepositoryItems.Add(editorButton);

            var colCalendar = treeListProducts.Columns.Add();
            // "Calendar!Key" binds to the key value of the calendar reference, which the lookup
            // matches against the ID of ProductionCalendarTypes records.
            colCalendar.FieldName = nameof(ProductionPlanDetail.Calendar) + "!Key";
            colCalendar.Name = colCalendar.FieldName;
            colCalendar.Caption = "Kalendarz";
            colCalendar.Width = 110;
            colCalendar.VisibleIndex = 3;
            var CalendarEditedit = new RepositoryItemLookUpEdit();
            // The calendar list is loaded through the same uow as the plan, so the objects belong
            // to the same session.
            CalendarEditedit.DataSource = new XPCollection<ProductionCalendarTypes>(uow);
            CalendarEditedit.DisplayMember = "Name";
            CalendarEditedit.ValueMember = "ID";
            CalendarEditedit.NullText = "";
            colCalendar.ColumnEdit = CalendarEditedit;
            ((RepositoryItemLookUpEdit)colCalendar.ColumnEdit).Buttons.Add(new EditorButton(ButtonPredefines.Delete));
            ((RepositoryItemLookUpEdit)colCalendar.ColumnEdit).ButtonClick += LookupEditButtonClick;
            ((RepositoryItemLookUpEdit)colCalendar.ColumnEdit).EditValueChanged += FrmPlanning_EditValueChanged;

            var colItemName = treeListProducts.Columns.Add();
            colItemName.FieldName = nameof(ProductionPlanDetail.Item) + "." + nameof(Item.ItemName);
            colItemName.Name = colItemName.FieldName;
            colItemName.Caption = "Nazwa";
            colItemName.Width = 120;
            colItemName.VisibleIndex = 4;
            colItemName.OptionsColumn.ReadOnly = true;
            var colTypeOperCode = treeListProducts.Columns.Add();
            colTypeOperCode.FieldName = nameof(ProductionPlanDetail.Operation) + "." + nameof(RoutingOperation.OperationCode);
            colTypeOperCode.Name = colTypeOperCode.FieldName;
            colTypeOperCode.Caption = "Kod operacji";
            colTypeOperCode.Width = 90;
            // VisibleIndex -1 hides the column without removing it, so it can still be shown from
            // the column customization.
            colTypeOperCode.VisibleIndex = -1;
            colTypeOperCode.OptionsColumn.ReadOnly = true;
            var colRountingIDX = treeListProducts.Columns.Add();
            colRountingIDX.FieldName = nameof(ProductionPlanDetail.Sequence);
            colRountingIDX.Name = colRountingIDX.FieldName;
            colRountingIDX.Caption = "Indeks";
            colRountingIDX.Width = 50;
            colRountingIDX.VisibleIndex = -1;
            colRountingIDX.OptionsColumn.ReadOnly = true;
            // As the second sort key, Sequence orders rows that share the same LP value; SortMode
            // Value sorts by the raw number, not the displayed text.
            colRountingIDX.SortIndex = 1;
            colRountingIDX.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            var colTypeOperName = treeListProducts.Columns.Add();
            colTypeOperName.FieldName = nameof(ProductionPlanDetail.Operation) + "." + nameof(RoutingOperation.OperationName);
            colTypeOperName.Name = colTypeOperName.FieldName;
            colTypeOperName.Caption = "Nazwa operacji";
            colTypeOperName.Width = 90;
            colTypeOperName.VisibleIndex = -1;
            colTypeOperName.OptionsColumn.ReadOnly = true;

            var colReceipt = treeListProducts.Columns.Add();
            // No editor is attached, so this column shows the receipt's key value itself rather
            // than a name.
            colReceipt.FieldName = nameof(ProductionPlanDetail.Receipt) + "!Key";
            colReceipt.Name = colReceipt.FieldName;
            colReceipt.Caption = "Technologia";
            colReceipt.Width = 90;
            colReceipt.VisibleIndex = 7;

            var colLotSize = treeListProducts.Columns.Add();
            colLotSize.FieldName = nameof(ProductionPlanDetail.Receipt) + "." + nameof(Receipt.LotSize);
            colLotSize.Name = colLotSize.FieldName;
            colLotSize.Caption = "Wielkość partii";
            colLotSize.Width = 90;
            colLotSize.VisibleIndex = 8;
            colLotSize.OptionsColumn.ReadOnly = true;
            colLotSize.OptionsColumn.AllowEdit = false;
            colLotSize.Format.FormatString = "G29";
            var colQTYPlanned = treeListProducts.Columns.Add();
            colQTYPlanned.FieldName = nameof(ProductionPlanDetail.QTYPlanned);
            colQTYPlanned.Name = colQTYPlanned.FieldName;
            colQTYPlanned.Caption = "Plan";
            colQTYPlanned.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            // "n4" shows four decimals with group separators, e.g. 1234.5 appears as 1,234.5000
            // under an English culture.
            colQTYPlanned.Format.FormatString = "n4";
            colQTYPlanned.Width = 80;
            colQTYPlanned.VisibleIndex = 8;
            colQTYPlanned.OptionsColumn.ReadOnly = true;
            var colQTYFromSite = treeListProducts.Columns.Add();
            colQTYFromSite.FieldName = nameof(ProductionPlanDetail.QTYFromSite);
            colQTYFromSite.Name = colQTYFromSite.FieldName;
            colQTYFromSite.Caption = "Ze stanu";
            colQTYFromSite.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            colQTYFromSite.Format.FormatString = "n4";
            // "Ze stanu" is the only quantity column the user edits; the calc editor's handlers
            // reject values that break the rules checked in ColumnEdit_Validating.
            colQTYFromSite.ColumnEdit = new RepositoryItemCalcEdit();
            colQTYFromSite.ColumnEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colQTYFromSite.ColumnEdit.EditFormat.FormatString = "n4";
            colQTYFromSite.ColumnEdit.Validating += ColumnEdit_Validating;
            colQTYFromSite.ColumnEdit.EditValueChanging += ColumnEdit_EditValueChanging;
            colQTYFromSite.Width = 80;
            colQTYFromSite.VisibleIndex = 9;
            var colQTYToMake = treeListProducts.Columns.Add();
            colQTYToMake.FieldName = nameof(ProductionPlanDetail.QTYToMake);
            colQTYToMake.Name = colQTYToMake.FieldName;
            colQTYToMake.Caption = "Zlecona";
            colQTYToMake.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            colQTYToMake.Format.FormatString = "n4";
            colQTYToMake.Width = 80;
            colQTYToMake.VisibleIndex = 10;
            colQTYToMake.OptionsColumn.ReadOnly = true;
            var colPlanedTime = treeListProducts.Columns.Add();
            colPlanedTime.FieldName = nameof(ProductionPlanDetail.PlanedTime);
            colPlanedTime.Name = colPlanedTime.FieldName;
            colPlanedTime.Caption = "Ti";
            colPlanedTime.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            colPlanedTime.Format.FormatString = "n5";
            colPlanedTime.Width = 80;
            colPlanedTime.VisibleIndex = -1;
            colPlanedTime.OptionsColumn.ReadOnly = true;
            var colMachineCenter = treeListProducts.Columns.Add();
            // "MachineCenter!" binds the reference object itself, matched against lookup items by
            // their "This" member, i.e. by object identity.
            colMachineCenter.FieldName = nameof(ProductionPlanDetail.MachineCenter) + "!";
            colMachineCenter.Name = colMachineCenter.FieldName;
            colMachineCenter.Caption = "Gniazdo";
            colMachineCenter.Width = 80;
            var MachineCenterEdit = new RepositoryItemLookUpEdit();
            MachineCenterEdit.DataSource = PrilaDex.Manufacturing.Core.Services.Manufacture.GetMachineCenters(uow, null);
            MachineCenterEdit.DisplayMember = "Name";
            MachineCenterEdit.ValueMember = "This";
            MachineCenterEdit.NullText = "";
            colMachineCenter.ColumnEdit = MachineCenterEdit;
            colMachineCenter.VisibleIndex = -1;
            colMachineCenter.OptionsColumn.ReadOnly = true;

            var colMachine = treeListProducts.Columns.Add();
            colMachine.FieldName = nameof(ProductionPlanDetail.Machine) + "!Key";
            colMachine.Name = colMachine.FieldName;
            colMachine.Caption = "Stanowisko";
            colMachine.Width = 80;
            colMachine.VisibleIndex = -1;
            colMachine.OptionsColumn.ReadOnly = true;

            // One list of inventory sites feeds both the destination and source lookups.
            var invsites = PrilaDex.Manufacturing.Core.Services.Inventory.GetInventorySites(null);

            var colDestSite = treeListProducts.Columns.Add();
            colDestSite.FieldName = nameof(ProductionPlanDetail.DestSite) + "!" + "Key";
            // The column Name differs from its FieldName, so code or saved layouts that find the
            // column by name must use "DestSite.Code".
            colDestSite.Name = "DestSite.Code";
            colDestSite.Caption = "Kod Mag. docelowy";
            colDestSite.Width = 110;
            var colDestSiteEdit = new RepositoryItemLookUpEdit();

            colDestSiteEdit.DataSource = invsites;
            colDestSiteEdit.DisplayMember = nameof(InventorySite.SiteCode);
            colDestSiteEdit.ValueMember = nameof(InventorySite.ID);
            colDestSiteEdit.NullText = "";
            colDestSite.ColumnEdit = colDestSiteEdit;
            colDestSite.VisibleIndex = 19;
            colDestSite.OptionsColumn.ReadOnly = true;
            var colDestSiteDescription = treeListProducts.Columns.Add();
            colDestSiteDescription.FieldName = nameof(ProductionPlanDetail.DestSite) + "." + nameof(InventorySite.Description);
            colDestSiteDescription.Name = nameof(ProductionPlanDetail.DestSite) + "." + nameof(InventorySite.Description);
            colDestSiteDescription.Caption = "Opis Mag. docelowy";
            colDestSiteDescription.Width = 110;
            colDestSiteDescription.VisibleIndex = -1;
            colDestSiteDescription.UnboundDataType = typeof(int);
            // The unbound expression repeats the same path, reading the description of the
            // destination site.
            colDestSiteDescription.UnboundExpression = "[" + nameof(ProductionPlanDetail.DestSite) + "." + nameof(InventorySite.Description) + "]";
            colDestSiteDescription.OptionsColumn.ReadOnly = true;
            var colSrcSite = treeListProducts.Columns.Add();
            // Same key-to-ID lookup as the destination site, against the same site list.
            colSrcSite.FieldName = nameof(ProductionPlanDetail.SourceSite) + "!" + "Key";
            colSrcSite.Name = "SourceSite.Code";
            colSrcSite.Caption = "Kod Mag. źródłowy";
            colSrcSite.Width = 110;
            var colSrcSiteEdit = new RepositoryItemLookUpEdit();
            colSrcSiteEdit.DataSource = invsites;
            colSrcSiteEdit.DisplayMember = nameof(InventorySite.SiteCode);
            colSrcSiteEdit.ValueMember = nameof(InventorySite.ID);
            colSrcSiteEdit.NullText = "";
            colSrcSite.ColumnEdit = colSrcSiteEdit;
            colSrcSite.VisibleIndex = 21;
            colSrcSite.OptionsColumn.ReadOnly = true;
            var colSrcSiteDescription = treeListProducts.Columns.Add();
            colSrcSiteDescription.FieldName = nameof(ProductionPlanDetail.SourceSite) + "." + nameof(InventorySite.Description);
            colSrcSiteDescription.Name = nameof(ProductionPlanDetail.SourceSite) + "." + nameof(InventorySite.Description);
            colSrcSiteDescription.Caption = "Opis Mag. źródłowy";
            colSrcSiteDescription.Width = 110;
            colSrcSiteDescription.VisibleIndex = -1;
            colSrcSiteDescription.UnboundDataType = typeof(int);
            colSrcSiteDescription.UnboundExpression = "[" + nameof(ProductionPlanDetail.SourceSite) + "." + nameof(InventorySite.Description) + "]";
            colSrcSiteDescription.OptionsColumn.ReadOnly = true;
            var colPositionType = treeListProducts.Columns.Add();
            colPositionType.FieldName = nameof(ProductionPlanDetail.PositionType);
            colPositionType.Name = colPositionType.FieldName;
            colPositionType.Caption = "Typ";
            colPositionType.OptionsColumn.ReadOnly = true;
            colPositionType.Width = 80;
            colPositionType.VisibleIndex = -1;
            var colParent = treeListProducts.Columns.Add();
            // The parent's key column is kept hidden and read-only; the tree's hierarchy itself
            // comes from "Parent!".
            colParent.FieldName = "Parent!Key";
            colParent.Name = colParent.FieldName;
            colParent.VisibleIndex = -1;
            colParent.Visible = false;
            colParent.OptionsColumn.ReadOnly = true;

            // An extra attribute column is added only when custom attribute grouping is enabled;
            // the configured kind chooses the caption parameter and whether a lookup editor is
            // used.
            if (((SessionData)UIGlobals.UISession).Parameters.ScheduleSettings.EnableCustomAttrbiuteGrouping)
            {
                switch (((SessionData)UIGlobals.UISession).Parameters.ScheduleSettings.CustomAttributeKind)
                {
                    case SchedulegroupingCustomAttribute.FirstString:
                        {
                            var colGrouping = treeListProducts.Columns.Add();
                            colGrouping.FieldName = nameof(ProductionPlanDetail.AdditionalAttributeValue);
                            colGrouping.Name = colGrouping.FieldName;
                            // If the caption parameter cannot be read, the exception is ignored
                            // and the column still gets added with the tree's default caption.
                            try
                            {
                                colGrouping.Caption = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR1).ToString();

                            }
                            catch
                            {
                            }
                            colGrouping.VisibleIndex = 30;
                            // The string column starts hidden even though it has a VisibleIndex;
                            // users can bring it back through column customization.
                            colGrouping.Visible = false;
                            colGrouping.Width = 90;
                            colGrouping.OptionsColumn.ReadOnly = true;
                            break;
                        }
                    case SchedulegroupingCustomAttribute.SecondString:
                        {
                            var colGrouping = treeListProducts.Columns.Add();
                            colGrouping.FieldName = nameof(ProductionPlanDetail.AdditionalAttributeValue);
                            colGrouping.Name = colGrouping.FieldName;
                            try
                            {
                                colGrouping.Caption = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR2).ToString();

                            }
                            catch
                            {
                            }
                            colGrouping.VisibleIndex = 30;
                            colGrouping.Visible = false;
                            colGrouping.Width = 90;
                            colGrouping.OptionsColumn.ReadOnly = true;
                            break;
                        }
                    case SchedulegroupingCustomAttribute.FirstList:
                        {
                            // Declared outside the try so the catch can remove the column if
                            // configuring it fails.
                            TreeListColumn colGrouping = null;
                            try
                            {
                                colGrouping = treeListProducts.Columns.Add();
                                colGrouping.FieldName = nameof(ProductionPlanDetail.AdditionalAttributeValue);
                                colGrouping.Name = colGrouping.FieldName;
                                colGrouping.Caption = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB1).ToString();

                                colGrouping.Width = 110;
                                var colAdditionalAttrEdit = new RepositoryItemLookUpEdit();
                                // The first attribute list supplies the dropdown, mapping stored
                                // IDs to their Value text.
                                colAdditionalAttrEdit.DataSource = PrilaDex.Manufacturing.Core.Services.Manufacture.GetAdditionalAttributes_1(uow);
                                colAdditionalAttrEdit.DisplayMember = "Value";
                                colAdditionalAttrEdit.ValueMember = "ID";
                                colAdditionalAttrEdit.NullText = "";
                                colGrouping.ColumnEdit = colAdditionalAttrEdit;
                                colGrouping.VisibleIndex = 31;
                                colGrouping.OptionsColumn.ReadOnly = true;
                            }
                            catch
                            {
                                // The column is removed only when it has already received its
                                // name, i.e. when the failure came from the caption parameter or
                                // the attribute list; unlike the string cases, a failure here
                                // leaves no attribute column.
                                if ((colGrouping != null && colGrouping.Name == nameof(ProductionPlanDetail.AdditionalAttributeValue)))
                                    treeListProducts.Columns.Remove(colGrouping);
                            }
                            break;
                        }
                    case SchedulegroupingCustomAttribute.SecondList:
                        {
                            // Same as the first list kind, using the second caption parameter and
                            // the second attribute list.
                            TreeListColumn colGrouping = null;
                            try
                            {
                                colGrouping = treeListProducts.Columns.Add();
                                colGrouping.FieldName = nameof(ProductionPlanDetail.AdditionalAttributeValue);
                                colGrouping.Name = colGrouping.FieldName;

                                colGrouping.Caption = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB2).ToString();

                                colGrouping.Width = 110;
                                var colAdditionalAttrEdit = new RepositoryItemLookUpEdit();
                                colAdditionalAttrEdit.DataSource = PrilaDex.Manufacturing.Core.Services.Manufacture.GetAdditionalAttributes_2(uow);
                                colAdditionalAttrEdit.DisplayMember = "Value";
                                colAdditionalAttrEdit.ValueMember = "ID";
                                colAdditionalAttrEdit.NullText = "";
                                colGrouping.ColumnEdit = colAdditionalAttrEdit;
                                colGrouping.VisibleIndex = 31;
                                colGrouping.OptionsColumn.ReadOnly = true;
                            }
                            catch
                            {
                                if ((colGrouping != null && colGrouping.Name == nameof(ProductionPlanDetail.AdditionalAttributeValue)))
                                    treeListProducts.Columns.Remove(colGrouping);
                            }
                            break;
                        }
                }
            }

            var colUOM = treeListProducts.Columns.Add();
            colUOM.FieldName = nameof(ProductionPlanDetail.UOM);
            colUOM.Name = colUOM.FieldName;
            colUOM.Caption = "JM";
            colUOM.Width = 50;
            colUOM.VisibleIndex = 32;
            colUOM.OptionsColumn.ReadOnly = true;

            // Comment is editable and shares VisibleIndex 32 with the unit column, so their
            // relative order depends on the tree.
            var colComment = treeListProducts.Columns.Add();
            colComment.FieldName = nameof(ProductionStructureDetail.Comment);
            colComment.Name = colComment.FieldName;
            colComment.Caption = "Komentarz";
            colComment.Width = 50;
            colComment.VisibleIndex = 32;
            var txtEdit = new RepositoryItemTextEdit();
            // Posting on every keystroke writes the text into the detail at once, rather than when
            // the cell loses focus.
            txtEdit.EditValueChanged += (s, e) =>
                {
                    this.treeListProducts.PostEditor();
                };
            colComment.ColumnEdit = txtEdit;
            // Rows whose Parent is null become the root nodes.
            treeListProducts.RootValue = null;
            // Binding happens after all columns exist; handlers later map the focused node to a
            // detail with GetObject(node Id) on this same collection.
            treeListProducts.DataSource = MainObject.ProductionPlanDetails;
            treeListProducts.Refresh();
            treeListProducts.OptionsBehavior.EnableFiltering = true;
            treeListProducts.OptionsCustomization.AllowQuickHideColumns = true;
            // When a saved layout is restored, columns missing from the code are dropped and
            // columns missing from the layout are added.
            treeListProducts.OptionsLayout.RemoveOldColumns = true;
            treeListProducts.OptionsLayout.AddNewColumns = true;
            // Builds the filter [PositionType] <> 'Operation', hiding operation rows; they stay in
            // the collection and are still updated by the calendar handler.
            treeListProducts.ActiveFilterString = $"[{nameof(ProductionPlanDetail.PositionType)}] <> '{PositionType.Operation.ToString()}'";
            treeListProducts.PopupMenuShowing += TreeListProducts_PopupMenuShowing;
            // The popup menu is created before it is filled, so it exists even when the API block
            // below adds no items.
            treeListProductsPopupmenu = new PopupMenu(BarManagerDoc);
            try
            {
                // API actions are offered only when window controls are licensed and the user
                // holds the module code plus "API_WindowControls" permission.
                if (Licence.IsWindowControlsRegistered
                    && PrilaDex.Manufacturing.Common.Services.Permissions.VeryfyPermissions.CheckPermissions(
                        PrilaDex.Modules.Forte.Manufacturing.Session.UserId, $"{Module.Defs.ModuleCode}API_WindowControls"))
                {
                    var collection = ApiCollection.GetApi(typeof(ProductionPlanDetail));
                    foreach (ApiAttribute type in collection)
                    {
                        foreach (Api.Action item in type.GetActions())
                        {
                            // Disabled or hidden actions are skipped; of the rest, only those
                            // whose target includes menuonlement become context menu items.
                            if (item.IsDisableOrHidden)
                            {
                                continue;
                            }
                            if (item.Target.HasFlag(ApiActionTarget.menuonlement))
                            {
                                // LookUpType tells the action that it works on plan detail rows.
                                item.LookUpType = typeof(ProductionPlanDetail);
                                Navigation.BarMenuManager.ContextMenuItemCreate(treeListProductsPopupmenu, item.Name, ButtonID.BtnWindowControls, true, false, false, null, false, item);
                            }
                        }
                    }
                }
            }
            catch {  }
        }

        /// <summary>
        /// Opens the production order of the clicked row when the click lands in the button area at
        /// the right edge of a cell whose editor is a button edit. The hit test uses the screen
        /// cursor position converted to tree coordinates.
        /// </summary>
        public void TreeListProducts_MouseDown(object sender, MouseEventArgs e)
        {
            TreeList tree = sender as TreeList;
            TreeListHitInfo hi = tree.CalcHitInfo(tree.PointToClient(Control.MousePosition));
            if (hi.HitInfoType != HitInfoType.Cell)
                return;
            RepositoryItemButtonEdit buttonEdit = hi.Column.ColumnEdit as RepositoryItemButtonEdit;
            // Editors that are not button edits, or that have no buttons, give nothing to click.
            if (buttonEdit == null || buttonEdit.Buttons.Count == 0)
                return;
            int buttonWidth = buttonEdit.Buttons[0].Width;
            // A width of zero or less means no explicit width was set, so 17 pixels is assumed;
            // for a cell whose right edge is at 400, clicks at X ≥ 383 count.
            if (buttonWidth <= 0)
                buttonWidth = 17;
            if (hi.MousePoint.X >= hi.Bounds.Right - buttonWidth)
            {
                // The click position from the event arguments must also fall inside the button
                // area, so both readings have to agree.
                if (e.X >= hi.Bounds.Right - buttonWidth)
                {
                    // If the record is not a plan detail or has no order, the result is null and
                    // nothing opens.
                    ProductionOrder order = (tree.GetDataRecordByNode(hi.Node) as ProductionPlanDetail)?.Order;
                    if (order != null)
                    {
                        // The order form is opened by passing the order ID as a string argument.
                        UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new string[] { order.ID.ToString() }, false, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// After the user confirms, gives every operation of the focused row's group the calendar
        /// that was just chosen. The question is asked on every value change; answering No leaves
        /// only the edited cell changed.
        /// </summary>
        public void FrmPlanning_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (XtraMessageBox.Show("Czy zastosować dla wszystkich operacji w grupie?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ProductionCalendarTypes calendar = null;
                    try
                    {
                        // A cleared editor makes the int cast fail, the exception is ignored and
                        // calendar stays null, so the operations get their calendar removed. The
                        // whole calendar collection is loaded and searched in memory.
                        calendar = new XPCollection<ProductionCalendarTypes>(uow).Where(x => x.ID == (int)((LookUpEdit)sender).EditValue).FirstOrDefault();
                    }
                    catch
                    {
                    }
                    // The focused row's position type decides which row owns the group.
                    switch (MainObject.ProductionPlanDetails.GetObject(treeListProducts.FocusedNode.Id).PositionType)
                    {
                        case PositionType.Receipt:
                        case PositionType.Operation:
                        case PositionType.Cost:
                        case PositionType.Material:
                        // For receipt, operation, cost, material and trash rows, the group is the
                        // children of the row's parent.
                        case PositionType.Trash:
                            {
                                var rec = MainObject.ProductionPlanDetails.GetObject(treeListProducts.FocusedNode.Id).Parent;
                                foreach (ProductionPlanDetail recDetail in rec.ProductionPlanDetailCollection)
                                {
                                    if (recDetail.PositionType == PositionType.Operation)//wszystkie operacje
                                    {
                                        // Only direct children of type Operation are changed;
                                        // deeper rows are not visited.
                                        recDetail.Calendar = calendar;
                                    }
                                }
                                break;
                            }
                        case PositionType.MainProduct:
                        // For main and semi-products, the group is the row's own children.
                        case PositionType.SemiProduct:
                            {
                                var rec = MainObject.ProductionPlanDetails.GetObject(treeListProducts.FocusedNode.Id);
                                foreach (ProductionPlanDetail recDetail in rec.ProductionPlanDetailCollection)
                                {
                                    if (recDetail.PositionType == PositionType.Operation)//wszystkie operacje
                                    {
                                        recDetail.Calendar = calendar;
                                    }
                                }
                                break;
                            }
                    }
                    try
                    {
                        // Runs the focus-changed handler again for the current node with a null
                        // sender, so views tied to the focused row can pick up the new calendars;
                        // its failures are ignored.
                        TreeListProducts_FocusedNodeChanged(null, new FocusedNodeChangedEventArgs(null, treeListProducts.FocusedNode));
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the editor's current EditValue rather than e.NewValue and cancels the pending
        /// change when that value is below zero; a null value lets the change through.
        /// </summary>
        public void ColumnEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (((CalcEdit)sender).EditValue != null && (decimal)((CalcEdit)sender).EditValue < 0)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Rejects negative "from stock" quantities. For a main product it also rejects any value
        /// below QTYPlanned: with 10 planned, 8 is refused while 10 or 12 is accepted. Cancelling
        /// keeps focus in the editor until a valid value is entered.
        /// </summary>
        public void ColumnEdit_Validating(object sender, CancelEventArgs e)
        {
            if ((decimal)((CalcEdit)sender).EditValue < 0)
            {
                e.Cancel = true;
                return;
            }
            // Other position types are only checked for being non-negative.
            if (MainObject.ProductionPlanDetails.GetObject(treeListProducts.FocusedNode.Id).PositionType == PositionType.MainProduct
                &&
                MainObject.ProductionPlanDetails.GetObject(treeListProducts.FocusedNode.Id).QTYPlanned >
                     (decimal)((CalcEdit)sender).EditValue)
            {
                e.Cancel = true;
                return;
            }
        }


    }


}
