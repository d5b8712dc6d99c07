/*
 * Shows the shop calendar entries (ProductionCalendarDetails) in an editable dictionary grid with
 * four columns: calendar type, weekday, start time and end time. The constructor builds the XPO
 * collection and the column manager in the form's unit of work. DoLoadObject fills the collection
 * and fetches the stored IShowCalendarsScript from a provider resolved from the session's Unity
 * container. That script is called with this form in AfterLoad and on FormClosed, and any error it
 * raises is shown in a modal dialog. The ribbon's scripting button opens an editor over the same
 * collection, and a successfully compiled script replaces the current one.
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
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel;

namespace PrilaDex.Manufacturing.UI
{
	/// <summary>
	/// Lista kalendarzy zakładowych
	/// </summary>
	public class UIShopCalendars : UIBaseDictionary
	{
		/// <summary>
		/// Resolved once in the constructor and used again only by DoLoadObject.
		/// </summary>
		private ScriptProvider<IShowCalendarsScript> _scriptProvider;
		/// <summary>
		/// Stays null until DoLoadObject or the scripting window assigns a script, so every caller
		/// checks for null first.
		/// </summary>
		private IShowCalendarsScript _script;
		private System.ComponentModel.IContainer components;

		#region Property

		/// <summary>
		/// Skrypt
		/// </summary>
		public IShowCalendarsScript Script
		{
			get { return _script; }
			set { _script = value; }
		}

		#endregion

		#region Ustawienia

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public UIShopCalendars()
		{
			// Taken from the session-wide Unity container, which lets the form be created without
			// arguments.
			_scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IShowCalendarsScript>>();
			InitializeComponent();
			InitializeComponent();
            this.FormClosed += new FormClosedEventHandler(UIShopCalendars_FormClosed);
            this.RibbonControlDoc.ItemClick += new ItemClickEventHandler(MenuItem_Click);

			// Set first because the collection and the manager below both take this type.
			MainObjectType = typeof(ProductionCalendarDetails);
			// Bound to the form's unit of work but not loaded yet; DoLoadObject calls Load.
			DataSourceCollection = new XPCollection(this.mUnitOfWork, MainObjectType);
			// SetBindings adds columns to this manager, and ConfigureMenu hands it the ribbon.
			oManager = new UIManagerDict(this.MainObjectType, this.mUnitOfWork);
		}

        /// <summary>
        /// The script gets a last call with the form; an exception is reported in a dialog and does
        /// not stop the close.
        /// </summary>
        private void UIShopCalendars_FormClosed(object sender, FormClosedEventArgs e)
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
        /// Only the MenuScripting tag is acted on. Any exception, including the cast failing on a
        /// null or non-ButtonID Tag, is swallowed.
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
            // Uses the same builder type as DoLoadObject, so an edited script has the same shape
            // as the stored one.
            ScriptingViewModel<IShowCalendarsScript> vmScripting = new ScriptingViewModel<IShowCalendarsScript>(new ProductionShowCalendarsScriptBuilder());
            ScriptingView view = new ScriptingView(vmScripting);
            // The editor's context is the grid's own collection, so the script sees the rows on
            // screen.
            vmScripting.Context = this.DataSourceCollection;
            view.ShowDialog();

            // Closing the editor without a compiled script keeps the current Script.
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
				// Rows are loaded before the script is fetched. If Load throws, Script keeps its
				// earlier value.
				this.DataSourceCollection.Load();

				Script = _scriptProvider.GetScript(new ProductionShowCalendarsScriptBuilder(), true);
			}
			catch (Exception ex)
			{
				// Only the message survives, with a prefix; the original exception type and stack
				// trace are not attached.
				throw new Exception("Szczegóły: " + ex.Message);
			}
		}

        /// <summary>
        /// Konfiguracja menu
        /// </summary>
        public override void ConfigureMenu()
        {
            Navigation.Menu.MenuStandardInit(this.RibbonControlDoc, true, true, false, false, false, "Kalendarze", true, true);
            // The manager gets the ribbon only after the standard menu has been set up on it.
            this.oManager.RibbonControlDoc = RibbonControlDoc;
        }

		/// <summary>
		/// Metoda uruchamiana w chwilę po załadowaniu formatki.
		/// </summary>
		public override void AfterLoad()
		{
            try
            {
                // Depends on DoLoadObject having fetched a script; with none stored, nothing runs.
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
			// Bound to the key of the referenced calendar type; the lookup maps that ID to the
			// type's Name and reads the types in the same unit of work.
			uiColumn = oManager.AddColumn("Calendar!Key", "Typ kalendarza", new XPCollection<ProductionCalendarTypes>(this.mUnitOfWork), "ID", "Name");
			// Count summary under the first column, so 14 rows show "14".
			uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
			uiColumn.SumaryDisplayFormat = "{0}";
			uiColumn.VisibleIndex = 0;

			// Combo values are the WeekDay enum turned into Key/Value pairs by EnumHelper.
			uiColumn = oManager.AddColumn("Day", "Dzień tygodnia", UIColumnPresentationType.eComboBox, "Key", "Value");
			uiColumn.ColumnLookupData = EnumHelper.ToList(typeof(WeekDay));
			// In dictionary mode only the weekday is locked; the time columns stay editable.
			if (this.DictionaryMode == true)			
				uiColumn.ColumnReadOnly = true;			
			uiColumn.VisibleIndex = 1;

            uiColumn = oManager.AddColumn("StartTime", "Rozpoczęcie", UIColumnPresentationType.eTime);
			uiColumn.VisibleIndex = 2;

            uiColumn = oManager.AddColumn("EndTime", "Koniec", UIColumnPresentationType.eTime);
			uiColumn.VisibleIndex = 3;

			// Collection and grid are assigned after all columns have been added.
			oManager.GridDatasourceCollection = DataSourceCollection;
			oManager.Grid = DictGrid;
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
				// Components are freed only on an explicit Dispose, and base.Dispose runs in
				// finally even if that step throws.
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
            this.DictGrid.Size = new System.Drawing.Size(649, 306);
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
			this.UserPanel.Size = new System.Drawing.Size(649, 306);
			// 
			// UIShopCalendars
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(649, 306);
			this.Name = "UIShopCalendars";
			this.Text = "Kalendarze";
			((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
			this.UserPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
