/*
 * Shows production operations in an editable DevExpress grid. The grid is fed by an XPO collection
 * that uses the form's unit of work. Ribbon buttons open attachments, cooperant assignment,
 * sub-operation selection, an operations-script editor and API actions taken from the clicked
 * item's Tag. DoLoadObject loads the collection and fetches the stored script. AfterLoad and the
 * close event then call that script, and any exception it throws appears in an error dialog
 * instead of escaping. SetBindings defines the grid columns and then passes the collection and
 * grid to the column manager.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Xpo;
using Prism.Unity;
using Unity;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using Action = PrilaDex.Manufacturing.Api.Action;

namespace PrilaDex.Manufacturing.UI
{
    public class UIOperations : UIBaseDictionary
    {
        /// <summary>
        /// Resolved once in the constructor and used only by DoLoadObject to fetch the stored
        /// script.
        /// </summary>
        private ScriptProvider<Core.Scripting.IOperationsScript> _scriptProvider;
        /// <summary>
        /// Stays null until DoLoadObject or the scripting window assigns it; every call goes
        /// through ?., so a null script simply skips the hooks.
        /// </summary>
        private Core.Scripting.IOperationsScript _script = null;
        private System.ComponentModel.IContainer components;

        public UIOperations() :
            base()
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<Core.Scripting.IOperationsScript>>();
            InitializeComponent();
            FormClosed += UIOperations_FormClosed;
            MainObjectType = typeof(Core.Business.ProductionOperation);
            // The collection shares mUnitOfWork with the manager, lookups and detail dialogs, so
            // one CommitChanges saves all their edits together; it is filled only when
            // DoLoadObject calls Load.
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);

            // The manager gets the grid and collection later, at the end of SetBindings.
            oManager = new UITemplates.UIManagerDict(MainObjectType, mUnitOfWork);
            MenuButtonClick += UIOpertionss_MenuButtonClick;
            OtherMenuButtonClick += UIOperations_OtherMenuButtonClick;
        }

        public Core.Scripting.IOperationsScript Script
        {
            get { return _script; }
            set { _script = value; }
        }

        private void UIOperations_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // An exception from the script is shown to the user rather than thrown out of the
                // close handler.
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UI.UIErrorMessage scriptErrorMessage = new UI.UIErrorMessage("Błąd podczas wykonywania skryptu.",
                    ex.Message,
                    "Błąd",
                    MessageBoxIcon.Error);
                scriptErrorMessage.ShowDialog();
            }
        }

        private void ShowScriptingWindow()
        {
            WPF.ViewModel.ScriptingViewModel<Core.Scripting.IOperationsScript> spvm = new WPF.ViewModel.ScriptingViewModel<Core.Scripting.IOperationsScript>(new ProductionOperationsScriptBuilder());
            WPF.Views.ScriptingView scriptingView = new WPF.Views.ScriptingView(spvm);
            // The editor receives the live collection as its context.
            spvm.Context = DataSourceCollection;
            scriptingView.ShowDialog();
            // A compiled script replaces the current one only if compilation produced a result;
            // otherwise the previous script stays active.
            if (spvm.CompiledScript != null)
            {
                Script = spvm.CompiledScript;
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
                UI.UIErrorMessage scriptErrorMessage = new UI.UIErrorMessage("Błąd podczas wykonywania skryptu.",
                    ex.Message,
                    "Błąd",
                    MessageBoxIcon.Error);
                scriptErrorMessage.ShowDialog();
            }

            // These settings run after the script hook, so they override anything the script set
            // for selection.
            DictView.OptionsSelection.MultiSelect = true;
            DictView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
        }

        private void UIOperations_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.EditScript:
                    ShowScriptingWindow();
                    break;
                case ButtonID.ApiButton:
                    // Only ribbon item clicks whose Tag is an Action are handled; any other click
                    // does nothing.
                    if (itemKey is DevExpress.XtraBars.ItemClickEventArgs &&
                                ((DevExpress.XtraBars.ItemClickEventArgs)itemKey).Item.Tag is Action
                            )
                    {
                        // The list order (session, unit of work, form, grid, view, collection) is
                        // the order the action receives through ApiContext. The action then runs
                        // on a new ApiType instance built with its first public constructor and no
                        // arguments.
                        ArrayList oapiParms = new ArrayList();
                        oapiParms.Add(UIGlobals.UISession);
                        oapiParms.Add(mUnitOfWork);
                        oapiParms.Add(this);
                        oapiParms.Add(DictGrid);
                        oapiParms.Add(DictView);
                        oapiParms.Add(DataSourceCollection);

                        ((Action)((DevExpress.XtraBars.ItemClickEventArgs)itemKey).Item.Tag).Invoke(
                                ((Action)((DevExpress.XtraBars.ItemClickEventArgs)itemKey).Item.Tag).ApiType.GetConstructors()[0].Invoke(new object[] { }),
                                new ApiContext(oapiParms, Globals.BISession));
                    }
                    break;

            }
        }

        public override void DoLoadObject()
        {
            try
            {
                // The collection is loaded first; the script is fetched afterwards, so FormLoaded
                // in AfterLoad can see the loaded data.
                DataSourceCollection.Load();
                Script = _scriptProvider.GetScript(new ProductionOperationsScriptBuilder(), true);
            }
            catch (System.Exception E)
            {
                // Only the original message text, prefixed, goes into the new exception.
                throw new Exception("Szczegóły: " + E.Message);
            }
        }

        public override void ConfigureMenu()
        {
            PrilaDex.Manufacturing.UI.Navigation.Menu.MenuStandardInit(RibbonControlDoc, true, true, false, DictionaryMode, 
                false, "Operacje", true, true);
            // The manager keeps the ribbon reference that was set up just above.
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            uiColumn = oManager.AddColumn("OperationCode", "Kod");
            // A Count summary on the code column shows the number of operations as a plain number.
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            uiColumn.SumaryDisplayFormat = "{0}";
            uiColumn.VisibleIndex = 0;

            uiColumn = oManager.AddColumn("OperationName", "Nazwa");
            uiColumn.VisibleIndex = 1;

            uiColumn = oManager.AddColumn("QTY", "Ti", UIColumnPresentationType.Number);
            // The "n5" mask allows numeric input with five decimal places; the same mask is used
            // for the price column.
            uiColumn.ColumnEditMask = "n5";
            uiColumn.VisibleIndex = 2;

            // The unit lookup reads ProductionTimeUoM rows through the same unit of work, so they
            // belong to the same session as the edited operations.
            uiColumn = oManager.AddColumn("UoM", "JM", new XPCollection<Core.Business.ProductionTimeUoM>(mUnitOfWork), "UoM", "Description");
            uiColumn.VisibleIndex = 3;

            uiColumn = oManager.AddColumn("UnitPrice", "Cena", UIColumnPresentationType.Number);
            uiColumn.ColumnEditMask = "n5";
            uiColumn.VisibleIndex = 4;

            uiColumn = oManager.AddColumn("OperationType", "Rodzaj", UIColumnPresentationType.ComboBox,
                    "Key", "Value");
            // The combo's Key/Value list is built from the OperationType enum; in dictionary mode
            // the column is read-only.
            uiColumn.ColumnLookupData = EnumHelper.ToList(typeof(OperationType));
            if (DictionaryMode)
            {
                uiColumn.ColumnReadOnly = true;
            }

            uiColumn.VisibleIndex = 5;

            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }

        private void UIOpertionss_MenuButtonClick(ref string menuName, DevExpress.XtraBars.BarItem Button)
        {
            switch ((ButtonID)Button.Tag)
            {
                case ButtonID.ShowAttachments:
                    // A negative handle means no data row is focused, so the user gets a message
                    // instead of a lookup.
                    if (DictView.FocusedRowHandle >= 0)
                    {
                        // The operation is fetched again by the grid row's ID within the form's
                        // unit of work.
                        Core.Business.ProductionOperation docProductionOperation = (Core.Business.ProductionOperation)mUnitOfWork.GetObjectByKey(typeof(Core.Business.ProductionOperation), Convert.ToInt32(DictView.GetRowCellValue(DictView.FocusedRowHandle, "ID")), true);
                        UI.frmDocumentation wGrupyDok = new UI.frmDocumentation("Operacje główne", docProductionOperation);
                        DialogResult dr = wGrupyDok.ShowDialog();

                        if (dr == DialogResult.OK)
                        {
                            // OK commits the whole unit of work, including any other pending grid
                            // edits, not just attachments.
                            mUnitOfWork.CommitChanges();
                        }
                        else
                        {
                            // On cancel only the attachments collection is reloaded, which drops
                            // the unsaved attachment changes.
                            docProductionOperation.ProductionOperationAttachmentsCollection.Reload();
                        }
                    }
                    else
                    {
                        XtraMessageBox.Show(string.Format("Wybierz operację dla której chcesz wyświetlić załączniki"), "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    break;
                case ButtonID.Cooperant:
                    //przypisywanie kooperantow do operacji
                    if (DictView.FocusedRowHandle >= 0)
                    {
                        Core.Business.ProductionOperation docProductionOper = (Core.Business.ProductionOperation)mUnitOfWork.GetObjectByKey(typeof(Core.Business.ProductionOperation), Convert.ToInt32(DictView.GetRowCellValue(DictView.FocusedRowHandle, "ID")), true);
                        UIDictionaries.UICooperant cooperantForm = new UIDictionaries.UICooperant(docProductionOper);
                        // The dialog result is ignored and nothing is committed here.
                        cooperantForm.ShowDialog();
                    }
                    else
                    {
                        XtraMessageBox.Show(string.Format("Wybierz operację dla której chcesz wyświetlić ustawienia przypisanych kooperantów"), "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    break;
                case ButtonID.CreateSubOperations:
                    // Sub-operations can be chosen only while the manager's state equals the enum
                    // default; otherwise the user is asked to save first.
                    if (oManager.ObjectState == default(ObjectState))
                    {
                        UI.frmSelectOperation oSelOp = new UI.frmSelectOperation();
                        oSelOp.ShowDialog();
                    }
                    else
                    {
                        XtraMessageBox.Show("Najpierw zapisz zmiany", "Informacja");
                    }
                    break;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Designer components are released only on explicit disposal; the base class
                // dispose runs in every case through finally.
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

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(mUnitOfWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DictGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DictView)).BeginInit();
            UserPanel.SuspendLayout();
            SuspendLayout();
            // 
            // DictGrid
            // 
            DictGrid.Size = new Size(788, 458);
            // 
            // DictView
            // 
            DictView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            DictView.OptionsCustomization.AllowQuickHideColumns = false;
            DictView.OptionsDetail.EnableMasterViewMode = false;
            DictView.OptionsFilter.AllowFilterEditor = false;
            DictView.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
            DictView.OptionsMenu.EnableColumnMenu = false;
            DictView.OptionsSelection.EnableAppearanceFocusedCell = false;
            DictView.OptionsView.ColumnAutoWidth = false;
            DictView.OptionsView.EnableAppearanceEvenRow = true;
            DictView.OptionsView.HeaderFilterButtonShowMode = DevExpress.XtraEditors.Controls.FilterButtonShowMode.Button;
            DictView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // 
            // UserPanel
            // 
            UserPanel.Size = new Size(788, 458);
            // 
            // UIOperations
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(788, 458);
            Name = "UIOperations";
            Text = "Operacje technologiczne";
            ((System.ComponentModel.ISupportInitialize)(mUnitOfWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DictGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DictView)).EndInit();
            UserPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
