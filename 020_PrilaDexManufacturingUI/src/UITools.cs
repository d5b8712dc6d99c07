/*
 * Shows ProductionTool records in a dictionary grid with optional script hooks, using the same
 * load, script and binding flow as the other dictionary forms. The constructor resolves the script
 * provider, builds the XPCollection and UIManagerDict over mUnitOfWork, and subscribes directly to
 * the ribbon's ItemClick event. DoLoadObject loads the rows and fetches the current script, whose
 * FormLoaded and FormClosed hooks run in AfterLoad and on close. The Model button opens a
 * scripting editor whose compiled result replaces the script. The Code and Name columns become
 * read-only only in DictionaryMode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using Prism.Unity;
using Unity;

using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.UI
{
    public class UITools : UIBaseDictionary
    {
        #region Properties
        /// <summary>
        /// Resolved from the Unity container in the constructor and read only by DoLoadObject.
        /// </summary>
        private ScriptProvider<IToolsScript> _scriptProvider;

        /// <summary>
        /// The script hooks are skipped while this is null, because they are called through the
        /// null-conditional operator.
        /// </summary>
        private IToolsScript _script;
        public IToolsScript Script
        {
            get
            {
                return _script;
            }
            set
            {
                _script = value;
            }
        }

        private System.ComponentModel.IContainer components;
        #endregion Properties

        #region Constructors
        public UITools()
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IToolsScript>>();
            InitializeComponent();
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(UITools_FormClosed);
            // Clicks are taken straight from the ribbon's ItemClick event rather than through a
            // menu-button event.
            RibbonControlDoc.ItemClick += new ItemClickEventHandler(MenuItem_Click);

            MainObjectType = typeof(ProductionTool);
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
        }
        #endregion Constructors

        #region Events
        private void UITools_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Stop);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// Every exception is swallowed without a message. This includes a failed cast when the
        /// item's Tag is not a ButtonID, and errors thrown from the scripting window.
        /// </summary>
        private void MenuItem_Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                switch ((ButtonID)e.Item.Tag)
                {
                    case ButtonID.Model:
                        ShowScriptingWindow();
                        break;
                    default:
                        return;
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses the tools script builder. Script changes only when the editor returns a compiled
        /// script, so cancelling keeps the current one.
        /// </summary>
        private void ShowScriptingWindow()
        {
            ScriptBuilder scriptBuilder = new ProductionToolsScriptBuilder();
            var scriptingViewModel = new ScriptingViewModel<IToolsScript>(scriptBuilder);
            var scriptingView = new ScriptingView(scriptingViewModel);

            scriptingViewModel.Context = DataSourceCollection;

            var result = scriptingView.ShowDialog();

            if (scriptingViewModel.CompiledScript != null)
            {
                Script = scriptingViewModel.CompiledScript;
            }
        }
        #endregion Events

        #region Methods
        public override void AfterLoad()
        {
            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Stop);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// Any load or script failure is rethrown as a new Exception that carries only the prefixed
        /// message.
        /// </summary>
        public override void DoLoadObject()
        {
            try
            {
                DataSourceCollection.Load();
                Script = _scriptProvider.GetScript(new ProductionToolsScriptBuilder(), true);
            }
            catch (Exception ex)
            {
                throw new Exception("Szczegóły: " + ex.Message);
            }
        }

        public override void ConfigureMenu()
        {
            // Builds the standard ribbon with the flags and the caption passed here, then hands
            // the ribbon to the manager.
            Navigation.Menu.MenuStandardInit(RibbonControlDoc, true, true, false, false, false, "Narzędzia", true, true);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            // Both columns become read-only only in DictionaryMode. Code also gets a Count summary
            // that shows the number of rows.
            uiColumn = oManager.AddColumn("Code", "Kod");
            if (DictionaryMode) uiColumn.ColumnReadOnly = true;
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            uiColumn.SumaryDisplayFormat = "{0}";

            uiColumn = oManager.AddColumn("Name", "Nazwa");
            if (DictionaryMode) uiColumn.ColumnReadOnly = true;
            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }

        #endregion Methods

        #region Designer
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Layout is suspended and the unit of work is wrapped in BeginInit/EndInit while the
        /// sizes, scaling and caption are set.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).BeginInit();
            this.SuspendLayout();
            this.UserPanel.Size = new System.Drawing.Size(516, 261);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(516, 261);
            this.Name = "UITools";
            this.Text = "Narzędzia";
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion Designer
    }
}
