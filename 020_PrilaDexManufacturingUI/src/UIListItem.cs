/*
 * Shows a multi-select list of items and hooks a user script into form load and close. The script
 * comes from the Unity-resolved provider in AfterLoad, or from the scripting window opened by the
 * UserScript button, which is the only extra menu action handled. Each layout the base list saves,
 * loads or deletes gets a matching form layout file named
 * <ViewLayoutsDirectoryPathPZF>\<ListID>\<layoutName>_Form.xml, so both layouts share one name.
 * Restoring a layout instead removes Form_<ListID>.xml from the root layout directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.UI.UI;


using PrilaDex.Manufacturing.UI.UITemplates;
using DevExpress.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.ViewInfo;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Resources;
using DevExpress.XtraLayout;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid;
using System.IO;
using System.IO.Compression;
using DevExpress.XtraLayout.Utils;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using Prism.Unity;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    public class UIListItem : UIDocList
    {
        /// <summary>
        /// Resolved once in the constructor from the session's Unity container and used only in
        /// AfterLoad.
        /// </summary>
        private ScriptProvider<IListItemScript> _scriptProvider;
        private IListItemScript _script = null;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Passed to the menu initializer in ConfigureMenu; it starts false.
        /// </summary>
        bool mChooseAll = false;

        public UIListItem(string objectID, string KeyList) : base(KeyList)
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IListItemScript>>();

            InitializeComponent();
            this.FormClosed += UIListItem_FormClosed;

            OnOtherMenuButtonClick += UIListItem_OnOtherMenuButtonClick;
            // The object id given by the caller becomes the form's ID.
            this.ID = objectID;
        }

        private void UIListItem_OnOtherMenuButtonClick(ButtonID buttonID, object sender, ItemClickEventArgs e)
        {
            switch (buttonID)
            {
                case ButtonID.UserScript:
                    ShowScriptingWindow();
                    break;
            }
        }
        private void UIListItem_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                this.Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage uiError = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                uiError.ShowDialog();
            }
        }

        public IListItemScript Script
        {
            get => _script;
            set => _script = value;
        }

        private void ShowScriptingWindow()
        {
            var viewModel = new ScriptingViewModel<IListItemScript>(new ProductionListItemScriptBuilder());
            var window = new ScriptingView(viewModel);
            viewModel.Context = List;

            window.ShowDialog();
            if (viewModel.CompiledScript != null)
            {
                Script = viewModel.CompiledScript;
            }
        }

        public override void AfterLoad()
        {
            // Sets the field directly; the Script setter does nothing more, so the effect is the
            // same as assigning Script.
            _script = _scriptProvider.GetScript(new ProductionListItemScriptBuilder(), true);

            try
            {
                this.Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage uiError = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                uiError.ShowDialog();
            }

            // Multi-select row mode is set after the FormLoaded hook, so any selection settings a
            // script makes there are overwritten.
            gvList.OptionsSelection.MultiSelect = true;
            gvList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;

        }


        public override void ConfigureMenu()
        {
            PrilaDex.Manufacturing.UI.Navigation.Toolbars.MenuListItemsInitialize(RibbonControlDoc, DictionaryMode, mChooseAll);
            // Filter menu entries are added after the item list menu is built.
            ConfigureMenuFilters();

        }
        public override void AfterSaveDefaultLayout(string layoutName)
        {
            // Example: ListID ITEMS and layout Main give
            // <ViewLayoutsDirectoryPathPZF>\ITEMS\Main_Form.xml.
            string SubDirectory = Module.Defs.ViewLayoutsDirectoryPathPZF + "\\" + ListID;
            SaveFormLayout(this, SubDirectory + "\\" + layoutName + "_Form.xml");
        }

        public override void AfterSaveLayout(string layoutName)
        {
            string SubDirectory = Module.Defs.ViewLayoutsDirectoryPathPZF + "\\" + ListID;

            string fileName = SubDirectory + "\\" + layoutName + "_Form.xml";
            SaveFormLayout(this, fileName);
        }
        public override void AfterLoadLayout(string layoutName)
        {
            // With a null layout name there is no file to load, and layoutName.ToString() would
            // throw.
            if (layoutName != null)
            {
                string SubDirectory = Module.Defs.ViewLayoutsDirectoryPathPZF + "\\" + ListID;

                string s = SubDirectory + "\\" + layoutName.ToString() + "_Form.xml";

                LoadFormLayout(this, s);
            }
        }
        public override void AfterRestoreLayout(string layoutName)
        {
            // Deletes the root-level Form_<ListID>.xml, not a per-layout file; nothing happens if
            // it is absent.
            if (File.Exists(Module.Defs.ViewLayoutsDirectoryPathPZF + "\\Form_" + ListID + ".xml"))
            {
                File.Delete(Module.Defs.ViewLayoutsDirectoryPathPZF + "\\Form_" + ListID + ".xml");
            }
        }

        public override void AfterDeleteLayout(string layoutName)
        {
            string SubDirectory = Module.Defs.ViewLayoutsDirectoryPathPZF + "\\" + ListID;
            // Checked first, so deleting a layout that has no form file does nothing instead of
            // failing.
            if (File.Exists(SubDirectory + "\\" + layoutName + "_Form.xml"))
            {
                File.Delete(SubDirectory + "\\" + layoutName + "_Form.xml");
            }
        }
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UIListItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(753, 594);
            this.LookAndFeel.SkinName = "Black";
            this.Name = "UIListItem";
            this.Text = "Lista pozycji";
            this.ResumeLayout(false);

        }

        #endregion

        #region Wspólne

        /// <summary>
        /// Returns false and warns when more than 100 rows are selected, unless the session is
        /// Forte or the system parameter that disables planning quantity checks is true. Example:
        /// 101 rows with the parameter false fail, while exactly 100 pass.
        /// </summary>
        private bool CheckCount()
        {
            if (!UIGlobals.UISession.Forte)
            {
                if (!(bool)UIGlobals.GetSystemParameters(PrilaDex.Manufacturing.Module.Defs.SETTINGS_MANUFACTURE_DISABLE_CHECKPLANNING_QTYS) && gvList.SelectedRowsCount > 100)
                {
                    XtraMessageBox.Show("Liczba pozycji do przeniesienia przy bieżących ustawieniach nie może przekraczać 100");
                    return false;
                }
                return true;
            }
            else return true;

        }
        #endregion
    }
}
