using System;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UI.Dictionaries;
using DevExpress.XtraNavBar;
using DevExpress.XtraTab;
using DevExpress.XtraBars;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Dictionaries;
using PrilaDex.Manufacturing.Core.DataTypes;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using Symfonia.Common.Defs;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.Core.Exceptions;
using PrilaDex.Manufacturing.WPF.ViewModel.ProductionOrder;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel.ProductionOrderType;
using System.Windows;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Enums;
using Prism.Unity;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
	/// <summary>
	/// Summary description for UIPlanningTypes.
	/// </summary>
	public class UIPlanningTypes : UITemplates.UIBaseDictionary
	{
		#region Fields

		private ScriptProvider<IPlanningTypesScript> _scriptProvider;

		private IPlanningTypesScript _script;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Properties

		public IPlanningTypesScript Script
		{
			get { return _script; }
			set { _script = value; }
		}

		#endregion

		#region Methods

		public UIPlanningTypes()
		{
			_scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IPlanningTypesScript>>();

			InitializeComponent();

			FormClosed += UIPlanningTypes_FormClosed;
			RibbonControlDoc.ItemClick += MenuItem_Click;

			base.MainObjectType = typeof(ProductionPlanType);

			base.DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
			base.oManager = new PrilaDex.Manufacturing.UI.UITemplates.UIManagerDict(MainObjectType, mUnitOfWork);
		}

		#region Scripting

		private void UIPlanningTypes_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				Script?.FormClosed(this);
			}
			catch (Exception ex)
			{
				UIErrorMessage dialog = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
				dialog.ShowDialog();
			}
		}
		private void MenuItem_Click(object sender, ItemClickEventArgs e)
		{
			try
			{
				switch ((ButtonID)e.Item.Tag)
				{
					case ButtonID.ScriptSimpleXtraGridManufacturingWindow:
						ShowScriptingWindow();
						break;
					default: break;
				}
			}
			catch
			{ }
		}
		private void ShowScriptingWindow()
		{
			ScriptingViewModel<IPlanningTypesScript> viewModel = new ScriptingViewModel<IPlanningTypesScript>(new ProductionPlanningTypesScriptBuilder());

			ScriptingView view = new ScriptingView(viewModel);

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
				Script?.FormLoaded(this);
			}
			catch (Exception ex)
			{
				UIErrorMessage dialog = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
				dialog.ShowDialog();
			}
		}
		#endregion
		public override void DoLoadObject()
		{
			try
			{
				DataSourceCollection.Load();

				Script = _scriptProvider.GetScript(new ProductionPlanningTypesScriptBuilder(), true);
			}
			catch (Exception ex)
			{
				throw new Exception("Szczegóły: " + ex.Message);
			}
		}

		public override void ConfigureMenu()
		{
			Navigation.Menu.MenuStandardInit(this.RibbonControlDoc, true, true, false, false, false, "Typy planów", true, true);

			oManager.RibbonControlDoc = this.RibbonControlDoc;
		}

		public override void SetBindings()
		{

			int visibleIndex = 0;
			
			uiColumn = oManager.AddColumn("Code", "Typ planu");
			uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
			uiColumn.SumaryDisplayFormat = "{0}";
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("Description", "Opis");
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("Prefix", "Prefix");
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("Sufix", "Sufix");
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("SufixYear", "Rok", Enums.UIColumnPresentationType.CheckBox);
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("OrderType!Key", "Typ zlecenia", 
				new XPCollection<ProductionOrderType>(mUnitOfWork), "ID", "Description");
			uiColumn.VisibleIndex = visibleIndex++;
			uiColumn.ColumnLookupShowDelete = true;

			if (UIGlobals.UISession.Forte)
			{
				uiColumn = oManager.AddColumn("OrderTypeForSemiproducts!Key", "Typ zlecenia półprodukty",
				new XPCollection<ProductionOrderType>(mUnitOfWork), "ID", "Description");
				uiColumn.ColumnWidth = 150;
				uiColumn.VisibleIndex = visibleIndex++;
			}

			uiColumn = oManager.AddColumn("SalesOrderType", "Typ ZO");
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("SalesItemPriority", "Priorytet domyślny zamówień", PrilaDex.Manufacturing.Core.Enums.EnumHelper.ToList(typeof(PrilaDex.Manufacturing.Core.Enums.PlanningPriority)), "", "");
			uiColumn.ColumnWidth = 180;
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("DueDateOrders", "Termin zamówień", Enums.UIColumnPresentationType.ColumnLookupEdit, "Key", "Value");
			uiColumn.ColumnLookupData = PrilaDex.Manufacturing.Core.Enums.EnumHelper.ToList(typeof(PrilaDex.Manufacturing.Core.Enums.PlanningDefaultDueDate));
			uiColumn.ColumnWidth = 130;
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("ManualItemPriority", "Priorytet domyślny pozostałe", PrilaDex.Manufacturing.Core.Enums.EnumHelper.ToList(typeof(PrilaDex.Manufacturing.Core.Enums.PlanningPriority)), "", "");
			uiColumn.ColumnWidth = 180;
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("DueDateOther", "Termin pozostałych", Enums.UIColumnPresentationType.ColumnLookupEdit, "Key", "Value");
			uiColumn.ColumnLookupData = PrilaDex.Manufacturing.Core.Enums.EnumHelper.ToList(typeof(PrilaDex.Manufacturing.Core.Enums.PlanningDefaultDueDate));
			uiColumn.ColumnWidth = 130;
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("NoItemExpand", "Blokuj rozwijanie", Enums.UIColumnPresentationType.CheckBox);
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("DefaultCalendar!Key", "Kalendarz",
				new XPCollection<ProductionCalendarTypes>(mUnitOfWork), "ID", "Name");
			uiColumn.ColumnWidth = 130;
			uiColumn.ColumnLookupShowDelete = true;
			uiColumn.ColComboClick += new UITemplates.UIColumn.ColComboClickEventHandler(this.ClearCalendarID);
			uiColumn.VisibleIndex = visibleIndex++;

			uiColumn = oManager.AddColumn("Department!Key", "Wydział",
				new XPCollection<ProductionDepartment>(mUnitOfWork), "ID", "Code");
			uiColumn.ColumnWidth = 130;
			uiColumn.VisibleIndex = visibleIndex++;

			oManager.GridDatasourceCollection = DataSourceCollection;
			oManager.Grid = DictGrid;
		}

		private void ClearCalendarID(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
				return;

			((dynamic)sender).EditValue = "";

			this.MainFormObject = (this.DictView.GetFocusedRow() as ProductionPlanType);

			if (this.MainFormObject != null)
			{
				(this.MainFormObject as ProductionPlanType).DefaultCalendar = null;

				this.DictView.RefreshEditor(true);
			}
		}
		#endregion
		#region Windows.Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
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
			this.DictGrid.Size = new System.Drawing.Size(894, 336);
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
			this.UserPanel.Size = new System.Drawing.Size(894, 336);
			// 
			// UIPlanningTypes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(894, 336);
			this.Name = "UIPlanningTypes";
			this.Text = "Typy planów";
			((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
			this.UserPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
