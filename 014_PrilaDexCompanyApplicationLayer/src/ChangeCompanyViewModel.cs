/*
 * Shows the companies the user may switch to and carries out the switch. Companies come from the
 * company service, are filtered by the current module code and are added to CompanyList on the UI
 * dispatcher. OpenCompany first records the current company, taken from the joined-companies
 * manager or from FDatabase short info, so it can reopen that company if the switch fails. During
 * one switch, the loggingProcess flag, the captured currentUser and the LoginRequired subscription
 * are shared by the private log-on and log-off helpers, and the finally block resets all three.
 * The grid layout is restored from application settings when the grid initialises and written back
 * when the window closes.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Company.ApplicationLayer.Properties;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.Database.Interfaces;
using PrilaDex.Database.Interfaces.Exceptions;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Users;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PrilaDex.Administration.ApplicationLayer.Cache;

namespace PrilaDex.Company.ApplicationLayer
{
    /// <summary>
    /// DevExpress generates a proxy for this class that implements IDataErrorInfo and raises change
    /// notifications for its virtual properties.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class ChangeCompanyViewModel : ViewModelBase, IDialogResultInform
    {
        #region Properties

        private string token = string.Empty;
        private readonly ICompanyService companyService;
        private IHelpOnline helpService;
        private IApplicationInfo applicationInfo;
        private ILoginService2 loginService;
        private IJoinedCompaniesManager joinedCompaniesManager;
        private IAppStateManager appStateManager;
        private string gridLayout;
        private bool loadingVisible;
        /// <summary>
        /// True only while OpenCompany is running; a second call during that time returns at once
        /// instead of starting another switch.
        /// </summary>
        private bool loggingProcess;
        /// <summary>
        /// Holds the logged-in user captured at the start of a switch, so the same login can be
        /// authenticated again after LogOffUser resets the session; null outside a switch.
        /// </summary>
        private Users.Interfaces.DTO.User currentUser;
        private IDatabaseManager databaseManager;
        /// <summary>
        /// Called with server name, database name, user login and the ChangeCompanyScope token, in
        /// that order, to open a company after it has been joined.
        /// </summary>
        private Action<string, string, string, string> openAction;
        private Action closeAction;

        protected DevExpress.Mvvm.ILayoutSerializationService LayoutSerializationService => this.GetService<DevExpress.Mvvm.ILayoutSerializationService>();
        private ObservableCollection<ICompanyInfo> companies = new ObservableCollection<ICompanyInfo>();
        public UserControl Control;
        public event Action<bool?> CloseWindow;
        public event Action<bool?> DialogResultSet;

        /// <summary>
        /// Companies are fetched here, but the grid service is only resolved later, inside the
        /// dispatched callback of LoadCompanies.
        /// </summary>
        public ChangeCompanyViewModel(ICompanyService companyService, IApplicationInfo applicationInfo, IHelpOnline helpService, ILoginService2 loginService, IJoinedCompaniesManager joinedCompaniesManager, IAppStateManager appStateManager, IDatabaseManager databaseManager, string applicationReadableVersion, Action<string, string, string, string> openAction, Action closeAction)
        {
            this.companyService = companyService;
            this.applicationInfo = applicationInfo;
            this.helpService = helpService;
            this.loginService = loginService;
            this.joinedCompaniesManager = joinedCompaniesManager;
            this.appStateManager = appStateManager;
            this.openAction = openAction;
            this.closeAction = closeAction;
            this.databaseManager = databaseManager;
            LoadCompanies();
            Version = applicationReadableVersion;
            // The connected-with-systems column is hidden only for module codes "KIP" and "STF"
            // and shown for every other module.
            ConnectedWithSystemsColumnVisible = !(applicationInfo.ModuleCode == "KIP" || applicationInfo.ModuleCode == "STF");
        }

        public virtual bool? DialogResult { get; set; }

        public bool LoadingVisible
        {
            get
            {
                return this.loadingVisible;
            }
            set
            {
                this.loadingVisible = value;
                this.RaisePropertyChanged("LoadingVisible");
            }
        }

        /// <summary>
        /// Resolved from the view model's service container on every access; LoadCompanies brackets
        /// each added row with its BeginUpdate and EndUpdate.
        /// </summary>
        public IGridControlSafeUpdateService GridSafeUpdateService => this.GetService<IGridControlSafeUpdateService>();
        public virtual bool WaitShow { get; set; }
        public virtual string WaitShowMessage { get; set; }
        public virtual string Version { get; set; }
        public virtual bool ConnectedWithSystemsColumnVisible { get; set; }

        #endregion

        public event EventHandler LayoutChanged;

        public string GridLayout
        {
            get { return gridLayout; }
            set { this.gridLayout = value; this.RaisePropertyChanged("GridLayout"); }
        }

        /// <summary>
        /// The setter also raises IsSelectedCompany because that property is derived from this one.
        /// </summary>
        public ICompanyInfo SelectedCompany
        {
            get
            {
                return selectedCompany;
            }
            set
            {
                this.selectedCompany = value; RaisePropertyChanged("SelectedCompany"); RaisePropertyChanged("IsSelectedCompany");
            }
        }

        private ICompanyInfo selectedCompany;

        public bool IsSelectedCompany
        {
            get
            {
                return this.SelectedCompany != null;
            }
        }

        public ObservableCollection<ICompanyInfo> CompanyList
        {
            get
            {
                return this.companies;
            }
            set
            {
                this.companies = value;
                this.RaisePropertyChanged("CompanyList");
            }

        }

        public virtual void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// The event args are not used, so closing is never cancelled here; the layout is
        /// serialized and then handed to SaveGridLayout.
        /// </summary>
        public void Closing(CancelEventArgs e)
        {
            SaveGridLayout(LayoutSerializationService.Serialize());
        }

        public void GridInitialized()
        {
            try
            {
                // Any failure while restoring the saved layout, including an empty or unreadable
                // setting, is swallowed and the grid keeps its default layout.
                LayoutSerializationService.Deserialize(Settings.Default.ChangeCompanyGridLayout);
                LayoutChanged(this, null);
            }
            catch { }
        }

        /// <summary>
        /// A settings write failure is ignored so that closing the window is not interrupted.
        /// </summary>
        public void SaveGridLayout(string layout)
        {
            try
            {

                Settings.Default.ChangeCompanyGridLayout = layout;
                Settings.Default.Save();
            }
            catch { }

        }

        public void UserControlLoaded()
        {
            // Control must already be assigned by the view before its Loaded handler calls this
            // method.
            this.helpService.SetHelpID(this.Control, 150102);
        }


        /// <summary>
        /// Each step is guarded, so the error path can call this several times in a row. The
        /// company is closed only when both a company and a database are current, and the state is
        /// set to UserLoggedOff in every case.
        /// </summary>
        private void LogOffUser()
        {
            if (this.loginService.CurrentUser != null)
                this.loginService.ResetAuthenticatedUser();

            if (this.joinedCompaniesManager.CurrentCompany != null && this.databaseManager.CurrentDatabase != null)
                this.joinedCompaniesManager.CloseCompany();

            this.appStateManager.AppState = AppStates.UserLoggedOff;
        }
        /// <summary>
        /// The company is joined before authentication. The user is authenticated only if nobody is
        /// logged in yet, because the LoginRequired handler may already have done it while the
        /// company was opening. currentUser must be set; its mode decides the Active Directory
        /// flag.
        /// </summary>
        private void LogInUser(JoinedCompanyRecord company)
        {
            this.joinedCompaniesManager.OpenCompany(company);

            if (this.loginService.CurrentUser == null)
                this.loginService.AuthenticateUser(this.currentUser.Login, this.currentUser.Authentication.Equals(Users.Interfaces.DTO.AuthenticationMode.ActiveDirectory), ChangeCompanyScope.Token);

            this.appStateManager.AppState = AppStates.UserLoggedOn;
        }

        /// <summary>
        /// Subscribed only for the duration of a switch; it authenticates the captured user again
        /// when the login service asks for a login and no one is logged in.
        /// </summary>
        private void loginService_LoginRequired(object sender, EventArgs e)
        {
            if (loginService.CurrentUser == null && currentUser != null)
            {
                loginService.AuthenticateUser(currentUser.Login, currentUser.Authentication.Equals(Users.Interfaces.DTO.AuthenticationMode.ActiveDirectory), ChangeCompanyScope.Token);
            }
        }

        /// <summary>
        /// The argument is ignored; the switch always targets SelectedCompany.
        /// </summary>
        public void OpenCompany(ICompanyInfo company) => this.OpenCompany();

        private void OpenCompany()
        {
            if (loggingProcess)
            {
                return;
            }
            // The previous company is needed for the rollback in the catch block; when the manager
            // has none, a record is built from the server and database names reported by
            // FDatabase.
            JoinedCompanyRecord previousCompany = this.joinedCompaniesManager.CurrentCompany;
            FDatabase.CompanyShortInfo currentCompanyInfo;
            if (previousCompany == null && FDatabase.GetCompanyShortInfo(out currentCompanyInfo).Success)
            {
                previousCompany = new JoinedCompanyRecord()
                {
                    Location = currentCompanyInfo.ServerName,
                    DatabaseName = currentCompanyInfo.DBName,
                };
            }
            // Both preconditions throw before any state is changed, so a failed check leaves the
            // current session as it was.
            if (previousCompany == null)
            {
                throw new Exception("Nie powiodła się zmiana firmy - nie ustawiono aktualnej firmy");
            }
            if (loginService.CurrentUser == null)
            {
                throw new Exception("Nie powiodła się zmiana firmy - brak zalogowanego użytkownika");
            }
            // The wait cursor and the scope stay alive across the new attempt and the rollback, so
            // both use the same scope token.
            using (new WaitCursor())
            {
                using (new ChangeCompanyScope())
                {
                    try
                    {
                        loggingProcess = true;
                        this.loginService.LoginRequired += this.loginService_LoginRequired;

                        // Cancel clears this cache again.
                        CompanyToOpenCache.AddOrRefresh(SelectedCompany);
                        currentUser = loginService.CurrentUser;

                        // The current application is torn down and the user logged off before the
                        // new company is joined; openAction then reopens the application for it.
                        CloseWindow?.Invoke(true);
                        closeAction();
                        LogOffUser();

                        LogInUser(new JoinedCompanyRecord
                        {
                            DatabaseName = SelectedCompany.DatabaseName,
                            Location = SelectedCompany.ServerName
                        });

                        this.openAction(SelectedCompany.ServerName, SelectedCompany.DatabaseName, currentUser.Login, ChangeCompanyScope.Token);
                    }
                    catch (Exception ex)
                    {
                        // Rollback: the scope is cancelled, the half-opened company is closed, and
                        // the previous company is joined and reopened. If that also fails,
                        // everything is closed and the user stays logged off.
                        ChangeCompanyScope.Cancel();
                        closeAction();
                        LogOffUser();
                        try
                        {
                            LogInUser(previousCompany);
                            openAction(previousCompany.Location, previousCompany.DatabaseName, currentUser.Login, ChangeCompanyScope.Token);
                        }
                        catch
                        {
                            closeAction();
                            LogOffUser();
                        }

                        // After the rollback, only the two upgrade or installation cancellation
                        // exceptions are swallowed; any other exception is rethrown to the caller.
                        if (!(ex is CompanyUpgradeActionCanceledException) && !(ex is CompanyActionInstallOrUpgradeCancelException))
                            throw;
                    }
                    finally
                    {
                        // Runs on success, on a swallowed cancellation and on a rethrow alike, so
                        // the next switch starts with a clean handler, user and flag.
                        this.loginService.LoginRequired -= this.loginService_LoginRequired;
                        currentUser = null;
                        loggingProcess = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the company cache filled by OpenCompany and closes the dialog with a false
        /// result.
        /// </summary>
        public void Cancel()
        {
            CompanyToOpenCache.Clear();
            this.DialogResult = false;
        }

        /// <summary>
        /// The list and cache are cleared, and all companies are fetched on the calling thread;
        /// rows are then added through a task that posts to the dispatcher at DataBind priority.
        /// </summary>
        public void LoadCompanies()
        {
            CompanyList.Clear();
            CompanyListCache.Clear();
            WaitShowMessage = "Czekaj";
            LoadingVisible = true;
            var colAll = new ObservableCollection<ICompanyInfo>(companyService.GetCompanyInfoCollection());

            Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.DataBind, new Action(() =>
                    {
                        for (int i = 0; i < colAll.Count; i++)
                        {
                            GridSafeUpdateService.BeginUpdate();

                            // A company that lists visible modules is shown only if the current
                            // module code is among them; one with an empty list, or without that
                            // extension, is always shown. Example: with VisibleModules {"A","B"},
                            // module "B" shows the company and module "C" hides it.
                            if (colAll[i] is ICompanyInfoVisibleModulesExt extendedCompanyInfo && extendedCompanyInfo.VisibleModules.Count() > 0)
                            {
                                if (extendedCompanyInfo.VisibleModules.Contains(applicationInfo.ModuleCode))
                                    CompanyList.Add(extendedCompanyInfo);
                            }
                            else
                            {
                                CompanyList.Add(colAll[i]);
                            }

                            GridSafeUpdateService.EndUpdate();
                        }

                        // Selection is reset after the refill, so IsSelectedCompany reports false;
                        // the cache receives the filtered list, not colAll.
                        SelectedCompany = null;
                        CompanyListCache.AddOrRefresh(CompanyList);
                    }
                ));
            }).ContinueWith(t =>
            {
                LoadingVisible = false;
            });
        }
    }
}
