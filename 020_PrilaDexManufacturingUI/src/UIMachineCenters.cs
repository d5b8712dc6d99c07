/*
 * Shows an editable grid of ProductionMachineCenter records and lets a user-supplied script react
 * when the form loads and closes. The constructor gets a script provider from the session's Unity
 * container and creates the XPO collection and the column manager. DoLoadObject fills the
 * collection and asks the provider for the current script. SetBindings hands both the collection
 * and the grid to the manager. The ribbon's scripting button opens an editor whose compiled result
 * replaces the active script, and errors raised in the script hooks are shown in an error dialog
 * instead of being passed on.
 */
using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DevExpress.XtraBars;
using Prism.Unity;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.DataEditor;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    public class UIMachineCenters : UIBaseDictionary
    {
        /// <summary>
        /// Resolved once in the constructor and used by DoLoadObject to fetch the script whenever
        /// data is loaded.
        /// </summary>
        private readonly ScriptProvider<IMachineCentersScript> _scriptProvider;
        /// <summary>
        /// Holds either the provider's script or one compiled in the editor; while it is null the
        /// load and close hooks do nothing, because each call goes through the null-conditional
        /// operator.
        /// </summary>
        private IMachineCentersScript _script;
        private System.ComponentModel.IContainer components = null;

        public UIMachineCenters()
        {
            _scriptProvider =
                UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IMachineCentersScript>>();

            InitializeComponent();
            RibbonControlDoc.ItemClick += MenuItem_Click;
            FormClosed += UIMachineCenters_FormClosed;

            MainObjectType = typeof(ProductionMachineCenter);
            // The collection and the manager share mUnitOfWork, so edits made in the grid are
            // tracked by the unit of work that the form itself holds.
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
        }

        public IMachineCentersScript Script
        {
            get => _script;
            set => _script = value;
        }

        private void UIMachineCenters_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Script?.FormClosed(this);
            }
            catch (Exception x)
            {
                UIErrorMessage message = new UIErrorMessage("Błąd podczas wykonywania skryptu.", x.Message,
                    "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }

        private void MenuItem_Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                // A ribbon item whose Tag is not a ButtonID makes this cast throw; the empty catch
                // below discards that, and any error from the editor too, so the form stays as it
                // was.
                switch ((ButtonID)e.Item.Tag)
                {
                    case ButtonID.ShowScriptingEditor:
                        ShowScriptingWindow();
                        break;
                }
            }
            catch
            {
            }
        }

        private void ShowScriptingWindow()
        {
            ScriptingViewModel<IMachineCentersScript> scriptingViewModel = new ScriptingViewModel<IMachineCentersScript>(new ProductionMachineCentersScriptBuilder());
            ScriptingView scriptingView = new ScriptingView(scriptingViewModel);

            // Gives the script editor the same collection that the grid shows, so a script can be
            // written against the loaded records.
            scriptingViewModel.Context = DataSourceCollection;

            scriptingView.ShowDialog();
            // When the dialog closes without a CompiledScript, the active script is kept
            // unchanged.
            if (scriptingViewModel.CompiledScript != null)
            {
                Script = scriptingViewModel.CompiledScript;
            }
        }

        public override void AfterLoad()
        {
            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception x)
            {
                UIErrorMessage message = new UIErrorMessage("Błąd podczas wykonywania skryptu.", x.Message,
                    "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }

        public override void DoLoadObject()
        {
            try
            {
                DataSourceCollection.Load();
                // The collection is loaded before the script is requested, so a load failure means
                // no script is fetched.
                Script = _scriptProvider.GetScript(new ProductionMachineCentersScriptBuilder(), true);
            }
            catch (Exception x)
            {
                // Only the original message is carried over, with a prefix; the original
                // exception's type and stack trace are not attached.
                throw (new Exception("Szczegóły: " + x.Message));
            }
        }

        public override void ConfigureMenu()
        {
            Navigation.Menu.MenuStandardInit(RibbonControlDoc, true, true, false, false, false, "Gniazda produkcyjne", true, true);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            uiColumn = oManager.AddColumn("Code", "Kod");
            // In DictionaryMode each of the three columns is made read-only one by one, so a new
            // column needs the same check.
            if (DictionaryMode) uiColumn.ColumnReadOnly = true;
            // The Code column's footer shows the row count as a bare number; for example, 12
            // loaded records display as 12.
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            uiColumn.SumaryDisplayFormat = "{0}";
            uiColumn.VisibleIndex = 0;

            uiColumn = oManager.AddColumn("Name", "Nazwa");
            if (DictionaryMode) uiColumn.ColumnReadOnly = true;
            uiColumn.VisibleIndex = 1;

            // Department!Key binds the column to the key of the referenced department; the lookup
            // list comes from GetDepartments, which stores ID and displays Name.
            uiColumn = oManager.AddColumn("Department!Key", "Wydział", Core.Services.Manufacture.GetDepartments(), "ID", "Name");
            if (DictionaryMode) uiColumn.ColumnReadOnly = true;
            uiColumn.VisibleIndex = 2;

            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }

        

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose runs whether or not a components container was ever created.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).BeginInit();
            this.UserPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DictGrid
            // 
            this.DictGrid.Size = new System.Drawing.Size(682, 405);
            // 
            // DictView
            // 
            this.DictView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.DictView.OptionsCustomization.AllowQuickHideColumns = false;
            this.DictView.OptionsDetail.EnableMasterViewMode = false;
            this.DictView.OptionsFilter.AllowFilterEditor = false;
            this.DictView.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
            this.DictView.OptionsMenu.EnableColumnMenu = false;
            this.DictView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.DictView.OptionsView.ColumnAutoWidth = false;
            this.DictView.OptionsView.EnableAppearanceEvenRow = true;
            this.DictView.OptionsView.HeaderFilterButtonShowMode = DevExpress.XtraEditors.Controls.FilterButtonShowMode.SmartTag;
            this.DictView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // 
            // UserPanel
            // 
            this.UserPanel.Size = new System.Drawing.Size(682, 405);
            // 
            // UIMachineCenters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(682, 405);
            this.Name = "UIMachineCenters";
            this.Text = "Gniazda produkcyjne";
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
            this.UserPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
