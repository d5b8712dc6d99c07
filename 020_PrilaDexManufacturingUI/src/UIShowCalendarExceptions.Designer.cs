using System;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UI.Dictionaries;
using DevExpress.XtraNavBar;
using DevExpress.XtraTab;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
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
using System.Dynamic;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders.Common;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using Prism.Unity;
using Unity;


namespace PrilaDex.Manufacturing.UI
{
	/// <summary>
	/// Summary description for UIShowCalendarExceptions.
	/// </summary>
	public class UIShowCalendarExceptions : UITemplates.UIBaseDictionary
	{
		#region Fields

		private ScriptProvider<IShowCalendarExceptionsScript> _scriptProvider;

		private IShowCalendarExceptionsScript _script;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Properties

		public IShowCalendarExceptionsScript Script
		{
			get { return _script; }
			set { _script = value; }
		}

		#endregion

		#region Methods

		public UIShowCalendarExceptions()
		{
			_scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IShowCalendarExceptionsScript>>();
			InitializeComponent();

			FormClosed += UIShowCalendarExceptions_FormClosed;
			RibbonControlDoc.ItemClick += MenuItem_Click;

			base.MainObjectType = typeof(ProductionCalendarExceptions);
			base.DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
			base.oManager = new PrilaDex.Manufacturing.UI.UITemplates.UIManagerDict(MainObjectType, mUnitOfWork);
		}

		#region Scripting

		private void UIShowCalendarExceptions_FormClosed(object sender, FormClosedEventArgs e)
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
			ScriptingViewModel<IShowCalendarExceptionsScript> viewModel = new ScriptingViewModel<IShowCalendarExceptionsScript>(new ProductionShowCalendarExceptionsScriptBuilder());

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

				Script = _scriptProvider.GetScript(new ProductionShowCalendarExceptionsScriptBuilder(), true);
			}
			catch (Exception ex)
			{
				throw new Exception("Szczegóły: " + ex.Message);
			}
		}

		public override void ConfigureMenu()
		{
			Navigation.Menu.MenuStandardInit(this.RibbonControlDoc, true, true, false, false, false, "Kalendarze - wyjątki", true, true);

			oManager.RibbonControlDoc = this.RibbonControlDoc;
		}

		public override void SetBindings()
		{
			uiColumn = oManager.AddColumn("Calendar!Key", "Typ kalendarza",
				new XPCollection<ProductionCalendarTypes>(mUnitOfWork), "ID", "Name");
			uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
			uiColumn.SumaryDisplayFormat = "{0}";
			uiColumn.VisibleIndex = 0;

			uiColumn = oManager.AddColumn("Date", "Dzień", Enums.UIColumnPresentationType.CheckBoxDate);
			uiColumn.VisibleIndex = 1;

			uiColumn = oManager.AddColumn("Machine!Key", "Stanowisko", 
				new XPCollection<ProductionMachine>(mUnitOfWork),"ID","Name");
			uiColumn.VisibleIndex = 2;

			uiColumn = oManager.AddColumn("IsNonWorkingDay", "Wolny", Enums.UIColumnPresentationType.CheckBox);
			uiColumn.VisibleIndex = 3;

			uiColumn = oManager.AddColumn("Description", "Opis", Enums.UIColumnPresentationType.String);
			uiColumn.VisibleIndex = 4;

			uiColumn = oManager.AddColumn("StartTime", "Rozpoczęcie", Enums.UIColumnPresentationType.CheckBoxTimeEdit);
			uiColumn.VisibleIndex = 5;

			uiColumn = oManager.AddColumn("EndTime", "Koniec", Enums.UIColumnPresentationType.CheckBoxTimeEdit);
			uiColumn.VisibleIndex = 6;

			oManager.GridDatasourceCollection = DataSourceCollection;
			oManager.Grid = DictGrid;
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
			this.DictGrid.Size = new System.Drawing.Size(625, 297);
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
			this.UserPanel.Size = new System.Drawing.Size(625, 297);
			// 
			// UIShopCalendarExceptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(625, 297);
			this.Name = "UIShopCalendarExceptions";
			this.Text = "Kalendarze - wyjątki";
			((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
			this.UserPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
