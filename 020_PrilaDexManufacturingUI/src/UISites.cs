/*
 * Shows the ProductionSites records in an editable dictionary grid, with optional script hooks and
 * a flow for adding warehouses that then grants a service user access to them. The constructor
 * builds an XPCollection and a UIManagerDict over the shared mUnitOfWork and hooks the form-closed
 * and menu-button events. DoLoadObject loads the rows and fetches the current script, whose
 * FormLoaded and FormClosed hooks run in AfterLoad and on close; the Model button can replace that
 * script with one compiled in an editor. The add-warehouse button commits the chosen sites and
 * then calls CheckPmfUserPermissions, which writes user-rights rows with raw SQL through the
 * system session.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using Prism.Unity;
using Unity;

using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.Core.HMInterface;
using PrilaDex.Manufacturing.Core.Reporting;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Reports;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.UI.UITemplates.UserControls;
using PrilaDex.Manufacturing.Resources.Globalization;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using static PrilaDex.Manufacturing.Common.GlobalIntegration;

namespace PrilaDex.Manufacturing.UI
{
    public class UISites : UIBaseDictionary
    {
        #region Properties
        /// <summary>
        /// Resolved from the Unity container in the constructor and read only by DoLoadObject.
        /// </summary>
        private ScriptProvider<ISitesScript> _scriptProvider;

        /// <summary>
        /// Holds the active script; while it is null the FormLoaded and FormClosed hooks are
        /// skipped by the null-conditional calls.
        /// </summary>
        private ISitesScript _script;
        public ISitesScript Script
        {
            get
            {
                return _script;
            }
            set
            {
                _script = value;
            }
        }

        private System.ComponentModel.IContainer components;
        #endregion Properties

        #region Constructors
        /// <summary>
        /// MainObjectType has to be assigned before the XPCollection and UIManagerDict are created,
        /// because both are built for that type.
        /// </summary>
        public UISites()
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<ISitesScript>>();
            InitializeComponent();
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(UISites_FormClosed);
            MainObjectType = typeof(ProductionSites);
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
            MenuButtonClick += new MenuButtonClickEventHandler(UISites_MenuButtonClick);
        }
        #endregion Constructors

        #region Events
        /// <summary>
        /// A script error is shown in a dialog instead of being rethrown, so the form still
        /// finishes closing.
        /// </summary>
        private void UISites_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Stop);
                msg.ShowDialog();
            }
        }
        /// <summary>
        /// The editor gets the loaded collection as its Context. The dialog result is ignored:
        /// Script is replaced only when the editor produced a compiled script, so closing it
        /// without compiling keeps the previous script.
        /// </summary>
        private void ShowScriptingWindow()
        {
            ScriptBuilder scriptBuilder = new ProductionSitesScriptBuilder();
            var scriptingViewModel = new ScriptingViewModel<ISitesScript>(scriptBuilder);
            var scriptingView = new ScriptingView(scriptingViewModel);

            scriptingViewModel.Context = DataSourceCollection;

            var result = scriptingView.ShowDialog();

            if (scriptingViewModel.CompiledScript != null)
            {
                Script = scriptingViewModel.CompiledScript;
            }
        }
        #endregion Events

        #region Methods
        /// <summary>
        /// Script errors here are reported the same way as on close, so the form stays open.
        /// </summary>
        public override void AfterLoad()
        {
            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Stop);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// The rows are loaded before the script is fetched. If either step throws, a new Exception
        /// is raised that carries only the original message with a prefix.
        /// </summary>
        public override void DoLoadObject()
        {
            try
            {
                DataSourceCollection.Load();
                Script = _scriptProvider.GetScript(new ProductionSitesScriptBuilder(), true);
            }
            catch (Exception ex)
            {
                throw new Exception("Szczegóły: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the ribbon with the sites-specific initializer and then gives the manager the
        /// same ribbon reference.
        /// </summary>
        public override void ConfigureMenu()
        {
            Navigation.Toolbars.MenuSitesDictInitialize(RibbonControlDoc);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        /// <summary>
        /// SiteCode is read-only and has a Count summary, so its footer shows the number of rows.
        /// Description stays editable. The data source and grid are handed to the manager only
        /// after both columns have been added.
        /// </summary>
        public override void SetBindings()
        {
            UIColumn oColumn = null;
            oColumn = oManager.AddColumn("SiteCode", "Kod magazynu");
            oColumn.ColumnReadOnly = true;
            oColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            oColumn.SumaryDisplayFormat = "{0}";
            oColumn = oManager.AddColumn("Description", "Opis");
            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }
        #endregion Methods
        /// <summary>
        /// The clicked item's Tag is cast to ButtonID. Any value other than Model or MagazynNowy
        /// returns without doing anything.
        /// </summary>
        private void UISites_MenuButtonClick(ref string menuName, BarItem Button)
        {
            switch ((ButtonID)Button.Tag)
            {
                case ButtonID.Model:
                    ShowScriptingWindow();
                    break;

                case ButtonID.MagazynNowy:
                    // The dialog receives mUnitOfWork, the same unit of work the grid collection
                    // uses, and its chosen sites are added to that collection.
                    frmInventoryChoiceDialog frmInventoryChoice = new frmInventoryChoiceDialog(mUnitOfWork);
                    DialogResult dialogResult = frmInventoryChoice.ShowDialog();
                    // Nothing is saved unless the dialog returns OK and at least one site was
                    // chosen.
                    if (dialogResult == DialogResult.OK && frmInventoryChoice.warehouseSite.Count > 0)
                    {
                        DataSourceCollection.AddRange(frmInventoryChoice.warehouseSite);
                        // The commit stores the new sites before CheckPmfUserPermissions reads
                        // ProductionSites through the separate system session.
                        mUnitOfWork.CommitChanges();
                        DictView.RefreshData();
                        // A failure while granting rights only shows a dialog with the message and
                        // stack trace. The sites committed above stay saved.
                        try
                        {
                            CheckPmfUserPermissions();
                        }
                        catch (Exception ex)
                        {
                            var msg = new UIErrorMessage("Błąd podczas nadawania uprawnień do magazynu w procesie integracji OLE Automation. Uruchom program ponownie aplikacja podejmie ponowną próbę nadania uprawnień.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Stop);
                            msg.ShowDialog();
                        }
                    }
                    break;
                default:
                    return;

            }
        }

        /// <summary>
        /// Gives the user found by a fixed login name rights to a fixed group of elements, to
        /// selected departments and to every site's external warehouse. Each insert is skipped when
        /// a matching HM_ZZ row already exists, so running it repeatedly adds no duplicates. It
        /// does nothing at all when that user is not found.
        /// </summary>
        public void CheckPmfUserPermissions()
        {
            // Collects ExtSiteID.ID for every ProductionSites row; these IDs are the warehouses
            // that rights are granted to.
            List<int> sites = CommonFunctions.UISession.DBSystemSession.Query<ProductionSites>().Select(x => x.ExtSiteID.ID).ToList();

            // Collects the IDs of HM_KH rows whose Type and Flag match the values in the filter.
            var depts = CommonFunctions.UISession.DBSystemSession.Query<HM_KH>().Where(c => c.Type == 108 && (c.Flag == 128 || c.Flag == 160)).Select(c => c.ID).ToList();

            // Resolves to null when no user has this login name, which makes the whole method a
            // no-op.
            int? pmfUserId = CommonFunctions.UISession.DBSystemSession.Query<STUsers>().FirstOrDefault(c => c.LoginName == "PMFSerwis")?.ID;

            if (pmfUserId.HasValue)
            {
                // The MERGE inserts a (user, element) pair into STUserRightsGroups for each
                // element of the kind given by the GUID, but only where that pair is missing, so
                // existing grants are left unchanged.
                string queryString = $@"BEGIN
                              MERGE [SSCommon].[STUserRightsGroups] as target
                              USING (SELECT[STElements].[ElementId] FROM [SSCommon].[STElementKinds] RIGHT OUTER JOIN
                              [SSCommon].[STElements] ON[SSCommon].[STElementKinds].[ElementKindId] = [STElements].[ElementKindId]
                              WHERE ([STElementKinds].[Guid] = N'DEBA7687-E550-4CBC-9FE9-8175984F1AD4')) as source
                              ON target.UserId = {pmfUserId} AND target.ContractorRightGroup = source.ElementId
                              WHEN NOT MATCHED THEN
                              INSERT ([UserId], [ContractorRightGroup])
                              VALUES ({pmfUserId}, source.ElementId);
                              END";
                CommonFunctions.UISession.DBSystemSession.ExecuteNonQuery(queryString);

                // When no departments match, an error dialog is shown and the department grants
                // are skipped, but the site grants below still run.
                if (depts.Any())
                {
                    foreach (int departmentId in depts)
                    {
                        // A department counts as granted when an HM_ZZ row of Type 99 exists with
                        // Id1 = department and Id2 = user. The batch writes hm.zz and
                        // UserRightsToDepartments in one transaction. Its CATCH rolls back and
                        // raises nothing, so one failed department neither stops the loop nor
                        // reaches the caller.
                        if (!CommonFunctions.UISession.DBSystemSession.Query<HM_ZZ>().Any(c => c.Type == 99 && c.Id1 == departmentId && c.Id2 == pmfUserId))
                        {
                            string emptyTable = $@"BEGIN TRY
                                                BEGIN TRANSACTION
                                                    insert into hm.zz (baza1, baza2, typ, id2, id1,flag,subtyp,kod1,kod2,ilosc,ilosc2,cena,waluta,opis,baza3,magazyn) values (20, 20, 99, {pmfUserId}, {departmentId},0,0,'','',0,0,0,'','',0,0 );
                                            		insert into hm.UserRightsToDepartments (UserId, DepartmentId) values ({pmfUserId}, {departmentId});
                                                COMMIT TRANSACTION
                                            END TRY
                                            BEGIN CATCH
                                                IF @@TRANCOUNT > 0
                                                    ROLLBACK TRANSACTION;
                                            END CATCH";
                            CommonFunctions.UISession.DBSystemSession.ExecuteNonQuery(emptyTable);
                        }
                    }
                    // The Type 103 row is keyed by the user alone in Id1 and written once, with
                    // Id2 set to the first department ID. For example, depts [5, 8] produces id1 =
                    // user and id2 = 5.
                    if (!CommonFunctions.UISession.DBSystemSession.Query<HM_ZZ>().Any(c => c.Type == 103 && c.Id1 == pmfUserId))
                    {
                        string emptyTable = $@"BEGIN TRY
                                                BEGIN TRANSACTION
                                                    insert into hm.zz (baza1, baza2, typ, id1, id2,flag,subtyp,kod1,kod2,ilosc,ilosc2,cena,waluta,opis,baza3,magazyn) values (20, 20, 103, {pmfUserId}, {depts.FirstOrDefault()},0,0,'','',0,0,0,'','',0,0 );                                            		
                                                COMMIT TRANSACTION
                                            END TRY
                                            BEGIN CATCH
                                                IF @@TRANCOUNT > 0
                                                    ROLLBACK TRANSACTION;
                                            END CATCH";
                        CommonFunctions.UISession.DBSystemSession.ExecuteNonQuery(emptyTable);
                    }
                }
                else
                {
                    var msg = new UIErrorMessage("Nie znaleziono aktywnych działów w programie Symfonia Handel", "", "Błąd", MessageBoxIcon.Stop);
                    msg.ShowDialog();
                }

                // An empty site list silently skips the warehouse grants; unlike the department
                // case, no message is shown.
                if (sites.Any())
                {
                    foreach (int siteId in sites)
                    {
                        // Works the same way as the department loop, using Type 101, Id1 = site,
                        // Id2 = user, and UserRightsToWarehouses.
                        if (!CommonFunctions.UISession.DBSystemSession.Query<HM_ZZ>().Any(c => c.Type == 101 && c.Id1 == siteId && c.Id2 == pmfUserId))
                        {
                            string emptyTable = $@"BEGIN TRY
                                                BEGIN TRANSACTION
                                                    insert into hm.zz (baza1, baza2, typ, id2, id1,flag,subtyp,kod1,kod2,ilosc,ilosc2,cena,waluta,opis,baza3,magazyn) values (20, 20, 101, {pmfUserId}, {siteId},0,0,'','',0,0,0,'','',0,0 );
                                            		insert into hm.UserRightsToWarehouses (UserId, WarehouseId) values ({pmfUserId}, {siteId});
                                                COMMIT TRANSACTION
                                            END TRY
                                            BEGIN CATCH
                                                IF @@TRANCOUNT > 0
                                                    ROLLBACK TRANSACTION;
                                            END CATCH";
                            CommonFunctions.UISession.DBSystemSession.ExecuteNonQuery(emptyTable);

                        }
                    }
                    // A single Type 102 row per user stores the first site ID in Id2, in the same
                    // way as the Type 103 row stores the first department.
                    if (!CommonFunctions.UISession.DBSystemSession.Query<HM_ZZ>().Any(c => c.Type == 102 && c.Id1 == pmfUserId))
                    {
                        string emptyTable = $@"BEGIN TRY
                                                BEGIN TRANSACTION
                                                    insert into hm.zz (baza1, baza2, typ, id1, id2, flag,subtyp,kod1,kod2,ilosc,ilosc2,cena,waluta,opis,baza3,magazyn) values (20, 20, 102, {pmfUserId}, {sites.FirstOrDefault()},0,0,'','',0,0,0,'','',0,0 );                                            		
                                                COMMIT TRANSACTION
                                            END TRY
                                            BEGIN CATCH
                                                IF @@TRANCOUNT > 0
                                                    ROLLBACK TRANSACTION;
                                            END CATCH";
                        CommonFunctions.UISession.DBSystemSession.ExecuteNonQuery(emptyTable);
                    }
                }

                // Runs after all grants, and only when the user was found.
                IntegrationService.KillHMF();
            }
        }
        /// <summary>
        /// A null or empty Description (Convert.ToString returns an empty string for null) rejects
        /// the row and marks the column with an error. GridHasErrors is set on each validation, so
        /// a later valid row clears it again.
        /// </summary>
        private void DictView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            var view = (ColumnView)sender;
            GridColumn col = view.Columns["Description"];

            string value = Convert.ToString(view.GetRowCellValue(e.RowHandle, col));
            if (string.IsNullOrEmpty(value))
            {
                e.Valid = false;
                view.SetColumnError(col, "Opis magazynu nie może być pusty");
                this.oManager.GridHasErrors = true;
            }
            else
                this.oManager.GridHasErrors = false;
        }

        #region Designer
        /// <summary>
        /// base.Dispose runs in the finally block, so it is called even when disposing the
        /// components throws.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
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
        /// Sets only the scaling mode, the form name and the caption.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UISites";
            this.Text = "Magazyny";
        }
        #endregion Designer
    }
}
