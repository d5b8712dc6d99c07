/*
 * Shows the calendar types (ProductionCalendarTypes) as a dictionary grid with a code and a name
 * column. The constructor creates the collection and column manager in the form's unit of work.
 * DoLoadObject loads the rows and fetches the stored IShowCalendarTypesScript from a provider
 * taken from the session's Unity container. The script is called with the form after loading and
 * when the form closes, and its exceptions are shown in an error dialog. A ribbon button opens a
 * scripting editor over the same rows, and a compiled result replaces the current script.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using Prism.Unity;
using Unity;
using PrilaDex.Common.Platform.Scripting.Base.ViewModel;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel;

namespace PrilaDex.Manufacturing.UI
{
	/// <summary>
	/// Typ kalendarza
	/// </summary>
	public class UIShowCalendarTypes : UIBaseDictionary
	{
		/// <summary>
		/// Resolved in the constructor; only DoLoadObject asks it for a script.
		/// </summary>
		private ScriptProvider<IShowCalendarTypesScript> _scriptProvider;
		/// <summary>
		/// Null until a script is loaded or compiled; callers test for null before use.
		/// </summary>
		private IShowCalendarTypesScript _script;
		private System.ComponentModel.IContainer components;

		#region Property

		/// <summary>
		/// Skrypt
		/// </summary>
		public IShowCalendarTypesScript Script
		{
			get { return _script; }
			set { _script = value; }
		}

		#endregion

		#region Ustawienia

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public UIShowCalendarTypes()
		{
			// Pulled from the session's Unity container so the form needs no constructor
			// arguments.
			_scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IShowCalendarTypesScript>>();
			InitializeComponent();
            this.FormClosed += new FormClosedEventHandler(UIShowCalendarTypes_FormClosed);
            this.RibbonControlDoc.ItemClick += new ItemClickEventHandler(MenuItem_Click);

			// Assigned before the collection and manager, which both take it.
			MainObjectType = typeof(ProductionCalendarTypes);
			// Created unloaded; rows appear only after DoLoadObject calls Load.
			DataSourceCollection = new XPCollection(this.mUnitOfWork, MainObjectType);
			oManager = new UIManagerDict(this.MainObjectType, this.mUnitOfWork);
		}

        /// <summary>
        /// Passes the form to the script on close; a script exception is shown in a dialog rather
        /// than rethrown.
        /// </summary>
        private void UIShowCalendarTypes_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (Script != null)
                    Script.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage emMsg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Hand);
                emMsg.ShowDialog();
            }

        }
		#endregion

		#region Events

        /// <summary>
        /// Acts only on MenuScripting. Exceptions, such as a failed cast of a null or non-ButtonID
        /// Tag, are dropped silently.
        /// </summary>
        private void MenuItem_Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                switch ((ButtonID)e.Item.Tag)
                {
                    case ButtonID.MenuScripting:
                        ShowScriptingWindow();
                        break; 
                }
            }

            catch
            {
            }
        }

        /// <summary>
        /// Wyswietla okno początkowe modułu skryptowego
        /// </summary>
        private void ShowScriptingWindow()
        {
            // The builder matches the one in DoLoadObject, so edited and stored scripts share one
            // form.
            ScriptingViewModel<IShowCalendarTypesScript> vmScripting = new ScriptingViewModel<IShowCalendarTypesScript>(new ProductionShowCalendarTypesScriptBuilder());
            ScriptingView view = new ScriptingView(vmScripting);
            // The editor works on the grid's own collection, so a script sees the loaded types.
            vmScripting.Context = this.DataSourceCollection;
            view.ShowDialog();

            // With no compiled result, the previous Script stays in place.
            if (vmScripting.CompiledScript != null)
            {
                this.Script = vmScripting.CompiledScript;
            }
        }

		#endregion

		#region Persistence

		/// <summary>
		/// Metoda ładuje dane formatki
		/// </summary>
		public override void DoLoadObject()
		{
			try
			{
				// Load comes first; if it fails, the script fetch is skipped and Script is
				// unchanged.
				this.DataSourceCollection.Load();

				Script = _scriptProvider.GetScript(new ProductionShowCalendarTypesScriptBuilder(), true);
			}
			catch (Exception ex)
			{
				// Rewraps the error with a prefix; the inner exception and its stack trace are
				// lost.
				throw new Exception("Szczegóły: " + ex.Message);
			}
		}

		/// <summary>
		/// Konfiguracja menu
		/// </summary>
		public override void ConfigureMenu()
		{
            Navigation.Menu.MenuStandardInit(this.RibbonControlDoc, true, true, false, false, false, "Typy kalendarzy", true, true);
            // The ribbon goes to the manager after the standard menu is built on it.
            this.oManager.RibbonControlDoc = RibbonControlDoc;
		}

		/// <summary>
		/// Metoda uruchamiana w chwilę po załadowaniu formatki.
		/// </summary>
		public override void AfterLoad()
		{
            try
            {
                // Runs only when DoLoadObject found a script.
                if (Script != null)
                    Script.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage emMsg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Hand);
                emMsg.ShowDialog();
            }
		}

		#endregion

		#region GUI logic

		/// <summary>
		/// Bindowanie kontrolek
		/// </summary>
		public override void SetBindings()
		{
			// Code column carries a Count summary, so 5 types show "5".
			uiColumn = this.oManager.AddColumn("Code", "Typ kalendarza");
			// Dictionary mode makes both Code and Name read-only.
			if (this.DictionaryMode == true)			
				uiColumn.ColumnReadOnly = true;			
			uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
			uiColumn.SumaryDisplayFormat = "{0}";

			uiColumn = this.oManager.AddColumn("Name", "Nazwa");
			if (this.DictionaryMode == true)			
				uiColumn.ColumnReadOnly = true;			

			// Data source and grid are set after both columns exist.
			this.oManager.GridDatasourceCollection = this.DataSourceCollection;
			this.oManager.Grid = this.DictGrid;
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				// Components are released only on an explicit Dispose, and base.Dispose runs in
				// finally even if this throws.
				if (disposing && (components != null))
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
            this.DictGrid.Size = new System.Drawing.Size(580, 311);
            // 
            // DictView
            // 
            this.DictView.OptionsBehavior.ImmediateUpdateRowPosition = false;
			this.DictView.OptionsDetail.EnableMasterViewMode = false;
			this.DictView.OptionsFilter.AllowFilterEditor = false;
			this.DictView.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
			this.DictView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.DictView.OptionsView.ColumnAutoWidth = false;
			this.DictView.OptionsView.EnableAppearanceEvenRow = true;
			this.DictView.OptionsView.HeaderFilterButtonShowMode = DevExpress.XtraEditors.Controls.FilterButtonShowMode.Button;
			this.DictView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			// 
			// UserPanel
			// 
			this.UserPanel.Size = new System.Drawing.Size(580, 311);
			// 
			// UIShopCalendarTypes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(580, 311);
			this.Name = "UIShopCalendarTypes";
			this.Text = "Typy kalendarzy";
			((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
			this.UserPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
