/*
 * Builds the bulk replacement window in code and drives it through two passes over shared state.
 * The radio group picks the kind of element, which decides what the old and new lookups list and
 * drops any loaded cards. "Pobierz karty" fills the receipts table from the service and adds four
 * user-editable columns. "Zamień" reads the marked rows back into replacement details and hands
 * them to the service. The receipts table must be loaded before a replacement can run. Every call
 * into the user script goes through RunScript, so a script failure shows an error dialog and does
 * not escape the handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Prism.Unity;
using Unity;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Models;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Bulk replacement of one element (a BOM item, a cost or a trash item) in many technology cards
    /// (RECEIPT_BULK_INDEX_REPLACEMENT): the old and the new element are chosen, "Pobierz karty" lists
    /// the cards that use the old one (ReceiptBulkIndexReplaceService.GetProductionReceiptsSql), the
    /// user marks the cards and may change each new card's code, the new element's quantity and its
    /// site, and "Zamień" hands them to ReceiptBulkIndexReplaceService.ReplaceRecipe. The user script
    /// (IReceiptBulkIndexReplacementScript) is told of opening, closing and the whole run.
    /// </summary>
    public class frmReceiptBulkIndexReplacement : UIBaseRibbonDoc
    {
        /// <summary>
        /// Names of the columns added to the service's table; the grid editors and Replace find the
        /// user's input by these names.
        /// </summary>
        private const string ColSelected = "Wybierz";
        private const string ColNewCode = "NowyKod";
        private const string ColNewQty = "IloscNowego";
        private const string ColSite = "Magazyn";

        private readonly ScriptProvider<IReceiptBulkIndexReplacementScript> _scriptProvider;
        private readonly RadioGroup rgType = new RadioGroup { Dock = DockStyle.Top, Height = 30 };
        private readonly LookUpEdit lkOld = new LookUpEdit { Width = 300 };
        private readonly LookUpEdit lkNew = new LookUpEdit { Width = 300 };
        private readonly LookUpEdit lkNewRecipe = new LookUpEdit { Width = 300 };
        private readonly CheckEdit chkNewRecipeDefault = new CheckEdit { Width = 400 };
        private readonly GridControl grdReceipts = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView gvReceipts = new GridView();
        /// <summary>
        /// Null until LoadReceipts succeeds; FillElementLists sets it back to null, and Replace
        /// refuses to run while it is null.
        /// </summary>
        private DataTable receipts;

        public IReceiptBulkIndexReplacementScript Script { get; set; }

        public frmReceiptBulkIndexReplacement()
        {
            // The provider is resolved once here; DoLoadObject uses it later to get the script
            // itself.
            _scriptProvider = CommonFunctions.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IReceiptBulkIndexReplacementScript>>();
            Name = "frmReceiptBulkIndexReplacement";
            Text = "Zamiana indeksów na kartach technologicznych";
            ID = "RECEIPT_BULK_INDEX_REPLACEMENT";
            ClientSize = new Size(1100, 640);
            BuildControls();
            OtherMenuButtonClick += OnOtherMenuButtonClick;
            // The close hook also goes through RunScript, so a failing script shows an error
            // instead of throwing from the close event.
            FormClosed += (s, e) => RunScript(() => Script?.FormClosed(this));
        }

        /// <summary>The kind of element replaced (the radio group's choice).</summary>
        public ReceiptIndexToReplaceType? ReplaceType => rgType.EditValue as ReceiptIndexToReplaceType?;

        /// <summary>The element replaced and the one put in its place (a ProductionInventoryItem, or ProductionCosts for costs).</summary>
        public object OldElement => lkOld.EditValue;
        public object NewElement => lkNew.EditValue;

        private void BuildControls()
        {
            var top = new PanelControl { Dock = DockStyle.Top, Height = 150 };
            // One radio item per enum value: BOM and Koszt get their own captions, and every other
            // value is labelled as waste.
            foreach (ReceiptIndexToReplaceType type in Enum.GetValues(typeof(ReceiptIndexToReplaceType)))
                rgType.Properties.Items.Add(new RadioGroupItem(type, type == ReceiptIndexToReplaceType.BOM ? "Składnik BOM" : type == ReceiptIndexToReplaceType.Koszt ? "Koszt" : "Odpad"));
            // A change of kind rebuilds both lookups and drops the loaded cards, because their
            // rows refer to an element of the previous kind.
            rgType.EditValueChanged += (s, e) => FillElementLists();
            // The rows start below the 30-pixel radio group, 28 pixels apart: the lookups sit at
            // 36, 64 and 92, and the checkbox ends up at 120.
            int y = 36;
            foreach (var (caption, edit) in new (string, Control)[] { ("Element zamieniany", lkOld), ("Nowy element", lkNew), ("Karta nowego elementu", lkNewRecipe) })
            {
                top.Controls.Add(new LabelControl { Text = caption, Location = new Point(8, y + 3), AutoSize = true });
                edit.Location = new Point(180, y);
                top.Controls.Add(edit);
                y += 28;
            }
            // Picking a new element refills the card lookup, since its cards depend on that item.
            lkNew.EditValueChanged += (s, e) => FillNewRecipes();
            chkNewRecipeDefault.Properties.Caption = "Ustaw nową kartę jako domyślną dla wyrobu";
            chkNewRecipeDefault.Location = new Point(180, y);
            top.Controls.Add(chkNewRecipeDefault);
            // The radio group is added last, so it is docked first and takes the top edge of the
            // panel above the labelled rows.
            top.Controls.Add(rgType);
            grdReceipts.MainView = gvReceipts;
            UserPanel.Controls.Add(grdReceipts);
            // The panel is added after the grid, so it is docked first at the top and the grid
            // fills the rest of the space.
            UserPanel.Controls.Add(top);
        }

        public override void DoLoadObject()
        {
            // The script is fetched when the object loads, and BOM is the starting kind before the
            // lookups are filled.
            Script = _scriptProvider.GetScript(new ProductionReceiptBulkIndexReplacementScriptBuilder(), true);
            rgType.EditValue = ReceiptIndexToReplaceType.BOM;
            FillElementLists();
        }

        public override void ConfigureMenu()
        {
            var ribbon = RibbonControlDoc;
            var page = new RibbonPage("Zamiana");
            var group = BarMenuManager.GetGroup(ref ribbon, "ToolbarMG");
            // The ButtonID given to each button is what OnOtherMenuButtonClick switches on.
            BarMenuManager.MenuRibbonButtonCreate(ref group, "Pobierz karty", ButtonID.Refresh);
            BarMenuManager.MenuRibbonButtonCreate(ref group, "Zamień", ButtonID.Accept, beginGroup: true);
            page.Groups.Add(group);
            group = BarMenuManager.GetGroup(ref ribbon, "ToolbarAD");
            var script = BarMenuManager.MenuRibbonButtonCreate(ref group, "Skrypt", ButtonID.Model);
            // The script button is hidden unless scripting is licensed and the user holds the
            // module's scripting permission.
            if (!Licence.IsScriptingRegistered || !VeryfyPermissions.CheckPermissions(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, $"{Module.Defs.ModuleCode}API_scripting"))
                script.Visibility = BarItemVisibility.Never;
            page.Groups.Add(group);
            ribbon.Pages.Add(page);
        }

        public override void AfterLoad()
        {
            RunScript(() => Script?.FormLoaded(this));
        }

        private void OnOtherMenuButtonClick(int buttonID, object itemKey)
        {
            // Buttons with other IDs fall through the switch and do nothing.
            switch ((ButtonID)buttonID)
            {
                case ButtonID.Refresh:
                    LoadReceipts();
                    break;
                case ButtonID.Accept:
                    Replace();
                    break;
                case ButtonID.Model:
                    ShowScriptingWindow();
                    break;
            }
        }

        /// <summary>The script editor; its WPF types are loaded only when it is opened.</summary>
        private void ShowScriptingWindow()
        {
            var model = new ScriptingViewModel<IReceiptBulkIndexReplacementScript>(new ProductionReceiptBulkIndexReplacementScriptBuilder());
            model.Context = this;
            new ScriptingView(model).ShowDialog();
            // The running script is replaced only if the editor produced a compiled one; otherwise
            // the current script stays.
            if (model.CompiledScript != null)
                Script = model.CompiledScript;
        }

        private void FillElementLists()
        {
            // Costs list ProductionCosts shown by Name; every other kind lists inventory items
            // shown by ItemCode. KeyOf and Replace expect the edit value to be the object itself.
            bool cost = ReplaceType == ReceiptIndexToReplaceType.Koszt;
            foreach (var edit in new[] { lkOld, lkNew })
            {
                // The value is cleared first, so no element of the previous kind stays selected.
                edit.EditValue = null;
                edit.Properties.DataSource = cost ? (object)new XPCollection<ProductionCosts>(mUnitOfWork) : new XPCollection<ProductionInventoryItem>(mUnitOfWork);
                edit.Properties.ValueMember = Methods.This;
                edit.Properties.DisplayMember = cost ? "Name" : "ItemCode";
            }
            // A card for the new element makes sense only for a BOM line, so the lookup is
            // disabled for other kinds.
            lkNewRecipe.Enabled = ReplaceType == ReceiptIndexToReplaceType.BOM;
            receipts = null;
            grdReceipts.DataSource = null;
        }

        /// <summary>The cards of the new BOM item, to give its new line a default card.</summary>
        private void FillNewRecipes()
        {
            lkNewRecipe.EditValue = null;
            lkNewRecipe.Properties.DataSource = null;
            // For other kinds, or while no item is chosen, the lookup stays empty, and Replace
            // then passes a null card.
            if (ReplaceType != ReceiptIndexToReplaceType.BOM || !(NewElement is ProductionInventoryItem item)) return;
            // The cards are limited to the current user's departments.
            var result = ReceiptBulkIndexReplaceService.GetAllRecipesForItem(item.HMID, CommonFunctions.UISession.DBConnection, Globals.BISession.UserInfo.CurrentUserData.DepartmentIDList);
            if (!result.IsSuccess) { ShowMessage(result.Message, MessageBoxIcon.Error); return; }
            lkNewRecipe.Properties.DataSource = result.Data;
            lkNewRecipe.Properties.ValueMember = "ID";
            lkNewRecipe.Properties.DisplayMember = "Kod";
        }

        /// <summary>
        /// Costs are keyed by ID and items by HMID, both as strings. Anything else, including an
        /// unset new element, gives null.
        /// </summary>
        private static string KeyOf(object element) =>
            element is ProductionCosts cost ? cost.ID.ToString() : element is ProductionInventoryItem item ? item.HMID.ToString() : null;

        /// <summary>The cards that use the old element, each with its new code (from GenerateNewRecipeCode), the quantity it has and the site of the line.</summary>
        public void LoadReceipts()
        {
            // Only the old element is required here; the new one may still be empty, and its key
            // is then null.
            if (OldElement == null) { ShowMessage("Wybierz element zamieniany.", MessageBoxIcon.Information); return; }
            var result = ReceiptBulkIndexReplaceService.GetProductionReceiptsSql(KeyOf(OldElement), KeyOf(NewElement), CommonFunctions.UISession.DBConnection, ReplaceType, Globals.BISession.UserInfo.CurrentUserData.DepartmentIDList);
            if (!result.IsSuccess) { ShowMessage(result.Message, MessageBoxIcon.Error); return; }
            receipts = result.Data;
            // SetOrdinal(0) makes the checkbox column the first column of the grid.
            receipts.Columns.Add(ColSelected, typeof(bool)).SetOrdinal(0);
            receipts.Columns.Add(ColNewCode, typeof(string));
            receipts.Columns.Add(ColNewQty, typeof(double));
            receipts.Columns.Add(ColSite, typeof(int));
            foreach (DataRow row in receipts.Rows)
            {
                row[ColSelected] = false;
                // Each card gets a proposed new code; if generation fails, its current code is
                // kept.
                var code = ReceiptBulkIndexReplaceService.GenerateNewRecipeCode(Convert.ToInt32(row["ID"]), Convert.ToString(row["ReceiptCode"]));
                row[ColNewCode] = code.IsSuccess ? code.Data : Convert.ToString(row["ReceiptCode"]);
                // The new quantity starts equal to the old one, with a missing value treated as 0.
                row[ColNewQty] = row["ItemQTY"] == DBNull.Value ? 0d : Convert.ToDouble(row["ItemQTY"]);
                // The site is filled only when the service returns that column; otherwise it stays
                // DBNull, which Replace turns into null.
                if (receipts.Columns.Contains("ItemSourceSiteID") && row["ItemSourceSiteID"] != DBNull.Value)
                    row[ColSite] = Convert.ToInt32(row["ItemSourceSiteID"]);
            }
            // The old columns are cleared so that PopulateColumns rebuilds them from this table's
            // schema.
            gvReceipts.Columns.Clear();
            grdReceipts.DataSource = receipts;
            gvReceipts.PopulateColumns();
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in gvReceipts.Columns)
                column.OptionsColumn.AllowEdit = column.FieldName == ColSelected || column.FieldName == ColNewCode || column.FieldName == ColNewQty || column.FieldName == ColSite;
            gvReceipts.Columns[ColSelected].ColumnEdit = new RepositoryItemCheckEdit();
            gvReceipts.Columns[ColSite].ColumnEdit = new RepositoryItemLookUpEdit { DataSource = new XPCollection<ProductionSites>(mUnitOfWork), ValueMember = "ID", DisplayMember = "SiteCode" };
            // Costs have no site, so the site column is hidden for them.
            gvReceipts.Columns[ColSite].Visible = ReplaceType != ReceiptIndexToReplaceType.Koszt;
            gvReceipts.OptionsBehavior.Editable = true;
        }

        /// <summary>Replaces the element on the marked cards; the script may stop the whole run before it starts.</summary>
        public void Replace()
        {
            // Closing the editor commits a cell still being edited, so the last tick or quantity
            // reaches the table.
            gvReceipts.CloseEditor();
            if (receipts == null || NewElement == null) { ShowMessage("Wybierz nowy element i pobierz karty.", MessageBoxIcon.Information); return; }
            string newUoM = NewElement is ProductionCosts cost ? cost.UoM : ((ProductionInventoryItem)NewElement).UoM;
            // Only rows whose checkbox holds true are taken; DBNull and false rows fail the
            // pattern.
            var details = receipts.Rows.Cast<DataRow>().Where(r => r[ColSelected] is bool b && b).Select(r =>
            {
                double oldQty = r["ItemQTY"] == DBNull.Value ? 0d : Convert.ToDouble(r["ItemQTY"]);
                double newQty = r[ColNewQty] == DBNull.Value ? 0d : Convert.ToDouble(r[ColNewQty]);
                return new ProductionReceiptToReplaceDetails
                {
                    ReceiptID = Convert.ToInt32(r["ID"]),
                    Code = Convert.ToString(r[ColNewCode]),
                    OldCode = Convert.ToString(r["ReceiptCode"]),
                    IloscIndeksuPodmienianego = oldQty,
                    IloscIndeksuNowego = newQty,
                    Przelicznik = oldQty != 0 ? newQty / oldQty : (double?)null,
                    Magazyn = r[ColSite] == DBNull.Value ? (int?)null : Convert.ToInt32(r[ColSite]),
                    UoM_Nowy = newUoM,
                };
            }).ToList();

            // Without a script the run goes ahead. If the script throws, the assignment never
            // happens and go stays true.
            bool go = true;
            RunScript(() => go = Script == null || Script.BeforeAllIndexesReplacement(details));
            if (!go) { ShowMessage("Zamiana indeksów przerwana z poziomu scriptingu.", MessageBoxIcon.Information); return; }

            // The chosen card is read by its ID through the form's unit of work.
            var newRecipe = lkNewRecipe.EditValue == null ? null : mUnitOfWork.GetObjectByKey<ProductionReceipt>(Convert.ToInt32(lkNewRecipe.EditValue));
            var result = ReceiptBulkIndexReplaceService.ReplaceRecipe(OldElement, NewElement, ReplaceType, mUnitOfWork, details, chkNewRecipeDefault.Checked, newRecipe, Script);
            // The after hook runs whether or not the replacement succeeded.
            RunScript(() => Script?.AfterAllIndexesReplacement(details));
            ShowMessage(result.Message, result.IsSuccess ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            // Reloading rebuilds the table from the database, which also clears every mark.
            LoadReceipts();
        }

        private void ShowMessage(string text, MessageBoxIcon icon)
        {
            // The form's own title is used as the caption of the message box.
            XtraMessageBox.Show(text, Text, MessageBoxButtons.OK, icon);
        }

        private static void RunScript(Action action)
        {
            try
            {
                // Any exception from the script is caught here and shown in an error dialog, so
                // the calling handler carries on.
                action();
            }
            catch (Exception ex)
            {
                new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Stop).ShowDialog();
            }
        }
    }
}
