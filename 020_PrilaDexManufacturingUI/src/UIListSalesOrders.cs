/*
 * Shows a sales-order list in a multi-select grid, sorted by order ID and then order date once its
 * data is loaded. A user script, fetched from the Unity-resolved provider in AfterLoad or compiled
 * in the scripting window opened by the UserScript button, is called on form load and close.
 * Exceptions from the script are shown in an error dialog. Layout saves, loads and deletes write
 * or remove <ViewLayoutsDirectoryPathPZF>\<ListID>\<layoutName>_Form.xml beside the grid layout,
 * and restoring removes Form_<ListID>.xml in the root layout directory.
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
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.XtraGanttView;
using PrilaDex.Manufacturing.Module;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors.Repository;
using System.IO;
using System.IO.Compression;
using DevExpress.XtraGrid;
using DevExpress.Xpo.DB.Exceptions;
using System.Data.SqlTypes;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using Prism.Unity;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    public class UIListSalesOrders : UIDocList
    {
        /// <summary>
        /// Resolved once in the constructor from the session's Unity container and used only in
        /// AfterLoad.
        /// </summary>
        private ScriptProvider<IListSalesOrdersScript> _scriptProvider;
        /// <summary>
        /// Null until AfterLoad or the scripting window sets it; calls through Script are
        /// null-conditional, so no script means no hooks.
        /// </summary>
        private IListSalesOrdersScript _script = null;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Passed to the menu initializer in ConfigureMenu; it starts false.
        /// </summary>
        bool mChooseAll = false;

        public UIListSalesOrders(string objectID, string KeyList) : base(KeyList, false)
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IListSalesOrdersScript>>();

            InitializeComponent();
            this.ID = objectID;
            // Multi-select is switched on in the constructor, before any data or script is loaded.
            gvList.OptionsSelection.MultiSelect = true;
            this.FormClosed += UIListSalesOrders_FormClosed;

            OnOtherMenuButtonClick += UIListSalesOrders_OnOtherMenuButtonClick;

        }

        private void UIListSalesOrders_OnOtherMenuButtonClick(ButtonID buttonID, object sender, ItemClickEventArgs e)
        {
            switch (buttonID)
            {
                case ButtonID.UserScript:
                    ShowScriptingWindow();
                    break;
            }
        }
        private void UIListSalesOrders_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Runs after the form has closed, so a throwing script is reported but cannot keep
                // it open.
                this.Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage uiError = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                uiError.ShowDialog();
            }
        }

        public IListSalesOrdersScript Script
        {
            get => _script;
            set => _script = value;
        }

        private void ShowScriptingWindow()
        {
            var viewModel = new ScriptingViewModel<IListSalesOrdersScript>(new ProductionListSalesOrdersScriptBuilder());
            var window = new ScriptingView(viewModel);
            // The list control is handed to the editor before ShowDialog so it is available while
            // the modal window is open.
            viewModel.Context = List;

            window.ShowDialog();
            // Closing the window without a compiled script keeps the script already in place.
            if (viewModel.CompiledScript != null)
            {
                Script = viewModel.CompiledScript;
            }
        }

        public override void AfterLoad()
        {
            // Assigned before FormLoaded is called, so the hook runs on the freshly fetched
            // script.
            Script = _scriptProvider.GetScript(new ProductionListSalesOrdersScriptBuilder(), true);
            
            try
            {
                this.Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage uiError = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                uiError.ShowDialog();
            }
        }

        public override void ConfigureMenu()
        {
            PrilaDex.Manufacturing.UI.Navigation.Toolbars.MenuListSalesOrdersInitialize(this.RibbonControlDoc, DictionaryMode, mChooseAll);
            ConfigureMenuFilters();
        }


        public override void AfterDoLoadData()
        {
            try
            {
                // With no columns yet there is nothing to sort.
                if(gvList.Columns.Count > 0)
                {
                    // OrderID becomes the primary sort and OrderDate the secondary; a missing
                    // column makes ColumnByFieldName return null, and the empty catch ends the
                    // step, so OrderID stays sorted alone when only OrderDate is absent.
                    GridColumn c = gvList.Columns.ColumnByFieldName("OrderID");
                    c.SortIndex = 0;
                    c = gvList.Columns.ColumnByFieldName("OrderDate");
                    c.SortIndex = 1;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns false and warns when more than 100 rows are selected, unless the session is
        /// Forte or the parameter disabling planning quantity checks is true; for example 150
        /// selected rows with the parameter false fail.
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

        public override void AfterSaveDefaultLayout(string layoutName)
        {
            string SubDirectory = Module.Defs.ViewLayoutsDirectoryPathPZF + "\\" + ListID;
            // Example: ListID ORDERS and layout Main give
            // <ViewLayoutsDirectoryPathPZF>\ORDERS\Main_Form.xml.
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
            // A null layout name is skipped because layoutName.ToString() would throw.
            if (layoutName != null)
            {
                string SubDirectory = Module.Defs.ViewLayoutsDirectoryPathPZF + "\\" + ListID;

                string s = SubDirectory + "\\" + layoutName.ToString() + "_Form.xml";

                LoadFormLayout(this, s);
            }
        }
        public override void AfterRestoreLayout(string layoutName)
        {
            // Only the root-level Form_<ListID>.xml is removed; per-layout form files stay.
            if (File.Exists(Module.Defs.ViewLayoutsDirectoryPathPZF + "\\Form_" + ListID + ".xml"))
            {
                File.Delete(Module.Defs.ViewLayoutsDirectoryPathPZF + "\\Form_" + ListID + ".xml");
            }
        }

        public override void AfterDeleteLayout(string layoutName)
        {
            string SubDirectory = Module.Defs.ViewLayoutsDirectoryPathPZF + "\\" + ListID;
            // Checked first, so a layout without a form file is deleted without error.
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
            // UIListSalesOrders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(753, 594);
            this.Name = "UIListSalesOrders";
            this.Text = "Lista pozycji zamówień";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
