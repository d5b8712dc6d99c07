/*
 * Shows an editable grid of ProductionDepartment records and runs a user script when the form
 * loads and closes, with a scripting editor that can replace that script. It also offers a
 * workers-import action for the selected department. The import dialog works on the form's own
 * unit of work, so its OK or Cancel result decides whether all pending changes are committed, or
 * rolled back and then undone object by object. Ribbon clicks arrive through the base class's
 * MenuButtonClick event, and a focused-row handler turns one ribbon item on only while a row is
 * focused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Printing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraReports.UI;
using Prism.Unity;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Business.Constant;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.DataEditor;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.Navigation.MenuNavigationControllers;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.ViewModel;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    public class UIUserGroupsDict : UIBaseDictionary
    {
        /// <summary>
        /// Resolved once in the constructor and used by DoLoadObject to get the script after the
        /// collection loads.
        /// </summary>
        private readonly ScriptProvider<IUserGroupsDictScript> _scriptProvider;
        private IUserGroupsDictScript _script;
        private System.ComponentModel.IContainer components;

        public UIUserGroupsDict()
        {
            _scriptProvider =
                UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IUserGroupsDictScript>>();
            InitializeComponent();
            FormClosed += UIUserGroupsDict_FormClosed;

            // The collection, the manager and later the import dialog all work on mUnitOfWork,
            // which is why committing or rolling it back affects every pending edit at once.
            MainObjectType = typeof(ProductionDepartment);
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
            MenuButtonClick += UIUserGroupsDict_MenuButtonClick;
            // Keeps the ribbon item with Id 73 enabled only while the grid has a focused row.
            DictView.FocusedRowChanged += DictView_FocusedRowChanged;
        }

        public IUserGroupsDictScript Script
        {
            get => _script;
            set => _script = value;
        }

        private void UIUserGroupsDict_FormClosed(object sender, FormClosedEventArgs e)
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

        private void ShowScriptingWindow()
        {
            ScriptingViewModel<IUserGroupsDictScript> scriptingViewModel = new ScriptingViewModel<IUserGroupsDictScript>(new ProductionUserGroupsDictScriptBuilder());
            WPF.Views.ScriptingView scriptingView = new WPF.Views.ScriptingView(scriptingViewModel);

            // The script editor works against the same collection that the grid displays.
            scriptingViewModel.Context = DataSourceCollection;

            scriptingView.ShowDialog();
            // If nothing was compiled, the current script stays in place.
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
                // The collection is loaded first; if the load fails, no script is requested.
                Script = _scriptProvider.GetScript(new ProductionUserGroupsDictScriptBuilder(), true);
            }
            catch (Exception x)
            {
                // Only the message survives, with a prefix; the inner exception is not attached.
                throw (new Exception("Szczegóły: " + x.Message));
            }
        }

        public override void ConfigureMenu()
        {
            PrilaDex.Manufacturing.UI.Navigation.Toolbars.MenuUserGroupsDict(RibbonControlDoc, true, true, false, false, false, "", true);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            // The Code column footer counts rows and shows the number alone, such as 7 for seven
            // departments.
            uiColumn = oManager.AddColumn("Code", "Kod wydziału");
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            uiColumn.SumaryDisplayFormat = "{0}";

            uiColumn = oManager.AddColumn("Name", "Nazwa");

            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }

        private void DictView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            BarItem tmpBarItem = null;
            // A linear scan over the ribbon items for the first one whose Id is 73; if none
            // matches, the handler changes nothing.
            foreach (BarItem item in oManager.RibbonControlDoc.Items)
            {
                if (item.Id == 73)
                {
                    tmpBarItem = item;
                    break;
                }
            }
            if (tmpBarItem != null)
            {
                // GetFocusedRow is null when no row is focused, for example in an empty grid, and
                // that disables the item.
                tmpBarItem.Enabled = DictView.GetFocusedRow() != null;
            }
        }
        private void UIUserGroupsDict_MenuButtonClick(ref string menuName, BarItem Button)
        {
            // The scripting button is handled and returns at once; only md_WorkersImport breaks
            // out to the import code below, and any other ButtonID returns without doing anything.
            switch ((ButtonID)Button.Tag)
            {
                case ButtonID.ShowScriptingEditor:
                    ShowScriptingWindow();
                    return;
                case ButtonID.md_WorkersImport:
                    break;
                default:
                    return;
            }
            int[] aHandles;
            ProductionDepartment workersDepartment = null;

            aHandles = DictView.GetSelectedRows();

            // Only the first selected handle is used, and negative handles or handles at or past
            // RowCount are rejected. GetDataSourceRowIndex turns the view handle into the
            // collection index, and the two differ once the grid is sorted or filtered. For
            // example, view handle 0 may point to collection item 3.
            if (aHandles.Length > 0 && aHandles[0] > -1 &&
                aHandles[0] < DictView.RowCount)
                workersDepartment = DataSourceCollection[DictView.GetDataSourceRowIndex(aHandles[0])] as ProductionDepartment;
            if (workersDepartment != null)
            {
                // The dialog receives the form's unit of work, so its changes stay pending there
                // until the result below is handled.
                frmProductionUserDepartment importWorkerDlg = new frmProductionUserDepartment(workersDepartment, mUnitOfWork);
                DialogResult result = importWorkerDlg.ShowDialog();
                // A result other than OK or Cancel takes neither branch and leaves the dialog's
                // changes pending in the unit of work.
                if (result == DialogResult.OK)
                {
                    // CommitChanges saves everything pending in mUnitOfWork, including grid edits
                    // that were not yet saved, and not only the import.
                    mUnitOfWork.CommitChanges();
                }
                else if (result == DialogResult.Cancel)
                {
                    ICollection objectsToSave = mUnitOfWork.GetObjectsToSave();
                    //Create a copy of the unit of work collection as when we rollback below the collection is modified
                    Array savedObjects = new XPBaseObject[objectsToSave.Count];
                    objectsToSave.CopyTo(savedObjects, 0);

                    mUnitOfWork.RollbackTransaction();
                    //Reload or delete all objects for which a save was attempted. This must be done to force Xpo to reevaluate the objects.
                    foreach (XPBaseObject obj in savedObjects)
                    {
                        // New objects have no stored state to reload, so they are deleted; objects
                        // that already exist are read back from the data store.
                        if (mUnitOfWork.IsNewObject(obj))
                            obj.Delete();
                        else
                            obj.Reload();
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                // The finally block makes base.Dispose run even if disposing the components
                // container throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).BeginInit();
            this.SuspendLayout();
            // 
            // userPanel
            // 
            this.UserPanel.Location = new System.Drawing.Point(0, 0);
            this.UserPanel.Size = new System.Drawing.Size(743, 461);
            // 
            // UIUserGroupsDict
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(743, 461);
            this.Name = "UIUserGroupsDict";
            this.Text = "Wydziały";
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
