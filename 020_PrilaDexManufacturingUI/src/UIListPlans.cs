/*
 * Shows production plans in a document-list grid and lets the user open, create, delete, copy and
 * script them. The grid (grdList/gvList), the List collection source and KeyFieldValue from the
 * base list are the state every action reads. Plans open in frmPlanning, while deleting and
 * copying go through the Planning service. Only the parameterless constructor subscribes to
 * plan-saved events and hooks the grid and menu handlers, and OnClosed unsubscribes. ConfigureMenu
 * must run before the copy button can be enabled, and AfterLoad and OnClosed call into an optional
 * user script.
 */
using PrilaDex.Manufacturing.Api;
using System.ComponentModel;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.UI.Navigation.Plan;
using System.Collections;
using static PrilaDex.Manufacturing.Core.Globals;
using PrilaDex.Manufacturing.Core.EventBroker;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.UI;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Core.Scripting;
using Unity;
using Prism.Unity;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.UI.UI;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Data.Filtering;

namespace PrilaDex.Manufacturing.UI
{
    public class UIListPlans : UITemplates.UIDocList
    {
        /// <summary>
        /// Resolved from the session's Unity container as the form is constructed, before either
        /// constructor body runs; AfterLoad asks it for the form's script.
        /// </summary>
        private readonly ScriptProvider<IListPlansScript> _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IListPlansScript>>();
        private IListPlansScript _script;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Looked up from the ribbon in ConfigureMenu and left null until then, or if the ribbon
        /// has no such item, so the selection handler checks for null first.
        /// </summary>
        private BarButtonItem CopyButton { get; set; }


        /// <summary>
        /// Only stores the ID; unlike the parameterless constructor it wires no event subscription,
        /// grid handlers or menu handler.
        /// </summary>
        public UIListPlans(string objectID) : base("MANUFACTURE_PLANS")
        {
            InitializeComponent();
            this.ID = objectID;
        }

        public UIListPlans():base("MANUFACTURE_PLANS")
        {
            InitializeComponent();
            this.ID = "";
            // Keeps visible rows in step with plans saved elsewhere; OnClosed removes this
            // subscription.
            EventAgregator.GetEvent<Core.EventBroker.ObjectSavedEvent<ProductionPlan>>().Subscribe(SavePlanEvent);
            OnOtherMenuButtonClick += UIListPlans_OnOtherMenuButtonClick;
            grdList.DataSourceChanged += GrdList_DataSourceChanged;
            gvList.SelectionChanged += GvList_SelectionChanged;
        }

        /// <summary>
        /// Copy is enabled only when exactly one row is selected and the user holds the
        /// "PlanningCopy" permission; two selected rows, or none, disable it whatever the
        /// permission.
        /// </summary>
        private void GvList_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (CopyButton != null)
            {
                if (gvList.GetSelectedRows().Length == 1)
                {
                    CopyButton.Enabled = Module.HelperPermissions.CheckPermission(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, "PlanningCopy");
                }
                else
                {
                    CopyButton.Enabled = false;
                }
            }
        }

        private void GrdList_DataSourceChanged(object sender, EventArgs e)
        {
            // Admins, and a grid with no data source yet, keep the unfiltered list.
            if (!BISession.UserInfo.CurrentUserData.IsAdmin && grdList.DataSource != null)
            {
                CriteriaOperator _filter = (grdList.DataSource as XPCollection).Criteria;
                
                // The current criteria are ANDed with a type restriction, so a criteria X and a
                // type list [1, 3] become X And TypeID In (1, 3).
                var _planRight = new InOperator("TypeID", BISession.UserInfo.CurrentUserData.PlanTypeIDList);
                var newFilter = new GroupOperator(GroupOperatorType.And, _filter, _planRight);
                (grdList.DataSource as XPCollection).Criteria = newFilter;
            }
        }

        private void UIListPlans_OnOtherMenuButtonClick(ButtonID buttonID, object sender, ItemClickEventArgs e)
        {
            switch (buttonID)
            {
                case ButtonID.Api:
                    // The API action gets the session, this form and the plan loaded by the
                    // focused key, in that order, plus an instance of its ApiType made through
                    // that type's first constructor with no arguments.
                    if (e.Item.Tag is Api.Action)
                    {
                        var args = new ArrayList();
                        args.Add(UIGlobals.UISession);
                        args.Add(this);
                        args.Add((Core.Business.ProductionPlan)uow.GetObjectByKey(typeof(Core.Business.ProductionPlan), (int)base.KeyFieldValue));
                        ((Api.Action)e.Item.Tag).Invoke(((Api.Action)e.Item.Tag).ApiType.GetConstructors()[0].Invoke(new object[0]),
                            new Api.ApiContext(args, BISession));
                    }
                    break;
                case ButtonID.Scripting:
                    this.ShowScriptingWindow();
                    break;
                case ButtonID.PlanCloneButton:
                    this.ClonePlan();
                    break;
            }
        }

        public IListPlansScript Script
        {
            get { return _script; }
            set { _script = value; }
        }

        /// <summary>
        /// Opens the script editor modally with the list as its context; the current script is
        /// replaced only when the editor leaves a compiled script, so cancelling keeps the old one.
        /// </summary>
        private void ShowScriptingWindow()
        {
            var viewModel = new ScriptingViewModel<IListPlansScript>(new ProductionListPlansScriptBuilder());
            var scriptingView = new ScriptingView(viewModel);
            viewModel.Context = this.List;
            scriptingView.ShowDialog();
            if (viewModel.CompiledScript != null)
            {
                Script = viewModel.CompiledScript;
            }
        }

        public void ClonePlan()
        {
            // Negative handles (group rows) are dropped, and when several rows are selected only
            // the first is copied.
            var selectedRowHandles = gvList.GetSelectedRows().Where(x => x >= 0);
            if (!(selectedRowHandles.Count() > 0))
            {
                XtraMessageBox.Show("Wybierz plan do kopiowania. Kopiować można wyłącznie jeden plan!");
                return;
            }
            try
            {
                int planID = (int)gvList.GetRowCellValue(selectedRowHandles.FirstOrDefault(), "ID");
                // The string returned by the service is looked up in the DocNumber column to focus
                // the new copy after reloading.
                string oldID = Core.Services.Planning.ClonePlan(planID);
                XtraMessageBox.Show("Kopiowanie zakończone. Status planu został ustawiony na Niezatwierdzony.");
                    
                // Reload must come before the lookup below, or the copied plan would not be in the
                // grid to focus.
                List.BaseCollectionSource.Reload();
                gvList.ClearSelection();
                // Any failure while focusing the copy is ignored, because the copy itself has
                // already succeeded and been reported.
                try
                {
                    var newRowHandle = gvList.LocateByValue("DocNumber", oldID);
                    if (newRowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                    {
                        gvList.FocusedRowHandle = newRowHandle;
                    } 
                }
                catch
                {
                }
            }
            catch (ValidationError ex)
            {
                // Validation errors show only their message; any other exception below shows the
                // message with its stack trace.
                XtraMessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas kopiowania technologii.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }
        }

        public override void AfterLoad()
        {
            // Loaded on every AfterLoad; the script may be null, so it is invoked through the
            // null-conditional call.
            Script = _scriptProvider.GetScript(new ProductionListPlansScriptBuilder(), true);
            try
            {
                // Script exceptions are reported in a dialog and not rethrown, so a faulty script
                // cannot stop the form from loading.
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Closing runs first, then the saved-event handler is removed, then the script's close
            // hook runs under the same error dialog as on load.
            base.OnClosed(e);
            EventAgregator.GetEvent<Core.EventBroker.ObjectSavedEvent<ProductionPlan>>().UnSubscribe(SavePlanEvent);
            try
            {
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }
        }

        public override void ConfigureMenu()
        {
            // Builds the plan ribbon before the copy button can be found in its item collection.
            Navigation.Plan.PlanListMenu.MenuListDesignInitialize(RibbonControlDoc, false);
            CopyButton = RibbonControlDoc.Items["ToolbarFI_ButtonCopy"] as BarButtonItem;
            if(CopyButton != null)
            {
                // Called with null arguments to set the button's initial enabled state from the
                // current selection.
                GvList_SelectionChanged(null, null);
            }
        }

        public override void SelectDelete()
        {
            DialogResult msgBox = XtraMessageBox.Show("Czy na pewno usunąć ten plan?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (msgBox == DialogResult.Yes)
            {
                try
                {
                    // The service reports whether the plan was deleted; only on success is the
                    // list refreshed.
                    if(!Core.Services.Planning.DeletePlan(KeyFieldValue))
                    {
                        XtraMessageBox.Show("Nie można usunąć planu!");
                    }
                    else
                    {
                        SelectRefresh();
                    }
                }
                catch (ValidationError ex)
                {
                    XtraMessageBox.Show(ex.Message);
                }
            }
        }


        public override void SelectDataForm()
        {
            try
            {
                // Empty or non-positive keys do nothing; any exception in this method is silently
                // swallowed.
                if (KeyFieldValue != null && KeyFieldValue > 0)
                {
                    if (Core.Services.SystemService.CheckObjectExists(Module.Defs.DBSchema, "ProductionPlan", KeyFieldValue))
                    {
                        UIGlobals.ManufactureMain.SwitchForm(typeof(frmPlanning), new string[] { KeyFieldValue.ToString() });
                    }
                    else
                    {
                        XtraMessageBox.Show("Wskazany plan nie może być odczytany.");
                        // The plan no longer exists in the database, so its stale row is removed
                        // from the collection source without reloading the whole list.
                        int rowHandle = gvList.LocateByValue(List.ListDefinition.KeyFieldName, KeyFieldValue);
                        List.BaseCollectionSource.BaseRemove(List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(rowHandle)));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public override void SelectNew()
        {
            // An empty ID opens the planning form for a new plan.
            UIGlobals.ManufactureMain.SwitchForm(typeof(frmPlanning), new string[] { "" });
        }

        public override void SelectDataFormDoubleClick()
        {
            try
            {
                // Negative handles mean no data row is focused (none, or a group row), which
                // prompts the user.
                if (gvList.FocusedRowHandle > -1)
                {
                    PrilaDex.Manufacturing.Core.Business.ProductionPlan plan = (PrilaDex.Manufacturing.Core.Business.ProductionPlan)uow.GetObjectByKey(typeof(PrilaDex.Manufacturing.Core.Business.ProductionPlan), this.gvList.GetRowCellValue(gvList.FocusedRowHandle, "ID"));
                    if (plan != null)
                    {
                        UIGlobals.ManufactureMain.SwitchForm(typeof(frmPlanning), new string[] { plan.ID.ToString() });
                    }
                    else
                    {
                        // A null lookup means the plan is gone, so its row is dropped from the
                        // list instead of opening the form.
                        List.BaseCollectionSource.BaseRemove(List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(gvList.FocusedRowHandle)));
                    }
                }
                else
                {
                    XtraMessageBox.Show("Wybierz plan!");
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reacts to a plan saved anywhere in the application: if the plan is already shown, its
        /// row object is reloaded from the list's session; otherwise it is fetched by key and
        /// appended. For example, a newly created plan with ID 42 is not located, so it is loaded
        /// and added, while an edited plan already listed is only refreshed.
        /// </summary>
        private void SavePlanEvent(ObjectSavedEvent<ProductionPlan> eventData)
        {
            // Saves can arrive before the list is built or after it is torn down, so both must
            // exist.
            if (List == null || List.BaseCollectionSource == null) return;
            int rowHandle = gvList.LocateByValue(List.ListDefinition.KeyFieldName, eventData.SavedObject.ID);            
            if (rowHandle > -1)
            {
                var plannedTask = (XPDataTableObject)List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex((rowHandle)));
                if (plannedTask != null)
                {                    
                    List.BaseCollectionSource.Session.Reload(plannedTask);
                }
            }
            else
            {
                var plannedTask = (XPDataTableObject)List.BaseCollectionSource.Session.GetObjectByKey(List.BaseCollectionSource.GetObjectClassInfo(), eventData.SavedObject.ID);
                if (plannedTask != null)
                {
                    List.BaseCollectionSource.BaseAdd(plannedTask);
                }
            }
        }

        /// <summary>
        /// Zasoby używane przez formę.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // Frees only the designer-created components here; the base form disposes its own
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta Windows Form

        /// <summary>
        /// Metoda wymagana do obsługi projektanta - nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UIListPlans
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 594);
            this.LookAndFeel.SkinName = "Black";
            this.Name = "UIListPlans";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Lista planów";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
