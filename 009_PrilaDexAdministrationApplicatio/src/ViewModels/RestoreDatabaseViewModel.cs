/*
 * View model for a dialog that restores a company database from a backup file onto the server
 * described by the injected administrator, then rejoins the company. The constructor picks the
 * authentication defaults from the server type, sometimes checking admin credentials on a
 * background task. Property-change hooks (OnXChanged) re-run validation and reset credentials as
 * the user edits. RunRestore validates the input, tests the connection and verifies the backup,
 * then restores on a background task and continues on the UI context to report the result. Closing
 * the dialog goes through CanClose, which refuses while work runs and otherwise may ask the user
 * to confirm.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Validations;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using System;
using System.Threading.Tasks;
using PrilaDex.Administration.ApplicationLayer.Properties;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    ///<summary>
    /// Model widoku RestoreDatabaseViewModel
    ///</summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class RestoreDatabaseViewModel : IAskBeforeClose 
    {
        #region Dependency properties
        /// <summary>
        /// Set to true to close the dialog after a restore attempt or an accepted cancel;
        /// CancelWindow sets it to null when the user declines to close.
        /// </summary>
        public virtual bool? DialogResult { get; set; }

        /// <summary>
        /// While true, CanClose returns false; background tasks in the constructor and RunRestore
        /// clear it when they finish.
        /// </summary>
        public virtual bool WaitIndicatorShow { get; set; }

        public virtual string WaitIndicatorText { get; set; }

        [ValidationByProperty]
        public virtual string CopyName { get; set; }
        /// <summary>
        /// Filled by CopyNameValidation with a resource message, or with an empty string when
        /// CopyName is set.
        /// </summary>
        public virtual string CopyNameError { get; set; }
        public virtual string CompanyName { get; set; }
        public virtual int FixedFieldWidth => 310;

        public virtual bool WindowsAuthentication { get; set; }

        public virtual bool AdvancedSettings { get; set; }

        [ValidationByProperty]
        public virtual string UserName { get; set; }
        public virtual string UserNameError { get; set; }
        public virtual string UserPassword { get; set; }

        public virtual string DatabaseName { get; set; }

        /// <summary>
        /// Set to true only by ValidateData when the copy name or the user name fails validation;
        /// RunRestore stops before restoring when it is true.
        /// </summary>
        public virtual bool HasErrors { get; set; }
        #endregion

        #region Attributes
        /// <summary>
        /// Initial folder for the file dialog; on a local server the constructor replaces it with
        /// the server's default backup location.
        /// </summary>
        private string backupDirectory;
        private IDBAdministrator dbaSource;
        /// <summary>
        /// Wrapper over dbaSource used for IsLocalServer, the default backup location and
        /// ReJoinCompany; it is disposed after a successful rejoin.
        /// </summary>
        DBAdministrator dba;
        /// <summary>
        /// Baseline authentication mode: CanClose compares WindowsAuthentication against it, and
        /// OnAdvancedSettingsChanged forces Windows authentication back when it is true.
        /// </summary>
        private bool windowsAuthenticationEdit;
        /// <summary>
        /// Together with userPasswordEdit, holds the sysadmin credentials found by the constructor,
        /// which are put back when advanced settings are turned off.
        /// </summary>
        private string userNameEdit;
        private string userPasswordEdit;
        /// <summary>
        /// Resolved through GetService on every access, not cached.
        /// </summary>
        protected IOpenFileDialogService OpenFileDialogService { get { return this.GetService<IOpenFileDialogService>(); } }

        private IOnlineBackupService _online;
        private IHelpOnline _help;
        private string _product;
        private string _nip;

        #endregion
        #region Constructors
        protected virtual IMessageBoxService MessageBoxService { get { return null; } }

        public virtual string TooltipString { get; set; }
        public RestoreDatabaseViewModel(IDBAdministrator dbAdmin, IDBAdmin serverAdmin, IOnlineBackupService onlineService, IHelpOnline helpService, string shortCompanyName, string companyNIP, string backupDirectory, string backupName, string productName)
        {           
            _online = onlineService;
            this.dbaSource = dbAdmin;
            dba = new DBAdministrator(dbaSource);
            this._help = helpService;
            this._product = productName;
            this._nip = companyNIP;
            this.backupDirectory = backupDirectory;

            DatabaseName = dbaSource.DBName;
            CompanyName = shortCompanyName;


            CopyName = backupName;
            TooltipString = Properties.Resources.RestoreCompanyToExistingTooltip;

            // A local server defaults to Windows authentication with advanced settings closed.
            if (dba.IsLocalServer)
            {
                this.backupDirectory = dba.GetDefaultBackupLocation();
                WindowsAuthentication = true;
                windowsAuthenticationEdit = true;
                AdvancedSettings = false;
            }
            else
            {
                // For servers that pass this name check, the admin credentials are tested in the
                // background while the wait indicator is shown.
                if (DBAdministrator.IsSageSqlInstance(dbaSource.ServerName))
                {
                    WaitIndicatorText = "Sprawdzanie połączenia z serwerem.";
                    WaitIndicatorShow = true;
                    ILoginParams loginParams = DBAdministrator.GetDBAdminCredential(serverAdmin);

                    // Credentials are kept only if the login is a sysadmin; the wait indicator is
                    // cleared in either case.
                    Task.Factory.StartNew(() =>
                    {
                        if (DBAdministrator.UserIsSysAdmin(dbaSource.ServerName, loginParams))
                        {
                            AdvancedSettings = false;
                            windowsAuthenticationEdit = false;
                            UserName = loginParams.Login;
                            UserPassword = loginParams.Password;
                            userNameEdit = UserName;
                            userPasswordEdit = UserPassword;
                        }
                        WaitIndicatorShow = false;
                    });
                }
                else
                {
                    // Any other remote server opens advanced settings so the user can enter
                    // credentials.
                    AdvancedSettings = true;
                }
            }

        }
        #endregion

        #region Methods

        #region Validations
        private bool DatabaseNameValidation()
        {
            // Returns true when DatabaseName is empty, so true means an error.
            bool error = string.IsNullOrEmpty(DatabaseName);
            this.RaisePropertyChanged(x => x.DatabaseName);
            return error;
        }

        private bool CopyNameValidation()
        {
            // Returns true on error, matching the other validators.
            bool error = string.IsNullOrEmpty(CopyName);
            CopyNameError = error ? Properties.Resources.CopyNameEmpty : string.Empty;
            this.RaisePropertyChanged(x => x.CopyName);
            return error;
        }

        private bool UserNameValidation()
        {
            // A user name is required only for SQL authentication: WindowsAuthentication false
            // with UserName "" gives true and the UserNameEmpty message; with Windows
            // authentication it is never an error.
            bool error = !WindowsAuthentication && string.IsNullOrEmpty(UserName);
           
            SetUserNameError(error ? Properties.Resources.UserNameEmpty : string.Empty);
            return error;
        }

        private void SetUserNameError(string error)
        {
            UserNameError = error;
            this.RaisePropertyChanged(x => x.UserName);

                       
        }
        #endregion

        /// <summary>
        /// Clears the password and any user name error, then fills UserName with the current
        /// Windows user on a background task, or empties it for SQL authentication.
        /// </summary>
        void SetLoggingParameters()
        {
            UserPassword = "";
            SetUserNameError(string.Empty);
            if (WindowsAuthentication)
            {
                Task.Factory.StartNew(() =>
                {
                    UserName = DBAdministrator.GetUserName(dbaSource.ServerName);
                    this.RaisePropertyChanged(x => x.UserName);
                });
            }
            else
            {
                UserName = string.Empty;
                this.RaisePropertyChanged(x => x.UserName);
            }
        }

        /// <summary>
        /// Called by the POCO view model after WindowsAuthentication changes, so every switch
        /// resets the credentials.
        /// </summary>
        protected void OnWindowsAuthenticationChanged()
        {
            SetLoggingParameters();                    
        }

        protected void OnAdvancedSettingsChanged()
        {
            // When the baseline is Windows authentication, toggling advanced settings always
            // restores Windows authentication; credentials are not touched here.
            if (windowsAuthenticationEdit)
            {
                WindowsAuthentication = true;
                this.RaisePropertyChanged(x => x.WindowsAuthentication);
            }
            else 
            {
                // Opening advanced settings clears the credentials; closing them returns to SQL
                // authentication with the saved sysadmin credentials.
                if (AdvancedSettings)
                {
                    UserName = string.Empty;
                    UserPassword = string.Empty;
                }
                else
                {
                    WindowsAuthentication = false;
                    this.RaisePropertyChanged(x => x.WindowsAuthentication);
                    UserName = userNameEdit;
                    UserPassword = userPasswordEdit;
                }
                this.RaisePropertyChanged(x => x.UserName);
                this.RaisePropertyChanged(x => x.UserPassword);
            }
        }

        protected void OnUserNameChanged()
        {
            UserNameValidation();
        }

        /// <summary>
        /// Editing the password clears the user name error, so an earlier failed-connection message
        /// disappears.
        /// </summary>
        protected void OnUserPasswordChanged()
        {
            UserNameError = string.Empty;
            this.RaisePropertyChanged(x => x.UserName);
        }

        protected void OnCopyNameChanged()
        {

            CopyNameValidation();

        }

        public void FileChoose()
        {
            // Opens the dialog in backupDirectory and, only when the user confirms, puts the full
            // file path into CopyName, which triggers CopyNameValidation.
            if (OpenFileDialogService.ShowDialog(backupDirectory))
            {
                CopyName = OpenFileDialogService.GetFullFileName();
            }
        }

        private void ValidateCopy()
        {

            // Asks the server to verify the backup file with the current credentials, then sets or
            // clears the CopyName error through the validation attribute.
            CResult op = DBAdministrator.VerifyBackup(dbaSource.ServerName, UserName, UserPassword, windowsAuthentication: WindowsAuthentication, CopyName, databaseName: dbaSource.DBName);
            if (!op.Success)
            { 
                ValidationByPropertyAttribute.SetError(this, el => el.CopyName, op.ToStringShort());
                
            }
            else
                ValidationByPropertyAttribute.ClearError(this, el => el.CopyName);
        }

        /// <summary>
        /// Delegate supplied from outside; RunRestore calls it without a null check, so it must be
        /// assigned before a restore is started.
        /// </summary>
        public virtual Action<bool> ForceShowErrors { get; set; }


        public void RunRestore()
        {
            // Errors are made visible before validation so that every failed field shows its
            // message.
            ForceShowErrors(true);
            ValidateData();
            if (HasErrors)
            {
                return;
            }
            bool error = false;
            string message = string.Empty;
            WaitIndicatorShow = true;
            WaitIndicatorText = "Odtwarzanie bazy danych";

            // Captured locals error and message carry the outcome to the continuation, which runs
            // on the synchronization context of the calling thread.
            Task.Factory.StartNew(() =>
            {
                CResult res = DBAdministrator.RestoreDatabase(dbaSource.ServerName, UserName, UserPassword, windowsAuthentication: WindowsAuthentication, CopyName, databaseName: dbaSource.DBName, true);
                if (res.Success)
                {
                    // After a successful restore the company is rejoined with the same
                    // credentials, and on success the logged-on users table is emptied for this
                    // company.
                    res.ClearUsersInfos();
                    res = dba.ReJoinCompany(CompanyName, UserName, UserPassword, WindowsAuthentication);
                    if (res.Success)
                    {
                        error = false;
                        FLoginService.DeleteAllDataFromSTLoggedOnUsers(dbaSource.ServerName,dbaSource.DBName,CompanyName);

                        dba.Dispose();
                    }
                    else
                    {
                        error = true;
                        // The restore itself succeeded here; only the rejoin failed, and its short
                        // error text is appended.
                        message = "Odtwarzanie firmy zakończone powodzeniem.\r\nPonowne dołączanie firmy zakończone niepowodzeniem.";
                        message += Environment.NewLine;
                        message += res.ToStringShort();
                    }
                }
                else
                {
                    error = true;
                    message = res.ToStringShort();
                }

            }).ContinueWith((t) =>
            {
                WaitIndicatorShow = false;
                if (!error)
                {
                    MessageBoxService.ShowMessage("Odtwarzanie firmy zakończone powodzeniem.", _product, MessageButton.OK, MessageIcon.Information);
                }
                else
                {
                    MessageBoxService.ShowMessage(message, _product, MessageButton.OK, MessageIcon.Error);
                }
                // The dialog closes whatever the outcome, after the message box is dismissed.
                DialogResult = true;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        public void CancelWindow()
        {
            // CanClose may ask the user; a No leaves DialogResult null and the dialog open.
            if (CanClose())
                DialogResult = true;
            else
                DialogResult = null;
        }

        private void ValidateData()
        {

            // Both validators run before the check so both error messages are set together.
            bool nameError = CopyNameValidation();
            bool usernameError = UserNameValidation();
            if (!nameError && !usernameError)

            {
                // The connection is tested before the backup is verified; a failure is reported as
                // a credentials error on UserName.
                if (!DBAdministrator.TestConnection(dbaSource.ServerName, UserName, UserPassword, WindowsAuthentication))
                {
                    UserNameError = Properties.Resources.UserNameAndPasswordError;
                    this.RaisePropertyChanged(x => x.UserName);
                }
                else
                    ValidateCopy();
            }
            else
            {   
               
                // A missing user name opens advanced settings, and validation runs again because
                // OnAdvancedSettingsChanged may have replaced UserName.
                if (usernameError && !AdvancedSettings)
                {
                    AdvancedSettings = true;
                    this.RaisePropertyChanged(x => x.AdvancedSettings);
                    UserNameValidation();
                }
                HasErrors = true;
            }
        }

        /// <summary>
        /// Closes without asking only when nothing was entered: CopyName empty, the authentication
        /// mode unchanged from its baseline and the password empty; for example, a local server
        /// with Windows authentication and no file chosen closes at once.
        /// </summary>
        public bool CanClose()
        {
            if (WaitIndicatorShow)
                return false;

            return (
                (string.IsNullOrEmpty(CopyName))
                && (WindowsAuthentication == windowsAuthenticationEdit)
                && ((WindowsAuthentication == windowsAuthenticationEdit || WindowsAuthentication || string.IsNullOrEmpty(UserName)) && string.IsNullOrEmpty(UserPassword))
                )
                
                ||

                MessageBoxService.ShowMessage(
                    "Czy przerwać odtwarzanie kopii bezpieczeństwa?\r\nWprowadzone dane nie zostaną zapisane.", _product,
                    MessageButton.YesNo, MessageIcon.Information) == MessageResult.Yes;
        }
        #endregion

        public void UserControlLoaded(object sender) {
            // Ties the help topic with ID 139190 to the loaded control; a sender that is not a
            // UserControl is passed as null.
            _help.SetHelpID(sender as System.Windows.Controls.UserControl, 139190); 
        }
    }
}
