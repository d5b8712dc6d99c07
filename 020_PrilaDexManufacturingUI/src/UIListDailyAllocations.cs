/*
 * Shows a list of production order operations, titled as a daily work plan or an operation
 * schedule depending on the list id, and lets the user open the owning order or set an operation
 * to started or finished. Button clicks reach the menu handler, pass a confirmation prompt and go
 * to ChangeOperationStatus. That method reads the focused row's LineID, saves through the shared
 * unit of work uow, then reloads or drops the matching rows in the list source. A user script,
 * fetched from the Unity-resolved provider in AfterLoad or compiled in the scripting window, is
 * called on load and close, and its exceptions are shown in an error dialog instead of escaping.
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
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using Prism.Unity;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    public class UIListDailyAllocations : UIDocList
    {
        /// <summary>
        /// Resolved once in the constructor from the session's Unity container; AfterLoad asks it
        /// for the stored script.
        /// </summary>
        private ScriptProvider<IListDailyAllocationsScript> _scriptProvider;
        /// <summary>
        /// Null until AfterLoad or the scripting window sets it; every call through Script is
        /// null-conditional, so a form without a script runs with no hooks.
        /// </summary>
        private IListDailyAllocationsScript _script = null;
        private System.ComponentModel.IContainer components;

        public UIListDailyAllocations(string listid) : base(listid, false)
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IListDailyAllocationsScript>>();

            InitializeComponent();
            this.FormClosed += UIListDailyAllocations_FormClosed;
            this.ID = "";
            // Only MANUFACTURE_DAILY_ALLOCATION gets the daily plan title; any other list id, null
            // included, falls to the default title.
            switch (listid)
            {
                case "MANUFACTURE_DAILY_ALLOCATION":
                    Text = "Plan pracy na dzień";
                    break;
                default:
                    Text = "Harmonogram operacji";
                    break;
            }
            // This handler is the only way into status changes and the scripting window.
            OnOtherMenuButtonClick += UIListDailyAllocations_MenuButtonClick;

        }

        private void UIListDailyAllocations_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Runs after the form has closed, so a throwing script is reported but cannot keep
                // the form open.
                this.Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage uiError = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                uiError.ShowDialog();
            }
        }

        public IListDailyAllocationsScript Script
        {
            get => _script;
            set => _script = value;
        }

        private void ShowScriptingWindow()
        {
            var viewModel = new ScriptingViewModel<IListDailyAllocationsScript>(new ProductionListDailyAllocationsScriptBuilder());

            var window = new ScriptingView(viewModel);
            // Context is the list control, set before ShowDialog so the editor has it while the
            // modal window is open.
            viewModel.Context = List;

            window.ShowDialog();
            // If the dialog closes without a compiled script, the script already in place is kept.
            if (viewModel.CompiledScript != null)
            {
                Script = viewModel.CompiledScript;
            }
        }

        public override void AfterLoad()
        {
            // Assigned before FormLoaded is called, so the hook runs on the freshly fetched
            // script.
            Script = _scriptProvider.GetScript(new ProductionListDailyAllocationsScriptBuilder(), true);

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

        public override void SelectDataForm()
        {
            // Any exception, such as a LineID that is not a boxed int, is swallowed and the
            // current form stays as it is.
            try
            {
                // The null test comes first because unboxing a null LineID to int would throw; a
                // LineID of 0 or less has no operation to open.
                if (GetFieldValue("LineID") != null)
                    if ((int)GetFieldValue("LineID") > 0)
                    {
                        // Loads the operation by key through the form's unit of work and opens
                        // frmOrder for its order, passing the order ID as a string.
                        ProductionOrderOperation pop =
                            (ProductionOrderOperation)uow.GetObjectByKey(typeof(ProductionOrderOperation),
                                GetFieldValue("LineID"));
                        if (pop != null)
                        {
                            UIGlobals.ManufactureMain
                                .SwitchForm(typeof(frmOrder), new string[] { pop.Order.ID.ToString() }, false);
                        }
                    }
            }
            catch (Exception)
            { }
        }

        public override void SelectDataFormDoubleClick()
        {
            try
            {
                // Unlike SelectDataForm, a double click also needs a focused data row; a negative
                // handle, as for a group row or no focus, does nothing.
                if (gvList.FocusedRowHandle >= 0)
                    if (GetFieldValue("LineID") != null)
                        if ((int)GetFieldValue("LineID") > 0)
                        {
                            ProductionOrderOperation pop =
                                (ProductionOrderOperation)uow.GetObjectByKey(typeof(ProductionOrderOperation),
                                    GetFieldValue("LineID"));
                            if (pop != null)
                            {
                                UIGlobals.ManufactureMain
                                    .SwitchForm(typeof(frmOrder), new string[] { pop.Order.ID.ToString() }, false);
                            }
                        }
            }
            catch (Exception)
            { }
        }

        public override void ConfigureMenu()
        {
            PrilaDex.Manufacturing.UI.Navigation.Toolbars.MenuListAllocations(this.RibbonControlDoc, false);
        }

        void UIListDailyAllocations_MenuButtonClick(PrilaDex.Manufacturing.Resources.ButtonID buttonID, object sender, ItemClickEventArgs e)
        {
            // With no LineID or LineID 0, every button except UserScript is ignored, so the
            // scripting window opens even when no operation row is selected; the null test
            // short-circuits before the int cast.
            if (GetFieldValue("LineID") == null || (int)GetFieldValue("LineID") == 0)
                if (buttonID != PrilaDex.Manufacturing.Resources.ButtonID.UserScript)
                    return;
            switch (buttonID)
            {
                case PrilaDex.Manufacturing.Resources.ButtonID.StartOperation:
                    // Both status buttons ask for Yes before changing anything; answering No
                    // leaves the operation untouched.
                    if (DevExpress.XtraEditors.XtraMessageBox.Show("Czy jesteś pewien że chcesz zmienić status operacji na rozpoczęty?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) 
                    {
                        ChangeOperationStatus(PrilaDex.Manufacturing.Core.Enums.OperationStatus.Started);
                    }
                    break;
                case PrilaDex.Manufacturing.Resources.ButtonID.EndOperation:
                    if (DevExpress.XtraEditors.XtraMessageBox.Show("Czy jesteś pewien że chcesz zmienić status operacji na zakończony?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        ChangeOperationStatus(PrilaDex.Manufacturing.Core.Enums.OperationStatus.Finished);
                    }
                    break;
                case PrilaDex.Manufacturing.Resources.ButtonID.UserScript:
                    ShowScriptingWindow();
                    break;
            }
        }

        private void ChangeOperationStatus(PrilaDex.Manufacturing.Core.Enums.OperationStatus status)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {

                    try
                    {

                        // LineID is read again at the moment of the change, so the row focused now
                        // is the one changed.
                        ProductionOrderOperation pop = (ProductionOrderOperation)uow.GetObjectByKey(typeof(ProductionOrderOperation), (int)GetFieldValue("LineID"));

                        if (pop != null)
                        {
                            // Setting the status the operation already has is refused.
                            if (pop.OperationStatus == status)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Nie można ponownie zmienić statusu rozpoczętej operacji!");
                                return;
                            }

                            // Example: Started to Finished passes both checks, while Finished to
                            // Started stops here.
                            if (pop.OperationStatus == PrilaDex.Manufacturing.Core.Enums.OperationStatus.Finished && status == PrilaDex.Manufacturing.Core.Enums.OperationStatus.Started)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Nie można ponownie zmienić statusu zakończonej operacji!");
                                return;
                            }

                            // The status is written only when the order has no lock entry for its
                            // table name and ID; otherwise the user is told it is locked and
                            // nothing is saved.
                            if (!PrilaDex.Manufacturing.Core.Globals.CheckLockExists(pop.Order.ClassInfo.TableName, pop.Order.ID.ToString()))
                            {
                                pop.OperationStatus = status;
                                // Commits the whole unit of work, so any other pending changes
                                // held in uow are saved together with the status.
                                uow.CommitChanges();

                                // Selects the rows in the list source whose LineID equals the
                                // changed operation's key.
                                CriteriaOperator op = new DevExpress.Data.Filtering.OperandProperty("LineID") ==
                                                    new DevExpress.Data.Filtering.OperandValue((int)GetFieldValue("LineID"));

                                XPCollection x = new XPCollection(List.BaseCollectionSource, op);
                                foreach (DevExpress.Xpo.Metadata.XPDataTableObject t in x)
                                {
                                    // A row not yet finished is reloaded to show its new status; a
                                    // finished one is removed from the list source, so ending an
                                    // operation takes it off the list.
                                    if (pop.OperationStatus != PrilaDex.Manufacturing.Core.Enums.OperationStatus.Finished)
                                        t.Reload();
                                    else
                                        List.BaseCollectionSource.BaseRemove(t);
                                }
                            }
                            else
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Zlecenie ze wskazaną operacją jest zablokowane do edycji przez inną funkcję lub innego użytkownika!");
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from loading, the lock check or the commit are shown with message
                        // and stack trace; the outer finally still runs.
                        UIErrorMessage uiErrorMessage = new UIErrorMessage("Błąd podczas zmiany statusu operacji.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                        uiErrorMessage.ShowDialog();
                    }
                

            }
            finally
            {
                // Runs on every exit, including the early returns after a refused change.
                UIGlobals.UISession.Status("", true);
            }

        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer components only on explicit disposal, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UIListDailyAllocations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 594);
            this.LookAndFeel.SkinName = "Black";
            this.Name = "UIListDailyAllocations";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Plan pracy";
            this.ResumeLayout(false);

        }

        #endregion


    }
}
