/*
 * Drives the administration module's start-up and company-management dialogs. OpenLaunchWindow
 * picks a company from a connection path, from the saved default company or from the company list,
 * and passes it to ShowLogin. ShowLogin raises login events on the administration state manager
 * and, when a company is waiting to be opened, checks licences, opens the application and shows
 * the main frame. Other methods build dialog controls with their view models and show them through
 * the shell navigator, mostly owned by the window that hosts the company list.
 * ShowChangeLicenceWindow runs one licence-source confirmation, then applies the same choice to
 * every further selected company and reports which ones changed.
 */
using DevExpress.Mvvm.POCO;
using Newtonsoft.Json;
using PrilaDex.Administration.ApplicationLayer.Cache;
using PrilaDex.Administration.ApplicationLayer.Interfaces;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Controls.AddCompany;
using PrilaDex.Administration.ViewLayer.Controls.AuthenticationDialog;
using PrilaDex.Administration.ViewLayer.Controls.CompanyList;
using PrilaDex.Administration.ViewLayer.Controls.ConfigurationEdit;
using PrilaDex.Administration.ViewLayer.Controls.DialogForResults;
using PrilaDex.Administration.ViewLayer.Controls.DisconnectCompany;
using PrilaDex.Administration.ViewLayer.Controls.Login;
using PrilaDex.Administration.ViewLayer.Controls.WinForms;
using PrilaDex.Administration.ViewLayer.Properties;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Controls.Dialog;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.OnlineLicencing.SQL.ApplicationLayer.ViewModels;
using PrilaDex.OnlineLicencing.ViewLayer.Views;
using Symfonia.Common.Application;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Licencing;
using Symfonia.Common.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Unity;
using Unity.Resolution;

namespace PrilaDex.Administration.ViewLayer.Services
{
    public partial class CompanyListUIService : ICompanyListUIService
    {
        /// <summary>
        /// Shared container used to resolve services and to pass on to the dialog controls and view
        /// models created here.
        /// </summary>
        private IUnityContainer container;
        private IShellNavigator shellNavigator;
        private IAdministrationStateManager administrationStateManager;
        private ICompanyService companyService;
        /// <summary>
        /// Company list control; the window hosting it becomes the owner of the edit, disconnect
        /// and new-company dialogs.
        /// </summary>
        private CompanyList companyList;
        /// <summary>
        /// Set by OpenLaunchWindow and read by CloseApplication, which does nothing while it is
        /// true.
        /// </summary>
        private bool keepLoggedOn;

        private bool changeLicencevisible;

        public CompanyListUIService(IUnityContainer container,
            IShellNavigator shellNavigator,
            IAdministrationStateManager administrationStateManager)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.administrationStateManager = administrationStateManager;
            // Resolved once here and reused by OpenLaunchWindow to look up companies by server and
            // database.
            companyService = container.Resolve<ICompanyService>();
            var dbadmin = container.Resolve<IDBAdmin>();
            dbadmin.GetLogin();
            dbadmin.GetPassword().ConvertToUnsecureString();
        }

        public void CanChangeLicenceGroup(bool visible)
        {
            changeLicencevisible = visible;
        }

        /// <summary>
        /// Hides the main frame and logs off before choosing what to show. A non-empty path takes
        /// precedence over the default-company settings. The local result is never assigned, so
        /// every call returns null.
        /// </summary>
        public bool? OpenLaunchWindow(bool changeUser, bool bKeepLoggedOn, string userName = null, string userPass = null, string path = null, bool integratedLogin = false)
        {
            bool? result = null;
            administrationStateManager.FireHideMainFrame(this, new EventArgs());
            administrationStateManager.FireLogOffFromCmnRequested(this, new EventArgs());
            administrationStateManager.FireAfterLogOffFromCmnRequested(this, new EventArgs());

            // Remembered for CloseApplication, which runs later through ShowLogin.
            keepLoggedOn = bKeepLoggedOn;

            // Parses path as semicolon-separated key=value pairs, e.g. "SERVER=srv1;DATABASE=db1"
            // gives server "srv1" and database "db1". Keys are trimmed and compared ignoring case,
            // values are taken as written, and a repeated key keeps its last value.
            if (!string.IsNullOrEmpty(path))
            {
                string database = string.Empty;
                string server = string.Empty;
                foreach (string s in path.Split(';'))
                {
                    string[] sv = s.Split('=');

                    if (!string.IsNullOrEmpty(sv[0]) && sv[0].Trim().Equals("DATABASE", StringComparison.CurrentCultureIgnoreCase))
                    {
                        database = sv[1];
                    }
                    else if (!string.IsNullOrEmpty(sv[0]) && sv[0].Trim().Equals("SERVER", StringComparison.CurrentCultureIgnoreCase))
                    {
                        server = sv[1];
                    }
                }

                CompanyInfo companyInfo = null;
                // The collection is copied into a new list before scanning, and each item is cast
                // to CompanyInfo by the foreach. The first company whose server and database both
                // match, ignoring case, is used.
                foreach (CompanyInfo c in new List<ICompanyInfo>(companyService.GetCompanyInfoCollection()))
                {
                    if (c.ServerName.Equals(server, StringComparison.CurrentCultureIgnoreCase)
                        && c.DatabaseName.Equals(database, StringComparison.CurrentCultureIgnoreCase))
                    {
                        companyInfo = c;
                        break;
                    }
                }

                // A matching company goes straight to login with the supplied credentials; with no
                // match the user chooses from the company list.
                if (companyInfo != null)
                    ShowLogin(companyInfo, userName, userPass, integratedLogin);
                else
                    ShowCompanyList(null);
            }
            else if (SkipCompanyListDialog() | changeUser)
            {
                CompanyInfo company = null;
                // The default company comes from the application-layer settings as JSON; unlike in
                // SkipCompanyListDialog, deserialization errors here are not caught.
                company = (CompanyInfo)JsonConvert.DeserializeObject(PrilaDex.Administration.ApplicationLayer.Properties.Settings.Default.DefaultCompanyInfo, typeof(CompanyInfo));
                ShowLogin(company);
            }
            else
                ShowCompanyList(null);

            return result;
        }

        /// <summary>
        /// Forwards with keepLoggedOn false and no path or credentials, so only the default-company
        /// or company-list branches can run.
        /// </summary>
        public bool? OpenLaunchWindow(bool changeUser) => OpenLaunchWindow(changeUser, false);

        public bool? ShowDisconnectCompanyDialog(List<ICompanyInfo> selectedCompanies)
        {
            DisconnectCompany dc = new DisconnectCompany(selectedCompanies, container);
            dc.ControlParams.Owner = Window.GetWindow(companyList);
            // Shown with a title that combines the module name and the company name, as the edit
            // and licence dialogs are.
            return shellNavigator.ShowDialog(dc, FResources.GetModuleNameWithCompanyName(FResources.ModuleName), WindowLayoutType.DialogNonModal);
        }

        public void ShowInfoDialog(string info)
        {
            shellNavigator.ShowInfo(info);
        }

        public void ShowErrorDialog(string errorMsg)
        {
            shellNavigator.ShowError(errorMsg);
        }

        public bool? ShowEditDialog(ICompanyInfo selectedCompany)
        {
            Edit edit = new Edit(ViewModelSource.Create(() => new ConfigurationEditViewModel(container, selectedCompany)));
            edit.ControlParams.Owner = Window.GetWindow(companyList);
            return shellNavigator.ShowDialog(edit, FResources.GetModuleNameWithCompanyName(FResources.ModuleName), WindowLayoutType.DialogNonModal);
        }

        public bool? ShowNewCompanyWizard()
        {
            AddCompanyControl wizard = new AddCompanyControl(container);
            wizard.ControlParams.Owner = Window.GetWindow(companyList);
            // The wizard is shown with an empty title as a child window.
            return shellNavigator.ShowDialog(wizard, "", WindowLayoutType.DialogChildWindow);
        }

        public bool? ShowDialogForResults(string dialogTitle, string icon, string message, string details = null, string companies = null)
        {
            DialogForResults dialog = new DialogForResults(ViewModelSource.Create(() => new DialogForResultsViewModel(icon, message, details, companies)));
            return shellNavigator.ShowDialog(dialog, dialogTitle, WindowLayoutType.ContainerPanel);
        }

        /// <summary>
        /// Returns null without showing anything; ShowDictionaryAddDialog below behaves the same
        /// way.
        /// </summary>
        public bool? ShowDictionaryDialog()
        {
            return null;
        }

        public bool? ShowDictionaryAddDialog()
        {
            return null;
        }

        public bool? ShowLicencesDialog()
        {
            Controls.WinForms.Licences licences = new Controls.WinForms.Licences(ViewModelSource.Create(() => new LicencesViewModel(container)));
            return shellNavigator.ShowDialog(licences, FResources.GetModuleNameWithCompanyName(FResources.ModuleName), WindowLayoutType.DialogChildWindow);
        }

        /// <summary>
        /// The navigator's return value is ignored; the outcome is read from the view model after
        /// the dialog closes.
        /// </summary>
        public PrilaDex.Administration.Interfaces.Models.ILoginParams ShowAuthenticationDialog()
        {
            AuthenticationDialogViewModel viewModel = ViewModelSource.Create(() => new AuthenticationDialogViewModel());
            AuthenticationDialog authenticationDialog = new AuthenticationDialog(viewModel);

            this.shellNavigator.ShowDialog(authenticationDialog, Properties.Resources.AuthenticationDialogTitle, WindowLayoutType.ContainerPanel);

            // Copies the entered login and password, and treats a null DialogResult as false so
            // callers always get a definite Result.
            PrilaDex.Administration.BusinessLayer.Models.LoginParams loginParam = new BusinessLayer.Models.LoginParams(viewModel.Login, viewModel.Password) { Result = viewModel.DialogResult ?? false };

            return loginParam;
        }

        /// <summary>
        /// Method to ChangeLicenceServer
        /// </summary>
        /// <param name="companies">
        /// List Companies for change
        /// </param>
        public void ShowChangeLicenceWindow(IList<ICompanyInfo> companies)
        {
            // bshowConfirmation stays true until the first company's switch dialog is accepted;
            // only that company sees the dialog, and later ones reuse its choices.
            bool bshowConfirmation = true;
            bool btempUseExternalLicence = true;
            MultiCompanyDatabaseRecord rememberDatabase = null;
            List<string> succeee = new List<string>();
            List<string> fail = new List<string>();

            // Need dictionary to combine licence
            var dbService = container.Resolve<IMultiCompanyDatabaseList>();
            // Existing licence database records are loaded once; a company whose name already
            // matches a record's UniqueName is counted as failed and is not changed.
            List<MultiCompanyDatabaseRecord> dictionary = new List<MultiCompanyDatabaseRecord>(dbService.GetList());
            // message service
            var messageService = container.Resolve<IShowMessage>();
            var userConfigurationService = container.Resolve<IUserConfigurationService>();
            var powerToysValidator = container.Resolve<IPowerToysValidator>();
            var cryptographyService = container.Resolve<ICryptographyService>();

            // Example: for A, B and C, where A already has a record, B is confirmed and C's Save
            // fails, the summary lists B as changed and A and C as not changed.
            foreach (var company in companies)
            {
                // if dictionary for this now exists go to next
                if (dictionary.Where(x => x.UniqueName == company.CompanyName)?.Count() > 0)
                {
                    fail.Add(company.CompanyName);
                    continue;
                }

                // When the login test is not accepted, the whole loop stops. Remaining companies
                // are neither changed nor listed, and the current one is counted as failed only
                // after the first confirmation has already happened.
                bool? result = ShowLoginTestDialog(company);
                if (result != true)
                {
                    if (!bshowConfirmation)
                    {
                        fail.Add(company.CompanyName);
                    }
                    CleanRememberSettingsForChangeLicence();
                    break;
                }

                var viewModel = PrilaDex.Administration.ApplicationLayer.SwitchLicenceManager.SwitchLicenceSourceViewModel(
                    dbService, dictionary, messageService, userConfigurationService, powerToysValidator, cryptographyService, company);

                // The switch view model is always set to an external licence source before it is
                // shown or saved.
                if (!viewModel.UseExternalLicence)
                {
                    viewModel.UseExternalLicence = true;
                }

                if (bshowConfirmation)
                {
                    // Invoke runs synchronously on the UI thread, so result holds the dialog
                    // outcome before it is checked below.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        SwitchLicenceSourceControl control = new SwitchLicenceSourceControl(viewModel);
                        result = shellNavigator.ShowDialog(control, "Zamiana użycia licencji", WindowLayoutType.Default);
                    }));

                    // Cancelling the first confirmation ends the method without showing any
                    // summary, even if earlier companies were already counted as failed.
                    if (!result.GetValueOrDefault())
                    {
                        CleanRememberSettingsForChangeLicence();
                        return;
                    }
                    else
                    {
                        btempUseExternalLicence = viewModel.UseExternalLicence;
                        bshowConfirmation = false;
                    }
                }

                // if last company not define db for licence,SwitchLicenceSourceControl
                // define this in switch, so take selected database from this
                if (rememberDatabase == null)
                {
                    rememberDatabase = viewModel.SelectedDatabase;
                }
                else
                {
                    // if exists take the same for all companies
                    viewModel.SelectedDatabase = rememberDatabase;
                    // and the same licence source
                    viewModel.UseExternalLicence = btempUseExternalLicence;

                    // for this commpany save dictionary
                    viewModel.Save();

                    if (viewModel.DialogResult != true)
                    {
                        fail.Add(company.CompanyName);
                        continue;
                    }
                }
                succeee.Add(company.CompanyName);
            }
            // The remembered values are cleared on every exit path: after a normal finish, after a
            // break and before an early return.
            CleanRememberSettingsForChangeLicence();

            string message = string.Empty;
            if (succeee.Count > 0)
            {
                message = "Zmieniono licencje w:\n  -  " + string.Join("\n  -  ", succeee.ToArray());
            }
            if (fail.Count > 0)
            {
                // Failures follow successes, separated by a blank line; when nothing succeeded,
                // the failure list starts the message.
                message += (!string.IsNullOrEmpty(message) ? "\n\n" : string.Empty) +
                "Nie zmieniono licencji w:\n  -  " + string.Join("\n  -  ", fail.ToArray());
            }

            // The summary appears only if at least one company was processed, and it is shown on
            // the UI thread, owned by the company list window.
            if (!string.IsNullOrEmpty(message))
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                {
                    new DialogBox(Window.GetWindow(companyList))
                        .Show(message, 
                        "Zmiana użycia licencji",
                        possibleResults: PossibleResults.OK, 
                        type: MessageType.Information, 
                        defaultResult: MessageResult.OK);
                }));
            }
        }

        /// <summary>
        /// Remembered values for the licence-change run; CleanRememberSettingsForChangeLicence sets
        /// them back to these initial values.
        /// </summary>
        private string userNameForChangeLicence = String.Empty;
        private string userPasswordForChangeLicence = String.Empty;
        private bool integratedLoginForChangeLicence = false;

        private void CleanRememberSettingsForChangeLicence()
        {
            userNameForChangeLicence = string.Empty;
            userPasswordForChangeLicence = string.Empty;
            integratedLoginForChangeLicence = false;
        }

        /// <summary>
        /// Reads the main module's registered licence status and hands the listed statuses to
        /// HandleInvalidLicence; any other status leaves things as they are.
        /// </summary>
        private void VerifyLicence()
        {
            LicenceEventType licenceEventType;

            FLicencing.GetRegisteredModuleStatus(FApplication.Info.MainModuleCode, out licenceEventType);
            switch (licenceEventType)
            {
                case LicenceEventType.Correct:
                case LicenceEventType.TemporaryLicence:
                case LicenceEventType.MainTemporaryLicence:
                case LicenceEventType.LicenceInvalidated:
                case LicenceEventType.UnknownLicence:
                    this.HandleInvalidLicence();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Lets the user work in the licences dialog, then reads the status again. If it is now
        /// correct or temporary, the licences returned by the demo-licence request event are saved.
        /// Any other status saves nothing.
        /// </summary>
        private void HandleInvalidLicence()
        {
            ShowLicencesDialog();
            LicenceEventType licenceEventType;
            FLicencing.GetRegisteredModuleStatus(FApplication.Info.MainModuleCode, out licenceEventType);
            switch (licenceEventType)
            {
                case LicenceEventType.Correct:
                case LicenceEventType.TemporaryLicence:
                case LicenceEventType.MainTemporaryLicence:
                    FLicencing.SaveLicences(this.administrationStateManager.FireGetDemoLicenseRequest(this, new EventArgs()));
                    break;
            }
        }

        private void LimitedTelemetryTrackSQLTrace()
        {
            ServerProperties con;
            // The result of reading the server properties is wrapped but not checked before con is
            // used.
            CResult r = new CResult(FDatabase.GetServerProperties(out con));
            var telemetry = container.Resolve<Common.Interfaces.ITelemetryLimitedService>();
            IDictionary<string, string> dictonary = new Dictionary<string, string>();
            // Converts each property value to text, because the telemetry call takes string pairs.
            foreach (string key in con.Keys)
            {
                dictonary.Add(key, con[key].ToString());
            }
            // Only the telemetry send is guarded, and its exceptions are swallowed, so a telemetry
            // failure never interrupts opening the application.
            try
            {
                telemetry.TrackTrace("SQL Server info", dictonary, Common.Interfaces.Enums.TelemetryStrategy.OnlyMessage);
            }
            catch (Exception )
            {
                
            }
        }

        /// <summary>
        /// Credentials are copied into the login arguments only when a user name is given, so a
        /// password or integrated flag without a user name is ignored.
        /// </summary>
        private void ShowLogin(ICompanyInfo company, string userName = null, string userPassword = null, bool integratedLogin = false)
        {
            LoginToCmnRequiredEventArgs args = new LoginToCmnRequiredEventArgs(company);

            if (!string.IsNullOrEmpty(userName))
            {
                args.UserName = userName;
                args.UserPassword = userPassword;
                args.IntegratedLogin = integratedLogin;
            }

            // Stores the chosen company as JSON in the view-layer settings before any login is
            // attempted, so it is kept even if login fails.
            Settings.Default.LastCompany = JsonConvert.SerializeObject(company);
            Settings.Default.Save();

            administrationStateManager.FireLogOffFromCmnRequested(this, new EventArgs());

            // When this login does not succeed, nothing further happens and the method simply
            // returns.
            var result = administrationStateManager.FireLoginToCmnRequested(this, args);

            if (result.Result)
            {
                // A company waiting in CompanyToOpenCache means the application itself should be
                // opened. Otherwise control falls back to the company list, or to closing.
                if (CompanyToOpenCache.Get() != null)
                {
                    // codg that open application
                    LoginRequiredEventArgs args2 = new LoginRequiredEventArgs();

                    args2.Server = company.ServerName;
                    args2.Database = company.DatabaseName;
                    args2.UserName = result.UserName;
                    args2.IntegratedLogin = result.IntegratedLogin;

                    // Licence registration and verification run only when online licensing is off.
                    // A correct status is registered before VerifyLicence runs.
                    if (!FTemporaryOnlineLicencing.Settings.Online)
                    {
                        LicenceEventType licenceEventType;

                        FLicencing.GetRegisteredModuleStatus(FApplication.Info.MainModuleCode, out licenceEventType);
                        switch (licenceEventType)
                        {
                            case LicenceEventType.Correct:
                                administrationStateManager.FireRegisterLicenseRequest(this, new EventArgs());
                                break;
                        }

                        VerifyLicence();
                    }

                    // Refreshes the cached company list, passing whether this company is blocked.
                    CompanyListCache.AddOrRefresh(CompanyListCache.Get(), company.Status == CompanyStatus.Blocked);

                    // On success the trace is sent, the waiting company is cleared so it is not
                    // reopened, and the main frame is shown. On failure ShowLogin runs again
                    // without the supplied credentials.
                    if (administrationStateManager.FireLoginToApplicationRequested(this, args2))
                    {
                        LimitedTelemetryTrackSQLTrace();

                        CompanyToOpenCache.Clear();
                        administrationStateManager.FireShowMainFrame(this, new EventArgs());
                    }
                    else
                    {
                        // else continue to defaults
                        ShowLogin(company);
                    }
                }
                else 
                {
                    // When the list is skipped and the show-once flag is off, the application
                    // closes. Otherwise the flag is cleared and saved, so the list appears at most
                    // once per setting, and the list opens on this company.
                    if (SkipCompanyListDialog() && !PrilaDex.Administration.ApplicationLayer.Properties.Settings.Default.ShowCompanyListOnce)
                        CloseApplication();
                    else
                    {
                        PrilaDex.Administration.ApplicationLayer.Properties.Settings.Default.ShowCompanyListOnce = false;
                        PrilaDex.Administration.ApplicationLayer.Properties.Settings.Default.Save();
                        ShowCompanyList(company);
                    }
                }
            }
        }

        /// <summary>
        /// True only when the SkipCompanyList setting is on and the default company JSON is
        /// non-empty and deserializes to an object. Malformed JSON counts as false rather than
        /// throwing.
        /// </summary>
        private bool SkipCompanyListDialog()
        {
            bool result = PrilaDex.Administration.ApplicationLayer.Properties.Settings.Default.SkipCompanyList;
            string baseconfig = PrilaDex.Administration.ApplicationLayer.Properties.Settings.Default.DefaultCompanyInfo;

            if (result && !string.IsNullOrEmpty(baseconfig))
            {
                try
                {
                    var company = (CompanyInfo)JsonConvert.DeserializeObject(baseconfig, typeof(CompanyInfo));
                    if (company != null)
                        return true;
                }
                catch (Exception ex)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// With keepLoggedOn set, this leaves the session and main frame untouched; otherwise it
        /// logs off before closing the main frame.
        /// </summary>
        private void CloseApplication()
        {
            if (!keepLoggedOn)
            {
                administrationStateManager.FireLogOffFromCmnRequested(this, new EventArgs());
                administrationStateManager.FireCloseMainFrame(this, new EventArgs());
            }
        }

    }
}
