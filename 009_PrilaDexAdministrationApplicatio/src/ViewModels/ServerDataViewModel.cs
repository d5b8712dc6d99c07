/*
 * Drives a wizard page where the user picks a SQL Server instance, optionally a new database name,
 * and how to log in, and then checks all of it against the server before moving on. DevExpress
 * POCO change hooks chain the page state. A new ServerName decides whether login settings are
 * shown, which in turn sets SettingsChecked and LoggingChecked and refreshes the user name through
 * SetLoggingParameters. Initialize fills the server list and sets texts and visibility for the
 * page type held in SViewModel. Save copies the entered values into SViewModel, which the third
 * constructor shares with AddCompanyData. Func, the background step, reads SViewModel through
 * ServerError and DatabaseError, so Save must run before it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Editors;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Common.Styles.Generic;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Common.Tools.Extensions;
using PrilaDex.LockService.ApplicationLayer.Models;
using PrilaDex.LockService.Interfaces.Models;
using PrilaDex.OnlineLicencing.ApplicationLayer.ViewModels;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Unity;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using PrilaDex.Administration.ApplicationLayer.Properties;
using Microsoft.SqlServer.Management.Common;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class ServerDataViewModel : WizardPageViewModel
    {  
        #region Fields.
        private string dbInfoString = string.Empty;
        private string myTitle = string.Empty;
        private string infoString = string.Empty;
        private string titleString = string.Empty;
        private string tooltipString = string.Empty;
        /// <summary>
        /// Set once FindAllServers has filled ServerNames, so the scan for instances runs only on
        /// the first popup opening.
        /// </summary>
        private bool serverNamesLoaded;
        /// <summary>
        /// True while SetLoggingParameters assigns login fields, so UserNameValidation does not
        /// flag the name and OnLoggingCheckedChanged does not re-enter SetLoggingParameters.
        /// </summary>
        private bool userNameChangedInCode;
        /// <summary>
        /// True when a remote instance accepted the admin credential as sysadmin; while set,
        /// settings hooks leave LoggingChecked alone. Reset on each server name change.
        /// </summary>
        private bool useSageSqlUser;
        /// <summary>
        /// Null when built through the second constructor; OnServerNameChanged resolves IDBAdmin
        /// from it for instances where IsSageSqlInstance is true.
        /// </summary>
        private IUnityContainer container;
        #endregion

        /// <summary>
        /// Leaves SViewModel, Model and LPViewModel unset; ValidateProperties, Save and SetPageType
        /// read SViewModel, so it must be set before they run.
        /// </summary>
        public ServerDataViewModel(IUnityContainer container, ISageMessageBoxService sageMessageBoxService, bool isVisible) : base(sageMessageBoxService, isVisible)
        {
            this.container = container;
        }

        public ServerDataViewModel(ISageMessageBoxService sageMessageBoxService, bool isVisible) : this(null, sageMessageBoxService, isVisible)
        {
        }

        /// <summary>
        /// Builds the Add page: the new ServerDataModel is also stored in data.DServerDataModel, so
        /// values written by Save reach the shared AddCompanyData, and LPViewModel is created
        /// through ViewModelSource so its virtual properties raise change notifications.
        /// </summary>
        public ServerDataViewModel(IUnityContainer container, ISageMessageBoxService sageMessageBoxService, AddCompanyData data) : base(sageMessageBoxService, false)
        {
            dbInfoString = string.Empty;
            myTitle = string.Empty;
            infoString = string.Empty;
            titleString = string.Empty;
            tooltipString = string.Empty;
            this.container = container;
            SViewModel = new ServerDataModel() {ServerDataType = ServerDataType.Add};
            data.DServerDataModel = SViewModel;
            Model = data;
            BackButtonVisibility = false;
            SettingsVisibility = true;
            LPViewModel = ViewModelSource.Create(() => new LogParametersViewModel(Model.DLogParametersModel));
        }

        #region Props

        /// <summary>
        /// Message handed to the background step by NextBackgroundOperation; derived pages can
        /// override it.
        /// </summary>
        protected virtual string Msg => " ";

        public virtual string DbInfoString
        {
            get { return dbInfoString; }
            set { dbInfoString = value; }
        }

        public virtual string TitleString
        {
            get { return titleString; }
            set { titleString = value; }
        }

        public virtual string InfoString
        {
            get { return infoString; }
            private set { infoString = value; }
        }

        public virtual string TooltipString
        {
            get { return tooltipString; }
            private set { tooltipString = value; }
        }

        private AddCompanyData Model { get; set; }

        protected virtual ServerDataModel SViewModel { get; set; }

        public virtual LogParametersViewModel LPViewModel { get; set; }

        #endregion

        #region Override Props.
        public override bool CanCancel => true;

        public override bool? CanClose => base.CanClose;

        /// <summary>
        /// Filled by SetPageType, so it is empty until Initialize has run.
        /// </summary>
        public override string Title => myTitle;

        public override bool CanGoBack => false;

        /// <summary>
        /// Shows a warning when CheckIfSqlServerIsSupported reports the chosen server as
        /// unsupported, but does not block: base.DoGoNext runs either way.
        /// </summary>
        public override bool DoGoNext()
        {
            var msg =
                "Korzystasz obecnie z wersji 2016 lub starszej oprogramowania bazodanowego Microsoft SQL Server.\r\n" +
                "Zalecamy aktualizację oprogramowania Microsoft SQL do najnowszej, wspieranej obecnie (według wymagań sprzętowych Symfonii) wersji.\r\n" +
                "Wsparcie przez Symfonię instalacji opartych o Microsoft SQL Server 2016 i starszych kończy się 31 grudnia 2024.\r\n" +
                "Po tym czasie nie świadczymy pomocy technicznej klientom wykorzystującym Microsoft SQL Server w tych wersjach,\r\n" +
                "a kolejne wydania Symfonii testowane są tylko na nowszych wersjach Microsoft SQL Server, zgodnie z wymaganiami opisanymi w dokumentacji naszych systemów.\r\n" +
                "Kontynuacja pracy na niewspieranej wersji Microsoft SQL Server może powodować problemy z wydajnością oraz błędy w pracy aplikacji.";

            if (!DBAdministrator.CheckIfSqlServerIsSupported(ServerName))
            {
                SageMessageBoxService.ShowWarning(msg,"Ostrzeżenie");
            }

            return base.DoGoNext();
        }

        #endregion

        #region Pure Props.
        /// <summary>
        /// Szerokość tekstów (ServerName, DatabaseName, UserName).
        /// </summary>
        public virtual int FixedFieldWidth => 330;

        /// <summary>
        /// Minimalna szerokość dla kolumny z ustawieniami serwera DLocaleDB.
        /// </summary>
        public virtual int MinAddSettingsColWidth => 240;

        public virtual bool ServerNamesPopupOpen { get; set; }

        public virtual bool DatabaseVisibility { get; set; }

        public virtual bool SettingsEnabled { get; set; }

        public virtual bool SettingsVisibility { get; set; }

        public virtual bool BottomPanelVisibility { get; set; }

        public virtual bool DisableServerEditing { get; set; }

        public virtual bool DisableDatabaseEditing { get; set; }

        public virtual ObservableCollection<string> ServerNames { get; set; }

        [ValidationByProperty]
        public virtual string ServerName { get; set; }

        public virtual string ServerNameError { get; set; }

        [ValidationByProperty]
        public virtual string DatabaseName { get; set; }

        public virtual string DatabaseNameError { get; set; }

        public virtual bool SettingsChecked { get; set; }

        public virtual bool LoggingChecked { get; set; }

        /// <summary>
        /// Hidden for names containing database.windows.net, and recomputed in ServerNameValidation
        /// and IsServerLocal. It is not virtual, so POCO does not raise its change; the callers
        /// raise it themselves.
        /// </summary>
        public Visibility IsLogginCheckVisiable { get; set; }

        [ValidationByProperty]
        public virtual string UserName { get; set; }//administrator

        public virtual string UserNameError { get; set; }

        /// <summary> 
        /// Hasło to bazy do sqlManagementSudio
        /// </summary>
        public virtual string UserPassword { get; set; }

        #endregion

        #region PropertyChanged.

        /// <summary>
        /// Returns true when there is an error. An empty ServerName stores the ServerNameEmpty
        /// text; any other name clears it. Raising ServerName makes the bound editor re-read its
        /// error. Hosts in the Azure SQL Database domain database.windows.net also hide the login
        /// checkbox.
        /// </summary>
        protected virtual bool ServerNameValidation()
        {
            bool result = string.IsNullOrEmpty(ServerName);
            ServerNameError = result ? Properties.Resources.ServerNameEmpty : string.Empty;
            this.RaisePropertyChanged(x => x.ServerName);
            IsLogginCheckVisiable = (ServerName ?? string.Empty).ToLower().Contains("database.windows.net") ? Visibility.Hidden : Visibility.Visible;
            this.RaisePropertyChanged(x => x.IsLogginCheckVisiable);
            return result;
        }

        /// <summary>
        /// Returns true on error, with checks in order. First, an empty name while the database
        /// field is shown. Next, any character other than ASCII letters, digits, underscore or
        /// Polish letters. Last, a length over 123. For example, 'Firma-1' fails on the hyphen, and
        /// a 124-letter name fails on length. The first failing check sets the message.
        /// </summary>
        protected virtual bool DatabaseNameValidation()
        {
            bool result = DatabaseVisibility && string.IsNullOrEmpty(DatabaseName);
            DatabaseNameError = result ? Properties.Resources.DatabaseNameEmpty : string.Empty;
            if (!result && new Regex("[^a-zA-Z0-9_ąćęłńóśźżĄĆĘŁŃÓŚŹŻ]").IsMatch(DatabaseName))
            {
                result = true;
                DatabaseNameError = Properties.Resources.DatabaseNameWrong;
            }
            if(!result && DatabaseName.Length > 123)
            {
                result = true;
                DatabaseNameError = Properties.Resources.DatabaseMaxLength;
            }
            this.RaisePropertyChanged(x => x.DatabaseName);
            return result;
        }

        /// <summary>
        /// Flags an empty UserName only when custom settings are checked and LoggingChecked is off,
        /// since that is the case where a SQL login must be typed. It never flags while
        /// SetLoggingParameters is filling the field.
        /// </summary>
        protected virtual bool UserNameValidation()
        {
            bool result = SettingsChecked && !LoggingChecked && string.IsNullOrEmpty(UserName) && !userNameChangedInCode;
            UserNameError = result ? Properties.Resources.UserNameEmpty : string.Empty;
            this.RaisePropertyChanged(x => x.UserName);
            return result;
        }

        /// <summary>
        /// These write an error text directly and raise the value property so the view re-reads it;
        /// they are used where the text comes from a server check rather than a ...Validation
        /// method.
        /// </summary>
        protected void SetServerNameError(string error)
        {
            ServerNameError = error;
            this.RaisePropertyChanged(x => x.ServerName);
        }

        protected void SetDatabaseNameError(string error)
        {
            DatabaseNameError = error;
            this.RaisePropertyChanged(x => x.DatabaseName);
        }

        protected void SetUserNameError(string error)
        {
            UserNameError = error;
            this.RaisePropertyChanged(x => x.UserName);
        }

        /// <summary>
        /// Runs when ServerName changes. Empty or local names show login settings. A remote name
        /// for which IsSageSqlInstance holds gets a background sysadmin check with the resolved
        /// credential. Any other remote name hides the settings. SettingsChecked then becomes the
        /// opposite of SettingsVisibility, and the user name is refreshed.
        /// </summary>
        protected void OnServerNameChanged()
        {
            // Cleared first, so the hooks fired by the assignments below treat the server as
            // ordinary until the sysadmin check says otherwise.
            useSageSqlUser = false;

            // to pozwala uaktywnić wszystkie elementy widoku
            SettingsEnabled = !string.IsNullOrEmpty(ServerName);

            // An empty name also lands here, showing settings while SettingsEnabled is false.
            // IsServerLocal is reached only for non-empty names.
            if (string.IsNullOrEmpty(ServerName) || IsServerLocal())
            {
               SettingsVisibility = true;
            }
            else
            {
                if (DBAdministrator.IsSageSqlInstance(ServerName))
                {
                    var windowsAdmin =  container.Resolve<IDBAdmin>();
                    var dbAdmin = DBAdministrator.GetDBAdminCredential(windowsAdmin);
                    // The callback repeats the tail of this method itself. When the credential is
                    // sysadmin, it is written into UserName and UserPassword instead of being
                    // looked up.
                    StartLongOperation("Sprawdzanie połączenia z serwerem.", () =>
                    {
                        useSageSqlUser = DBAdministrator.UserIsSysAdmin(ServerName, dbAdmin);
                        SettingsVisibility = useSageSqlUser;
                        SettingsChecked = !SettingsVisibility;
                        ServerNameValidation();

                        if (SettingsVisibility)
                            SetLoggingParameters(dbAdmin.Login, dbAdmin.Password);
                        else
                            SetLoggingParameters();
                    });
                    // Returns early because the callback above does the remaining settings,
                    // validation and user name work.
                    return;
                }
                else
                {
                    SettingsVisibility = false;
                }
            }
            // Assigned after SettingsVisibility, whose own hook may already have forced
            // SettingsChecked to true.
            SettingsChecked = !SettingsVisibility;
            ServerNameValidation();
            SetLoggingParameters();
        }

        protected void OnDatabaseNameChanged()
        {
            DatabaseNameValidation();
        }

        /// <summary>
        /// When settings are hidden, SettingsChecked is forced on. Unless the sysadmin credential
        /// is in use, LoggingChecked follows visibility: on for shown settings (local servers), off
        /// for hidden ones.
        /// </summary>
        protected void OnSettingsVisibilityChanged()
        {
            LPViewModel?.UncheckIfAdmAndUsrNotChanged();

            if (!SettingsVisibility)
            {
                SettingsChecked = true;
            }

            if (!useSageSqlUser)
            {
                LoggingChecked = SettingsVisibility;
            }
        }

        /// <summary>
        /// Disabling settings, as for an empty server name, unchecks them, which then runs
        /// OnSettingsCheckedChanged.
        /// </summary>
        protected void OnSettingsEnabledChanged()
        {
            if (!SettingsEnabled)
            {
                SettingsChecked = false;
            }
        }

        /// <summary>
        /// Only unchecking has effects. LPViewModel's admin and user fields are cleared and
        /// unticked, and the user name error is dropped. LoggingChecked is switched on unless the
        /// sysadmin credential is in use.
        /// </summary>
        protected void OnSettingsCheckedChanged()
        {
            if (SettingsChecked)
                return;

            if (LPViewModel != null)
            {
                LPViewModel.ClearAdmAndUsrFields();
                LPViewModel.AdmAndUsrChecked = false;
            }

            SetUserNameError(string.Empty);

            if (!useSageSqlUser)
            {
                LoggingChecked = true;
            }
        }

        /// <summary>
        /// Skipped while userNameChangedInCode is set, so the LoggingChecked assignment inside
        /// SetLoggingParameters does not call it again.
        /// </summary>
        protected void OnLoggingCheckedChanged()
        {
            if (!userNameChangedInCode)
            {
                // true -> zmiana wartości po stronie użytkownika
                // false -> zmiana wartości w kodzie
                SetLoggingParameters();
            }
        }

        protected void OnUserNameChanged()
        {
            UserNameValidation();
        }

        #endregion

        #region Overriden Methods.


        /// <summary>
        /// Order matters. Errors are cleared before SetServerNames, whose ServerName assignment
        /// fires OnServerNameChanged and fresh validation. SetPageType runs last to set visibility
        /// and texts. On later visits, ServerNames already exists and is kept.
        /// </summary>
        protected override void Initialize()
        {
            LPViewModel?.UncheckIfAdmAndUsrNotChanged();
            LPViewModel?.Initialize();
            ValidationByPropertyAttribute.ClearAllErrors(this);
            SetServerNames();
            SetPageType();
        }

        /// <summary>
        /// Copies the entered values into SViewModel, which ServerError and DatabaseError read, and
        /// saves LPViewModel, which must not be null here. It also stores the server in
        /// LastServerName so that SetServerNames proposes it next time.
        /// </summary>
        protected override void Save()
        {
            SViewModel.UserName = UserName;
            SViewModel.UserPassword = UserPassword;
            SViewModel.DatabaseName = DatabaseName;
            SViewModel.ServerName = ServerName;
            SViewModel.LoggingChecked = LoggingChecked;
            SViewModel.SettingsChecked = SettingsChecked;
            LPViewModel.Save();
            Settings.Default.LastServerName = ServerName;
            base.Save();
        }

        /// <summary>
        /// Add pages also check the database name and the log parameters. Edit, Demo and Unistall
        /// pages, which hide the database field, check only server and user name.
        /// </summary>
        public override void ValidateProperties()
        {
            switch (SViewModel.ServerDataType)
            {
                case ServerDataType.Add:
                    ServerNameValidation();
                    UserNameValidation();
                    DatabaseNameValidation();
                    LPViewModel.ValidateProperties();
                    break;
                case ServerDataType.Edit:
                case ServerDataType.Demo:
                case ServerDataType.Unistall:
                    ServerNameValidation();
                    UserNameValidation();
                    break;
            }
        }

        #endregion
        
        #region Methods.


        /// <summary>
        /// Hands the base class, through the ref parameters, Msg as the message and Func as the
        /// work run when going next.
        /// </summary>
        protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
        {
            msg = Msg;
            func = () => Func();
        }

        /// <summary>
        /// Runs only while ServerNames is null, so the list and the proposed server are set once.
        /// With DisableServerEditing, the list stays empty and ServerName is untouched. Otherwise
        /// the last saved server wins. Without one, MachineName\SageServer is tried first, then the
        /// bare machine name (the default instance). An empty entry is added if neither answers.
        /// </summary>
        protected void SetServerNames()
        {
            if (ServerNames != null)
                return;

            ServerNames = new ObservableCollection<string>();

            if (!DisableServerEditing)
            {
                if (!string.IsNullOrEmpty(Settings.Default.LastServerName))
                {
                    ServerNames.Add(Settings.Default.LastServerName);
                }
                else
                {
                    string pcName = Environment.MachineName;
                    string serverName = pcName + @"\" + Settings.Default.SageServer;

                    if (DBAdministrator.CheckServerAvailability(serverName))
                    {
                        ServerNames.Add(serverName);
                    }
                    else if (DBAdministrator.CheckServerAvailability(pcName))
                    {
                        ServerNames.Add(pcName);
                    }
                    else
                    {
                        ServerNames.Add("");
                    }
                }

                // Assigning ServerName fires OnServerNameChanged, which prepares the login
                // settings for the proposed server.
                ServerName = ServerNames.FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns true only when every stage passed, and each stage runs only if the earlier ones
        /// passed. The order is: connection test with SViewModel values, DAL initialisation in
        /// ConnectionError, SQL authentication mode, then database existence and LPViewModel
        /// operations, which both run. On failure it calls base.Validate and returns false.
        /// </summary>
        protected virtual bool Func()
        {
            bool error = false;

            // Server Validation
            error = ServerError();

            if (error)
            {
                // Błąd połączenia z serwerem. Treść wzięta z IServerDataSaver.
                ValidationByPropertyAttribute.SetError(this, x => x.ServerName,
                    Properties.Resources.ServerConnectionError);
            }
            else
            {
                error = ConnectionError();

                if (!error)
                {
                    bool? mixedModeEnabled = DBAdministrator.IsMixedModeEnabled(SViewModel.ServerName, UserName,
                        UserPassword, LoggingChecked);
                    // A null answer counts as no error. Only an explicit false blocks, which leads
                    // to the SQL authentication message in the else branch.
                    error = mixedModeEnabled.HasValue ? !(bool) mixedModeEnabled : false;

                    if (!error)
                    { 
                        // Database Validation
                        if (DatabaseVisibility)
                        {
                            // GetAllDatabases is switched on only around DatabaseError and reset
                            // right after, so it is off again for later DBAdministrator calls.
                            DBAdministrator.GetAllDatabases = true;

                            // An existing database with the typed name is an error, reported with
                            // the DatabaseNameExists text.
                            if (DatabaseError())
                            {
                                DatabaseNameError = Properties.Resources.DatabaseNameExists;
                                error = true;
                            }
                            DBAdministrator.GetAllDatabases = false;
                        }

                        // Operacje na bazie (BottomPanel)
                        if (BottomPanelVisibility)
                        {
                            // Opcja administratora, hasło i login nie są brane pod uwagę przy testowaniu połączenia
                            // przy dodawaniu lub edycji firm.
                            if (LPViewModel.AdmAndUsrChecked)
                            {
                                // ValidateOperation returns true on failure. With separate admin
                                // and user credentials ticked, only the server name is passed.
                                if (LPViewModel.ValidateOperation(SViewModel.ServerName))
                                {
                                    error = true;
                                }
                            }
                            else if (LPViewModel.ValidateOperation(SViewModel.ServerName, UserName, UserPassword,
                                LoggingChecked, true))
                            {
                                // A failure with the page's own credentials also ticks
                                // SettingsChecked if it was off.
                                error = true;

                                if (!SettingsChecked)
                                {
                                    SettingsChecked = true;
                                    this.RaisePropertyChanged(x => x.SettingsChecked);
                                }
                            }
                        }
                    }
                    else
                    {
                        SetServerNameError("Serwer bazy danych ma wyłączone uwierzytelnianie Sql.");
                    }
                }
            }

            if (error)
            {
                base.Validate();
                return false;
            }

            return !error;
        }

        /// <summary>
        /// true -> validacja zwraca false i pyta uzytkownika czy nalezy wykonac operacje na bazie
        /// false -> wszystko w porządku, można przejść dalej
        /// </summary>
        protected virtual bool ConnectionError()
        {
            // CResult collects each step's outcome, and each later step runs only while result
            // still evaluates as success. For example, a failed DAL initialisation skips the
            // server property and attach checks.
            CResult result =
                new CResult("Sprawdzanie poprawności danych");

            // UserName and UserPassword serve as both administrator and user login, and
            // LoggingChecked selects integrated login for both. No database is named and none is
            // created.
            if (result)
            {
                // Na SS variable $(DBNAME) nie działało - dlatego SetMSSQLServerDALPluginParameters.
                result.Add(DALFInitialization.InitializeMainDALPlugins(
                    DBAdministrator.SetMSSQLServerDALPluginParameters(
                        server: ServerName,
                        database: null,
                        createDatabase: false,
                        saUserIntegrated: LoggingChecked,
                        userName: UserName,
                        userPassword: UserPassword,
                        userIntegrated: LoggingChecked,
                        saUserName: UserName, saUserPassword: UserPassword)
                ));
            }

            if (result)
            {
                result.Add(FDatabase.ValidateServerProperties());
            }

            if (result)
            {
                result.Add(FDatabase.VerifyUserForAttachDB());
            }

            // Errors are classified in a fixed order, and the first match sets its message and
            // returns true. The order is: unsupported server version, a bad SQLServer parameter, a
            // rejected UserName or SAUser, then any DALException. A failure matching none of these
            // returns false.
            if (!result)
            {
                // Sprawdzanie błędów
                Exception[] serverVersionErrors =
                    result.GetErrors(true, typeof(DALNotSupportedServerVersionException));

                // Aktualna wersja MSSQL nie jest już wspierana.
                if ((serverVersionErrors?.Length > 0))
                {

                    ServerNameError = serverVersionErrors[0].Message;
                    return true;
                }

                DALPluginParameterIncorrectException[] incorrectParamErrors =
                    result.GetErrors<DALPluginParameterIncorrectException>(true); 

                if ((incorrectParamErrors?.Length > 0))
                {
                    foreach (DALPluginParameterIncorrectException exc in incorrectParamErrors)
                    {
                        // Wymagane logowanie za pomocą loginu SQL Server.
                        // Pusto nazwa przy combo w form + error z formatki
                        // (it's not a bug, 'a feature')
                        if (exc != default(DALPluginParameterIncorrectException) &&
                            !string.IsNullOrWhiteSpace(exc.ParamName) && exc.ParamName == "SQLServer")
                        {
                            ServerNameError = Properties.Resources.ServerNameError;
                            return true;
                        }

                        // Credencje podane nie prawidłowe
                        if (exc != default(DALPluginParameterIncorrectException) &&
                            !string.IsNullOrWhiteSpace(exc.ParamName))
                        {
                            if (exc.ParamName == "UserName" || exc.ParamName == "SAUser")
                            {
                                // Turning LoggingChecked off fires OnLoggingCheckedChanged, which
                                // clears the user name error. UserNameError is set afterwards, so
                                // that clearing does not erase it.
                                LoggingChecked = false;
                                UserNameError = Properties.Resources.UserNameAndPasswordError;
                                return true;
                            }
                        }
                    }
                }

                // Any remaining DALException is shown in an error box with its own message.
                Exception[] dbNameExists = result.GetErrors(true, typeof(DALException));

                if (dbNameExists?.Length > 0)
                {
                    SageMessageBoxService.ShowError(dbNameExists[0].Message);
                    return true;
                }
            }

            return false;
        }

        #region Copied methods.

        /// <summary>
        /// Both checks read SViewModel, so they see the values stored by the last Save, not the
        /// live fields.
        /// </summary>
        protected virtual bool DatabaseError()
        {
            return DBAdministrator.CheckIfDatabaseExists(DatabaseName, SViewModel.ServerName,
                SViewModel.UserName, SViewModel.UserPassword, SViewModel.LoggingChecked);
        }

        /// <summary>
        /// Returns true when TestConnection fails.
        /// </summary>
        protected bool ServerError()
        {
            return !DBAdministrator.TestConnection(SViewModel.ServerName, SViewModel.UserName, SViewModel.UserPassword,
                SViewModel.LoggingChecked);
        }

        #endregion

        /// <summary>
        /// With both a name and a password, it switches to SQL login and fills them in. Otherwise
        /// it starts a task that sets UserName to what GetUserName returns for the server, keeping
        /// the current name when that is null.
        /// </summary>
        private void SetLoggingParameters(string userName = null, string password = null)
        {
            SetUserNameError(string.Empty);
            userNameChangedInCode = true;
            if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password))
            {
                // Set while the flag is on, so OnLoggingCheckedChanged does not call back into
                // this method.
                LoggingChecked = false;
                UserName = userName;
                UserPassword = password;
            }
            else
            {
                Task.Factory.StartNew(() => { UserName = DBAdministrator.GetUserName(ServerName) ?? UserName; });
            }
            userNameChangedInCode = false;
        }

        /// <summary>
        /// Only Add shows the database field and the bottom panel of LPViewModel operations. Edit,
        /// Unistall and Demo differ only in their info and tooltip texts. myTitle set here becomes
        /// Title.
        /// </summary>
        private void SetPageType()
        {
            switch (SViewModel.ServerDataType)
            {
                case ServerDataType.Add:
                    DatabaseVisibility = true;
                    BottomPanelVisibility = true;
                    DbInfoString = Properties.Resources.NewCompanyDbInfo;
                    TitleString = Properties.Resources.NewCompanyPageTitle;
                    InfoString = Properties.Resources.NewCompanyServerInfo;
                    TooltipString = Properties.Resources.NewCompanyTooltip;
                    myTitle = Properties.Resources.Database;
                    break;
                case ServerDataType.Edit:
                    DatabaseVisibility = false;
                    BottomPanelVisibility = false;
                    DbInfoString = Properties.Resources.NewCompanyDbInfo;
                    TitleString = Properties.Resources.ServerChooseString;
                    InfoString = Properties.Resources.AddCompanyPageInfo;
                    TooltipString = Properties.Resources.AddCompanyTooltip;
                    myTitle = Properties.Resources.MSSQLServer;
                    break;
                case ServerDataType.Unistall:
                    DatabaseVisibility = false;
                    BottomPanelVisibility = false;
                    DbInfoString = Properties.Resources.NewCompanyDbInfo;
                    TitleString = Properties.Resources.ServerChooseString;
                    InfoString = Properties.Resources.NewCompanyServerInfo;
                    TooltipString = Properties.Resources.NewCompanyTooltip;
                    myTitle = Properties.Resources.MSSQLServer;
                    break;
                case ServerDataType.Demo:
                    DatabaseVisibility = false;
                    BottomPanelVisibility = false;
                    DbInfoString = Properties.Resources.NewCompanyDbInfo;
                    TitleString = Properties.Resources.ServerChooseString;
                    InfoString = Properties.Resources.DemoPageInfo;
                    TooltipString = Properties.Resources.NewCompanyTooltip;
                    myTitle = Properties.Resources.MSSQLServer;
                    break;
            }
        }
        
        /// <summary>
        /// The first time, it cancels the popup opening, clears errors and loads instances in a
        /// long operation, then reopens the popup. Later openings show the loaded list directly.
        /// </summary>
        public void FindAllServers(OpenPopupEventArgs args)
        {
            if (serverNamesLoaded)
            {
                return;
            }
            ServerNamesPopupOpen = false;
            ValidationByPropertyAttribute.ClearAllErrors(this);
            args.Cancel = true;
            StartLongOperation(Properties.Resources.ServerListLoading,
                () =>
                {
                    ObservableCollection<string> servers = DBAdministrator.GetSqlServerInstancesColl(false);
                    string pcName = Environment.MachineName;
                    string defInstanceName = Properties.Resources.DbInstanceName;
                    int defInstanceIndex = -1;

                    if (servers.Count > 0)
                    {
                       // Position of MachineName\DbInstanceName in the list as returned, before
                       // the reordering below.
                       defInstanceIndex =  servers.IndexOf($"{pcName}\\{defInstanceName}");
                    }

                    // Indices of entries containing the machine name, in list order. Together with
                    // SageUnknown, they put local entries first, then entries containing the
                    // default instance name sorted by name, then all others sorted.
                    var defIndexesResults = servers.Select((l,i) => new {
                                                           lName = l, 
                                                           Index= i})
                                                   .Where(x=>x.lName.Contains(pcName))
                                                   .Select(x => x.Index);

                    var SageUnknown = servers.Select((s, i) =>
                            new
                            {
                                sName = s,
                                Index = i
                            })
                            .Where(x => x.sName.Contains(defInstanceName))
                            .OrderBy(x => x.sName)
                            .Select(x => x.Index);

                    var glownyFiltr = new ObservableCollection<string>();

                    foreach (var item in defIndexesResults)
                    {
                        glownyFiltr.Add(servers[item]);
                    }
                    foreach (var item in SageUnknown)
                    {
                        glownyFiltr.Add(servers[item]);
                    }

                    var indexesResults =defIndexesResults.Concat(SageUnknown).OrderBy(i => i);

                    List<int> MyList = new List<int>();
                    MyList = indexesResults.ToList();
                    // Removing from the highest index down keeps the lower indices valid as items
                    // go.
                    MyList.Reverse();

                    for (int j = 0; j < MyList.Count(); j++)
                    {
                        servers.RemoveAt(MyList[j]);
                    }
                    servers.Sort();

                    // Union appends the sorted remainder and drops duplicates, keeping each first
                    // occurrence.
                    glownyFiltr = glownyFiltr.Union(servers).ToObservableCollection();

                    ServerNames = glownyFiltr;

                    // A server already chosen is kept. Only an empty field gets the entry at
                    // defInstanceIndex, or else the first entry.
                    if (string.IsNullOrEmpty(ServerName))
                    {
                        if (defInstanceIndex > -1)
                        {
                            ServerName = ServerNames[defInstanceIndex];
                        }
                        else if(ServerNames.Count > 0)
                        {
                            ServerName = ServerNames.FirstOrDefault();
                        }
                    }
                    serverNamesLoaded = true;
                    ServerNamesPopupOpen = true;
                }
            );
        }

        /// <summary>
        /// Treats the machine name, '.' and '(local)' as local, either alone or followed by a
        /// backslash and an instance, ignoring case and outer spaces. For example, with machine
        /// MYPC, ' mypc\INST ' becomes 'mypc\inst' and matches 'mypc\'; 'mypc2' matches none.
        /// </summary>
        private bool IsServerLocal()
        {
            string serverName = (ServerName ?? string.Empty).Trim().ToLower();
            bool isLocalServer =
                new string[] {Environment.MachineName.ToLower(), ".", "(local)"}.Any(x =>
                    (serverName.Length.Equals(x.Length) && serverName.StartsWith(x)) ||
                    (serverName.Length > x.Length && serverName.StartsWith(x + "\\")));

            // Reads ServerName without a null guard, so it relies on callers passing a non-empty
            // name.
            IsLogginCheckVisiable = ServerName.ToLower().Contains("database.windows.net") ? Visibility.Hidden : Visibility.Visible;
            this.RaisePropertyChanged(x => x.IsLogginCheckVisiable);

            return isLocalServer;
        }

        #endregion

    }
}
