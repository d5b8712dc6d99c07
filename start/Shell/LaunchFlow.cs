using System;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Controls.Login;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Database.Interfaces;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.Shell
{
    /// <summary>
    /// The launch flow of 010's CompanyListUIService.OpenLaunchWindow, with the requests of 009's
    /// AdministrationStateManager handled by the shell: the log-on to the chosen company, the opening
    /// of its database and the user's session, and the main frame shown, hidden or closed.
    /// </summary>
    public class LaunchFlow
    {
        private readonly IAdministrationStateManager stateManager;
        private readonly ICompanyListUIService companyListUIService;
        private readonly IApplicationInfo applicationInfo;
        private readonly IHelpOnline helpOnline;
        private readonly LoginService loginService;
        private readonly JoinedCompaniesManager companies;
        private readonly ShellNavigator navigator;

        public LaunchFlow(IAdministrationStateManager stateManager, ICompanyListUIService companyListUIService, IApplicationInfo applicationInfo,
            IHelpOnline helpOnline, LoginService loginService, JoinedCompaniesManager companies, ShellNavigator navigator)
        {
            this.stateManager = stateManager;
            this.companyListUIService = companyListUIService;
            this.applicationInfo = applicationInfo;
            this.helpOnline = helpOnline;
            this.loginService = loginService;
            this.companies = companies;
            this.navigator = navigator;
        }

        /// <summary>Runs the launch flow; the command line "SERVER=...;DATABASE=..." opens that company without the list.</summary>
        public void Start(Window mainWindow, string[] args)
        {
            stateManager.CloseMainFrame += (s, e) => Application.Current.Shutdown();
            mainWindow.Closed += (s, e) =>
            {
                LogOff();
                Application.Current.Shutdown();
            };

            Open(mainWindow.Show, mainWindow.Hide, args);

            // A log-on given up without a company opened leaves nothing to show.
            if (!mainWindow.IsVisible)
                Application.Current.Shutdown();
        }

        /// <summary>
        /// Answers the administration's requests (the log-on to a company, its opening, the log-off, the main
        /// frame shown or hidden, the right to drop a company's database), then opens the launch window.
        /// </summary>
        public void Open(Action showMainFrame, Action hideMainFrame, string[] args)
        {
            stateManager.LoginToCmnRequested += LogOnToCompany;
            stateManager.LoginToApplicationRequested += OpenApplication;
            stateManager.LogOffFromCmnRequested += (s, e) => LogOff();
            stateManager.CheckPermissionsToDropDBRequested += CanDropCompanyDatabase;
            stateManager.ShowMainFrame += (s, e) => showMainFrame();
            stateManager.HideMainFrame += (s, e) => hideMainFrame();

            companyListUIService.OpenLaunchWindow(false, false, null, null, args.Length == 0 ? null : string.Join(";", args));
        }

        /// <summary>Shows the log-on to the company (009's LogInViewModel), which checks it through <see cref="CheckLogOn"/>.</summary>
        private ILoginToCmnResult LogOnToCompany(object sender, LoginToCmnRequiredEventArgs e)
        {
            var viewModel = ViewModelSource.Create(() => new LogInViewModel(companyListUIService, applicationInfo, helpOnline, e.CompanyInfo,
                SCTUtility.GetReadableVersion(applicationInfo.ProductVersion)));
            viewModel.LoginRequested += CheckLogOn;
            if (!string.IsNullOrEmpty(e.UserName))
            {
                viewModel.IntegratedLogin = e.IntegratedLogin;
                viewModel.UserName = e.UserName;
                viewModel.Password = e.UserPassword;
                viewModel.LogIn();
            }
            if (viewModel.DialogResult != true)
                ShowLogOnWindow(viewModel);

            return new LoginToCmnResult { Result = viewModel.DialogResult == true, UserName = viewModel.UserName, IntegratedLogin = viewModel.IntegratedLogin };
        }

        private void ShowLogOnWindow(LogInViewModel viewModel) =>
            navigator.ShowDialog(new LogIn(viewModel), applicationInfo.ProductNameWithLine, WindowLayoutType.DialogNonModal);

        /// <summary>A company's database may be dropped by an administrator of the program in it (the user logged on to it).</summary>
        private bool CanDropCompanyDatabase(object sender, EventArgs e) => FRoles.HasAdminRole().Success;

        /// <summary>
        /// Sets the company database's parameters from the log-on (the administrator's ones kept when
        /// the company was joined, else the user's) and logs the user on to it; an error goes back to
        /// the log-on window.
        /// </summary>
        private bool CheckLogOn(object sender, LoginRequiredEventArgs e)
        {
            CResult.Verify(FDALPluginForteAppsDRUT.GetMainPluginParameters(new CConfiguredDatabaseInfo(e.Server, e.Database, null),
                out DALPluginParameterHolderList kept, FDALPluginForteAppsDRUT.EncryptSymmetric));
            var parameters = kept ?? new DALPluginParameterHolderList();
            if (kept == null)
            {
                parameters.HoldOnBoolValue("SAIntegrated", e.IntegratedLogin);
                parameters.HoldOnStringValue("SAUser", e.UserName);
                parameters.HoldOnStringValue("SAPwd", e.Password);
            }
            parameters.HoldOnStringValue("SQLServer", e.Server);
            parameters.HoldOnStringValue("Database", e.Database);
            parameters.HoldOnBoolValue("Integrated", e.IntegratedLogin);
            parameters.HoldOnStringValue("UserName", e.UserName);
            parameters.HoldOnStringValue("Password", e.Password);
            CResult.Verify(DALFInitialization.InitializeMainDALPlugins(parameters));
            CResult.Verify(FLoginService.LogOn(e.UserName, new CUserPassword(e.Password), e.IntegratedLogin));
            return true;
        }

        /// <summary>
        /// Opens the chosen company, one joined to the program (010 logs on directly only to a company of the list;
        /// another is refused): its connection strings for the data access, the company and its
        /// database, the application's instance in it (the modules that waited for it: 003's version
        /// registration), then the user's session (ILoginService.UserLoggedOn, on which the modules act).
        /// </summary>
        private bool OpenApplication(object sender, LoginRequiredEventArgs e)
        {
            try
            {
                var parameters = DALFInitialization.Parameters;
                if (parameters == null
                    || !string.Equals(parameters.GetHoldedStringValue("SQLServer"), e.Server, StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(parameters.GetHoldedStringValue("Database"), e.Database, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException("Nie zalogowano do bazy firmy " + e.Database + ".");
                ConnectionStringSupplier.ConnectionString = DALFInitialization.ConnectionString;
                ConnectionStringSupplier.SAConnectionString = DALFInitialization.SAConnectionString;

                companies.OpenCompany(companies.GetJoinedCompanies().FirstOrDefault(c =>
                        string.Equals(c.Location, e.Server, StringComparison.OrdinalIgnoreCase) && string.Equals(c.DatabaseName, e.Database, StringComparison.OrdinalIgnoreCase))
                    ?? throw new InvalidOperationException("Firma " + e.Database + " nie jest dołączona do programu."));
                CResult.Verify(Symfonia.Common.Application.FApplication.EnterInstance());
                CResult.Verify(FLoginService.GetCurrentUserId(out IIdentifier userId));
                loginService.LogOn(new User
                {
                    Id = userId.IntId,
                    Login = e.UserName,
                    Authentication = e.IntegratedLogin ? AuthenticationMode.ActiveDirectory : AuthenticationMode.Password,
                });
                return true;
            }
            catch (Exception ex)
            {
                companyListUIService.ShowErrorDialog(ex.Message);
                return false;
            }
        }

        private void LogOff()
        {
            loginService.LogOff();
            companies.CloseCompany();
            FLoginService.LogOff();
        }
    }
}
