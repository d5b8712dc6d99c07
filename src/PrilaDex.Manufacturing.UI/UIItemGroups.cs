/*
 * Dictionary window for ProductionInventoryItemGroup rows: code, name, and a default product label
 * chosen from ProductionProductLabel, shown in the dictionary grid through a UIManagerDict. A user
 * script is taken from a provider resolved in the Unity container when DoLoadObject runs. The
 * script is called after load (FormLoaded) and on close (FormClosed); a script error is shown in a
 * message box and the window carries on. The Skrypt ribbon button opens the script editor, and a
 * script compiled there replaces the current one for this window.
 */
using System;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using Prism.Unity;
using Unity;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Dictionary of item groups (CARDS_ITEM_GROUPS): code, name and the group's default product
    /// label, edited in the grid; the user script (IItemGroupsScript) is told of opening and closing.
    /// </summary>
    public class UIItemGroups : UIBaseDictionary
    {
        /// <summary>
        /// Resolved once per window from the session's service container.
        /// </summary>
        private readonly ScriptProvider<IItemGroupsScript> _scriptProvider;

        public IItemGroupsScript Script { get; set; }

        public UIItemGroups()
        {
            _scriptProvider = CommonFunctions.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IItemGroupsScript>>();
            Name = "UIItemGroups";
            Text = "Grupy towarowe";
            FormClosed += UIItemGroups_FormClosed;
            // Clicks on every ribbon item arrive here. MenuItem_Click acts only on the script
            // button.
            RibbonControlDoc.ItemClick += MenuItem_Click;

            MainObjectType = typeof(ProductionInventoryItemGroup);
            // The collection is created here, and DoLoadObject calls Load on it.
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
        }

        public override void DoLoadObject()
        {
            DataSourceCollection.Load();
            // Script is assigned only here or from the editor. Until DoLoadObject runs it stays
            // null, and the script calls are skipped.
            Script = _scriptProvider.GetScript(new ProductionItemGroupsScriptBuilder(), true);
        }

        public override void ConfigureMenu()
        {
            var ribbon = RibbonControlDoc;
            Navigation.Menu.MenuStandardInit(ribbon, true, true, false, DictionaryMode, false, "Grupy towarowe", true, true);
            var group = Navigation.BarMenuManager.GetGroup(ref ribbon, "ToolbarAD");
            var script = Navigation.BarMenuManager.MenuRibbonButtonCreate(ref group, "Skrypt", ButtonID.Model);
            // The button is created but hidden when scripting is not licensed or the user lacks
            // the permission made of the module code followed by "API_scripting". For module code
            // M, that permission is "MAPI_scripting".
            if (!Licence.IsScriptingRegistered || !VeryfyPermissions.CheckPermissions(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, $"{Module.Defs.ModuleCode}API_scripting"))
                script.Visibility = BarItemVisibility.Never;
            ribbon.Pages[0].Groups.Add(group);
            oManager.RibbonControlDoc = ribbon;
        }

        public override void SetBindings()
        {
            uiColumn = oManager.AddColumn("Code", "Kod");
            // In dictionary mode, code and name are read-only.
            uiColumn.ColumnReadOnly = DictionaryMode;
            // A Count summary under the code column shows how many groups are listed.
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            uiColumn = oManager.AddColumn("Name", "Nazwa");
            uiColumn.ColumnReadOnly = DictionaryMode;
            // Labels come from the window's own unit of work, so the chosen label belongs to the
            // same session as the group that refers to it.
            uiColumn = oManager.AddColumn("DefaultProductLabel", "Domyślna etykieta", new XPCollection<ProductionProductLabel>(mUnitOfWork), Methods.This, "Name");
            uiColumn.ColumnLookupShowDelete = true;
            uiColumn.ColComboClick += (s, e) =>
            {
                // The lookup's delete button clears the label of the focused row only. Other
                // buttons of the lookup are ignored here.
                if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete && DictView.GetFocusedRow() is ProductionInventoryItemGroup row)
                    row.DefaultProductLabel = null;
            };
            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }

        public override void AfterLoad()
        {
            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                // A script error is reported, and the window stays open and loaded.
                new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Stop).ShowDialog();
            }
        }

        private void UIItemGroups_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // An error here is reported the same way and does not stop the window from
                // closing.
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Stop).ShowDialog();
            }
        }

        private void MenuItem_Click(object sender, ItemClickEventArgs e)
        {
            if (Navigation.BarMenuManager.ButtonIDOf(e.Item) == ButtonID.Model)
                ShowScriptingWindow();
        }

        /// <summary>The script editor; its WPF types are loaded only when it is opened.</summary>
        private void ShowScriptingWindow()
        {
            // The editor gets a new builder and, as its context, the window's collection of
            // groups.
            var model = new ScriptingViewModel<IItemGroupsScript>(new ProductionItemGroupsScriptBuilder());
            model.Context = DataSourceCollection;
            new ScriptingView(model).ShowDialog();
            // If the editor produces no compiled script, for example when it is closed without
            // compiling, the current script is kept.
            if (model.CompiledScript != null)
                Script = model.CompiledScript;
        }
    }
}
