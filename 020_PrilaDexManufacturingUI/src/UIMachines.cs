/*
 * Shows a grid form for ProductionMachine records on top of UIBaseDictionary. A ScriptProvider
 * resolved from the session's Unity container supplies a script in DoLoadObject, AfterLoad and
 * FormClosed call into it, and the ribbon's scripting button can replace it. Menu input arrives by
 * two paths: the ribbon ItemClick handler opens the scripting window, and the inherited
 * MenuButtonClick event runs the receipt-reference update. The machine-center and calendar lookup
 * columns show a delete button whose handlers clear the matching reference on the focused machine.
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
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.Core.Application;
using Prism;
using Prism.Unity;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
	public class UIMachines : UIBaseDictionary
	{
		/// <summary>
		/// Resolved once in the constructor and asked for the machines script on every
		/// DoLoadObject.
		/// </summary>
		private ScriptProvider<IMachinesScript> _scriptProvider;
		/// <summary>
		/// Null until set; the ?. calls in AfterLoad and the close handler skip it then.
		/// </summary>
		private IMachinesScript _script;
		private System.ComponentModel.IContainer components;

		public UIMachines() : base()
		{
			// The session's ServiceContainer is cast to PrismBootstrapperBase; another type there
			// makes the cast throw and the form is not built.
			_scriptProvider = ((PrismBootstrapperBase)((SessionData)UIGlobals.UISession).ServiceContainer).Container.GetContainer().Resolve<ScriptProvider<IMachinesScript>>();
			InitializeComponent();

            RibbonControlDoc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(MenuItem_Click);

            FormClosed += new System.Windows.Forms.FormClosedEventHandler(UIMachineCenters_FormClosed);

            // MainObjectType is set before the collection and manager, which are both built from
            // it.
            MainObjectType = typeof(Core.Business.ProductionMachine);
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);

            // Routes the receipt-update button, which MenuItem_Click does not handle.
            MenuButtonClick += UIMachineCenters_MenuButtonClick;
		}

        public IMachinesScript Script
        {
            get { return _script; }
            set { _script = value; }
        }

        private void UIMachineCenters_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                // Script errors on close are shown in a dialog rather than leaving the event.
                Script?.FormClosed(this);
            }
            catch(Exception ex)
            {
                UIErrorMessage dlg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                dlg.ShowDialog();
            }
        }

        private void MenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Only RUN_SCRIPTING_DICTIONARY is handled; other codes do nothing, and any
                // exception, including a Tag that is not a ButtonID, is dropped by the empty
                // catch.
                ButtonID Code = (ButtonID)e.Item.Tag;
                switch (Code)
				{
                    case ButtonID.RUN_SCRIPTING_DICTIONARY:
                        ShowScriptingWindow();
                        break;
                }
            }
            catch { }
        }

		private void ShowScriptingWindow()
		{
            
                ScriptingViewModel<IMachinesScript> viewModel = new ScriptingViewModel<IMachinesScript>(new ProductionMachinesScriptBuilder());
                ScriptingView view = new ScriptingView(viewModel);
                // Context is set before the modal dialog; if no compiled script comes back, the
                // current Script stays.
                viewModel.Context = DataSourceCollection;
                view.ShowDialog();
                if (viewModel.CompiledScript != null)
                {
                    Script = viewModel.CompiledScript;
                }
            
        }

        public override void AfterLoad()
        {
            try
            {
                // Script errors are reported in a dialog and AfterLoad still returns normally.
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage dlg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                dlg.ShowDialog();
            }
        }

        public override void DoLoadObject()
        {
            try
            {
                DataSourceCollection.Load();
                // Reassigns Script from the provider on every load, replacing one picked in the
                // scripting window.
                Script = _scriptProvider.GetScript(new ProductionMachinesScriptBuilder(), true);
            }
            catch (Exception exp)
            {
                // Only the message text survives, behind a prefix; the original exception is not
                // attached as inner exception.
                throw new Exception("Szczegóły: " + exp.Message);
            }
        }

        public override void ConfigureMenu()
        {
            // Uses the machine-centers ribbon layout, then gives the manager the same ribbon
            // control.
            Navigation.Toolbars.MenuMachineCentersDict(RibbonControlDoc, true, true, false, false, "Stanowiska",true);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            // Unlike the costs form, only the machine-center column becomes read-only, and in
            // DictionaryMode regardless of any edit mode.
            uiColumn = oManager.AddColumn("Code", "Kod");
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            uiColumn.SumaryDisplayFormat = "{0}";
            uiColumn.VisibleIndex = 0;

            uiColumn = oManager.AddColumn("Name","Nazwa");
            uiColumn.VisibleIndex = 1;

            // Lookup over all ProductionMachineCenter rows of the unit of work, keyed by ID and
            // shown by Name; ColumnLookupShowDelete adds the delete button that
            // uiColumn_ColComboClick reacts to.
            uiColumn = oManager.AddColumn("MachineCenter!Key", "Gniazdo",new XPCollection<Core.Business.ProductionMachineCenter>(mUnitOfWork), "ID", "Name");
            uiColumn.ColComboClick += uiColumn_ColComboClick;
            uiColumn.ColumnLookupShowDelete = true;
            if (DictionaryMode)
                uiColumn.ColumnReadOnly = true;
            uiColumn.VisibleIndex = 2;

            uiColumn = oManager.AddColumn("Efficiency", "Dzienna wydajność", UIColumnPresentationType.NUMERIC);
            // n2 shows efficiency with two decimals, so 12.5 appears as 12.50.
            uiColumn.ColumnEditMask = "n2";
            uiColumn.VisibleIndex = 3;

            // Same lookup pattern for calendars; this column stays editable in DictionaryMode, and
            // its delete button goes to colCalendar_ColComboClick.
            uiColumn = oManager.AddColumn("Calendar!Key", "Kalendarz", new XPCollection<Core.Business.ProductionCalendarTypes>(mUnitOfWork), "ID", "Name");
            uiColumn.ColComboClick += colCalendar_ColComboClick;
            uiColumn.ColumnLookupShowDelete = true;
            uiColumn.VisibleIndex = 4;


            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;

        }

        void colCalendar_ColComboClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Other editor buttons, such as the drop-down, are ignored here.
            if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Delete) return;
            // Overwrites the shared MainFormObject field; with no focused row or one that is not a
            // ProductionMachine it becomes null and the reset is skipped, though the editor value
            // below is still cleared.
            MainFormObject = DictView.GetFocusedRow() as ProductionMachine;

            if (MainFormObject != null)
            {
                ((Core.Business.ProductionMachine)MainFormObject).Calendar = null;
                // RefreshEditor(true) updates the open editor after Calendar has been set to null
                // on the machine.
                DictView.RefreshEditor(true);
            }

            // Wywołuje wyczyszczenie rekordu                                               
            ((dynamic)sender).EditValue = "";

        }

        void uiColumn_ColComboClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Delete) return;
            // Same flow as the calendar handler, but the MachineCenter reference is cleared
            // instead.
            MainFormObject = DictView.GetFocusedRow() as ProductionMachine;

            if (MainFormObject != null)
            {
                ((Core.Business.ProductionMachine)MainFormObject).MachineCenter = null;
                DictView.RefreshEditor(true);
            }

            // Wywołuje wyczyszczenie rekordu                                               
            ((dynamic)sender).EditValue = "";

        }

        void UIMachineCenters_MenuButtonClick(ref string menuName, DevExpress.XtraBars.BarItem Button)
        {
            // The button's Tag carries its ButtonID; only the receipt-update code is acted on.
            ButtonID Code = (ButtonID)Button.Tag;
            switch (Code)
            {
                case ButtonID.DICT_MACHINE_CENTERS_UPDATE_RECEIPT:
                    // The progress indicator brackets the service call; with no try block,
                    // StopProgress runs only when UpdateReceiptReferrences returns normally.
                    UIGlobals.UISession.StartProgress("Aktualizacja danych...");
                    Core.Services.Manufacture.UpdateReceiptReferrences();
                    UIGlobals.UISession.StopProgress();
                    break;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The designer container is disposed only on explicit disposal; base disposal runs
                // in finally either way.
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
        /// Sets 789×527 sizes for grid, panel and client area and a fixed set of DictView options
        /// (no column menu, filter editor or filter panel, no auto column width, even-row
        /// appearance), bracketed by BeginInit/EndInit on the unit of work, grid and view and by
        /// suspended layout.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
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
            this.DictGrid.Size = new System.Drawing.Size(789, 527);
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
            this.DictView.OptionsView.HeaderFilterButtonShowMode = DevExpress.XtraEditors.Controls.FilterButtonShowMode.Button;
            this.DictView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // 
            // UserPanel
            // 
            this.UserPanel.Size = new System.Drawing.Size(789, 527);
            // 
            // UIMachines
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(789, 527);
            this.Name = "UIMachines";
            this.Text = "Stanowiska";
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
            this.UserPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }

	
}
