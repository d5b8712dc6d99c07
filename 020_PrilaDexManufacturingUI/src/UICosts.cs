/*
 * Shows a grid form for ProductionCosts records on top of UIBaseDictionary, with an optional
 * compiled script that hooks form load and close. The constructor resolves a ScriptProvider from
 * the session's Unity container, wires the ribbon and close handlers, and builds the XPO
 * collection and column manager over the shared unit of work. DoLoadObject fills the collection
 * and fetches the script, and AfterLoad and the close handler call into that script. The ribbon
 * can open a scripting editor whose compiled result replaces the script until the next load.
 * SetBindings defines seven grid columns and then hands the collection and grid to the manager.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Login;
using UI = PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.Resources;
using Operator = DevExpress.Data.Filtering.Operator;

using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Application;
using Prism;
using Prism.Unity;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
	public class UICosts : UIBaseDictionary
	{
		/// <summary>
		/// Resolved once in the constructor; DoLoadObject asks it for the cost script each time it
		/// runs.
		/// </summary>
		private ScriptProvider<ICostScript> _scriptProvider;
		/// <summary>
		/// Null until DoLoadObject or the scripting window sets it; every caller uses ?. so a null
		/// script is skipped.
		/// </summary>
		private ICostScript _script;
		private System.ComponentModel.IContainer components;

		public UICosts() : base()
		{
			// The session's ServiceContainer is cast to PrismBootstrapperBase; if the session
			// holds another type, the cast throws and the form is not built.
			_scriptProvider = ((PrismBootstrapperBase)((SessionData)UIGlobals.UISession).ServiceContainer).Container.GetContainer().Resolve<ScriptProvider<ICostScript>>();
			InitializeComponent();

            RibbonControlDoc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(MenuItem_Click);

            FormClosed += new System.Windows.Forms.FormClosedEventHandler(UICosts_FormClosed);

            // MainObjectType must be set first, since the collection and the manager below are
            // both built from it.
            MainObjectType = typeof(Core.Business.ProductionCosts);
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
		}

        public ICostScript Script
        {
            get { return _script; }
            set { _script = value; }
        }

        private void UICosts_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                // A script failure while closing is shown in an error dialog instead of leaving
                // the close event.
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage dlg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd",System.Windows.Forms.MessageBoxIcon.Error);
                dlg.ShowDialog();
            }
        }

        private void MenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The ribbon item's Tag carries its ButtonID; anything thrown here, including a
                // Tag of another type, ends in the empty catch below without a message.
                ButtonID Code = (ButtonID)e.Item.Tag;
                switch (Code)
                {
                    case ButtonID.RUN_SCRIPTING_DICTIONARY:
                        ShowScriptingWindow();
                        break;
                    case ButtonID.SELECT_FROM:
                        // Any state other than Normal shows a message asking to save first; only
                        // in Normal is frmSelectCost opened modally.
                        if (oManager.ObjectState != Core.Enums.ObjectState.Normal)
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Najpierw zapisz zmiany", "Informacja");
                        }
                        else
                        {
                            frmSelectCost myform = new frmSelectCost();
                            myform.ShowDialog();
                        }
                        break;

                }
            }
            catch { }
        }

        private void ShowScriptingWindow()
        {
            ScriptingViewModel<ICostScript> viewModel = new ScriptingViewModel<ICostScript>(new ProductionCostScriptBuilder());
            ScriptingView view = new ScriptingView(viewModel);
            // The context is assigned before the modal dialog opens, so it is in place while the
            // dialog is shown.
            viewModel.Context = DataSourceCollection;
            view.ShowDialog();
            // Closing the editor without a compiled script leaves the current Script unchanged.
            if (viewModel.CompiledScript != null)
            {
                Script = viewModel.CompiledScript;
            }
        }

        public override void AfterLoad()
        {
            try
            {
                // A script error here is reported, and AfterLoad still goes on to switch the grid
                // to multi-row selection below.
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage dlg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                dlg.ShowDialog();
            }
            this.DictView.OptionsSelection.MultiSelect = true;
            this.DictView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
        }

        public override void DoLoadObject()
        {
            try
            {
                DataSourceCollection.Load();
                // Script is reassigned from the provider on every load, replacing one picked
                // earlier in the scripting window.
                Script = _scriptProvider.GetScript(new ProductionCostScriptBuilder(), true);
            }
            catch (Exception exp)
            {
                // Only the message text is kept, behind a prefix; the caller gets a plain
                // Exception without the original as inner exception.
                throw new Exception("Szczegóły: " + exp.Message);
            }
        }

        public override void ConfigureMenu()
        {
            // The second-to-last argument reduces to !DictionaryMode || DictionaryWihtEditMode:
            // DictionaryMode true with edit mode false gives false, the same case in which
            // SetBindings makes every column read-only.
            Navigation.Menu.MenuStandardInit(RibbonControlDoc, true, true, false, DictionaryMode, false, "Koszty",  (!DictionaryMode) || (DictionaryMode && DictionaryWihtEditMode),true);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            // Each column repeats one rule: read-only only when the form runs in DictionaryMode
            // without DictionaryWihtEditMode.
            uiColumn = oManager.AddColumn("Code", "Kod");
            if (DictionaryMode && !DictionaryWihtEditMode)
                uiColumn.ColumnReadOnly = true;

            // The Code column also carries a row-count summary, shown as the bare number.
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            uiColumn.SumaryDisplayFormat = "{0}";

            uiColumn.VisibleIndex = 0;
            
            uiColumn = oManager.AddColumn("Name", "Nazwa");
            if (DictionaryMode && !DictionaryWihtEditMode)
                uiColumn.ColumnReadOnly = true;

            uiColumn.VisibleIndex = 1;

            uiColumn = oManager.AddColumn("QTY", "Ilość", UIColumnPresentationType.NUMERIC_EDITING);
            // n5 is a numeric mask with five decimals, so a quantity of 2.5 shows as 2.50000.
            uiColumn.ColumnEditMask = "n5";
            if (DictionaryMode && !DictionaryWihtEditMode)
                uiColumn.ColumnReadOnly = true;

            uiColumn.VisibleIndex = 2;

            // The units list comes from the inventory service, with UoMCode and Name passed as its
            // field names.
            uiColumn = oManager.AddColumn("UoM", "JM", Core.Services.Inventory.GetUoMs(), "UoMCode", "Name");
            if (DictionaryMode && !DictionaryWihtEditMode)
                uiColumn.ColumnReadOnly = true;

            uiColumn.VisibleIndex = 3;

            uiColumn = oManager.AddColumn("UnitPrice", "Cena", UIColumnPresentationType.NUMERIC_EDITING);
            uiColumn.ColumnEditMask = "n5";
            if (DictionaryMode && !DictionaryWihtEditMode)
                uiColumn.ColumnReadOnly = true;
            uiColumn.VisibleIndex = 4;

            uiColumn = oManager.AddColumn("FixedPrice", "Stała", UIColumnPresentationType.CHECKBOX);
            if (DictionaryMode && !DictionaryWihtEditMode)
                uiColumn.ColumnReadOnly = true;
            uiColumn.VisibleIndex = 5;

            // The !Key suffix binds the column to the key of the referenced CostType, which the
            // lookup matches against ProductionCostType.ID and displays by Description.
            uiColumn = oManager.AddColumn("CostType!Key", "Rodzaj", UIColumnPresentationType.LOOKUP);
            uiColumn.LookupValueMember = "ID";
            uiColumn.LookupDisplayMember = "Description";
            uiColumn.ColumnLookupData = new XPCollection<Core.Business.ProductionCostType>(mUnitOfWork);
            if (DictionaryMode && !DictionaryWihtEditMode)
                uiColumn.ColumnReadOnly = true;
            uiColumn.VisibleIndex = 6;

            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;

        }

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
        /// Sizes the user panel and client area to 873×440 with font scaling, bracketed by
        /// BeginInit/EndInit on the unit of work and by suspended layout.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).BeginInit();
            this.SuspendLayout();
            // 
            // UserPanel
            // 
            this.UserPanel.Size = new System.Drawing.Size(873, 440);
            // 
            // UICosts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(873, 440);
            this.Name = "UICosts";
            this.Text = "Koszty dodatkowe";
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            this.ResumeLayout(false);
        }

    }

}
