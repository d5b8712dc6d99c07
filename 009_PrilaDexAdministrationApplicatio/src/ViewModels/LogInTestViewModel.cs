/*
 * Backs a login dialog that checks a user's credentials against the selected company's SQL Server
 * database. The constructor either prefills the fields from saved settings or, when credentials
 * are passed in, tries them at once without the window and stores the outcome in HasCorrectLogin.
 * LogIn opens a connection built from the company's stored server settings and asks FUsers.TryUser
 * to verify the user. On success it saves the login and sets DialogResult to true. The virtual
 * properties and the On…Changed and Can… methods follow the DevExpress POCO view-model convention,
 * and loggingInProgreess disables LogIn and Cancel while a check runs.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Input;
using PrilaDex.Administration.ApplicationLayer.Properties;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Messages;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Tools;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Symfonia.Common.Users;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class LogInTestViewModel
    {
        private ICompanyListUIService companyUIService;
        /// <summary>
        /// Last name typed while integrated login was off; it is restored when integrated login is
        /// switched off again.
        /// </summary>
        private string lastUserName;
        /// <summary>
        /// True only while LogIn is running; CanLogIn and CanCancel read it.
        /// </summary>
        private bool loggingInProgreess;
        private IHelpOnline helpService;

        /// <summary>
        /// Set only by the constructor, from the silent login attempt; it stays false when the
        /// fields are just prefilled.
        /// </summary>
        public bool HasCorrectLogin { get; set; }

        public LogInTestViewModel(ICompanyListUIService companyUIService, IApplicationInfo applicationInfo, IHelpOnline helpService, ICompanyInfo selectedCompany, string applicationReadableVersion,
            string userName = null, string userPassword = null, bool integratedLogin = false)
        {
            SelectedCompany = selectedCompany;
            this.companyUIService = companyUIService;
            this.helpService = helpService;

            HasCorrectLogin = false;

            // An empty userName with integratedLogin false means no credentials were supplied, so
            // the fields are filled from Settings and no login is tried. Otherwise a silent login
            // runs; for example, integratedLogin true with userName null still reaches
            // LogInWithoutWindow, which returns false because UserName is empty.
            if (String.IsNullOrEmpty(userName) && !integratedLogin)
            {
                if (Settings.Default.IntegratedLogin)
                {
                    IntegratedLogin = Settings.Default.IntegratedLogin;
                }
                else
                {
                    UserName = Settings.Default.RememberedLogin;
                }
                
            }
            else
            {
                IntegratedLogin = integratedLogin;
                UserName = userName;
                Password = userPassword;
                HasCorrectLogin = LogInWithoutWindow();
            }

            Version = applicationReadableVersion;
        }

        public virtual bool IntegratedLogin { get; set; }

        public virtual bool? DialogResult { get; set; }

        public virtual string UserName { get; set; }

        public virtual string Password { get; set; }

        public virtual string Version { get; set; }

        public virtual ICompanyInfo SelectedCompany { get; set; }

        public virtual bool IsCapsLockToggled { get; set; }

        /// <summary>
        /// Under the POCO convention this runs after IntegratedLogin changes. Integrated login uses
        /// the current Windows account name with an empty password, and switching back restores the
        /// name last typed.
        /// </summary>
        public void OnIntegratedLoginChanged()
        {
            if (IntegratedLogin)
            {
                UserName = WindowsIdentity.GetCurrent().Name;
                Password = string.Empty;
            }
            else
            {
                UserName = lastUserName;
            }
        }

        /// <summary>
        /// Records names only while integrated login is off, so the Windows account name never
        /// overwrites the typed one.
        /// </summary>
        public void OnUserNameChanged()
        {
            if (!IntegratedLogin)
            {
                lastUserName = UserName;
            }
        }

        public void LogIn()
        {
            if (String.IsNullOrEmpty(UserName))
            {
                companyUIService.ShowErrorDialog(Properties.Resources.UserNameEmpty);
                return;
            }

            try
            {
                // The flag is set and CanExecute re-evaluated before connecting, so both commands
                // are disabled during the check; the finally block re-enables them on every path.
                loggingInProgreess = true;
                this.RaiseCanExecuteChanged(x => x.Cancel());
                this.RaiseCanExecuteChanged(x => x.LogIn());

                using (var co = new SqlConnection(BuildConnectionString()))
                {
                    co.Open();

                    // TryUser verifies the user over a connection made with the company's
                    // administrator account. On failure its UsersInfos messages are shown one per
                    // line and the dialog stays open.
                    var result = FUsers.TryUser(co, UserName, new Symfonia.Common.Users.CUserPassword(Password), IntegratedLogin);
                    if (result.Success)
                    {
                        RememberLogin();
                        DialogResult = true;
                    }
                    else
                    {
                        companyUIService.ShowErrorDialog(string.Join("\n", result.UsersInfos));
                    }
                    co.Close();
                }
            }
            catch (Exception)
            {
                // A connection or verification exception closes the dialog with false and shows no
                // message.
                DialogResult = false;
            }
            finally
            {
                loggingInProgreess = false;
                this.RaiseCanExecuteChanged(x => x.Cancel());
                this.RaiseCanExecuteChanged(x => x.LogIn());
            }
        }

        /// <summary>
        /// Same check as LogIn, but with no UI, settings change or DialogResult; an empty name or
        /// any exception gives false.
        /// </summary>
        private bool LogInWithoutWindow()
        {
            bool result = false;

            if (String.IsNullOrEmpty(UserName))
                return result;

            try
            {
                using (var co = new SqlConnection(BuildConnectionString()))
                {
                    co.Open();

                    var logInResult = FUsers.TryUser(co, UserName, new Symfonia.Common.Users.CUserPassword(Password), IntegratedLogin);
                    if (logInResult.Success)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    co.Close();
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        private string BuildConnectionString()
        {
            // Connects with the company's stored server, database and DB administrator account,
            // never the user being checked. Null values become empty strings, connecting times out
            // after 5 seconds, and the connection is encrypted with the server certificate
            // validated.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = SelectedCompany.ServerName ?? string.Empty,
                InitialCatalog = SelectedCompany.DatabaseName ?? string.Empty,
                UserID = SelectedCompany.DbAdminName ?? string.Empty,
                Password = SelectedCompany.DbAdminPassword.ConvertToUnsecureString() ?? string.Empty,
                ConnectTimeout = 5,
                Encrypt = true,
                TrustServerCertificate = false
            };
            return builder.ConnectionString;
        }

        public void Cancel()
        {
            // Tells messenger listeners that the window closes without login before setting
            // DialogResult to false.
            var message = new CloseWindowWithoutLogin(false);
            DevExpress.Mvvm.Messenger.Default.Send(message);

            DialogResult = false;
        }

        public bool CanCancel()
        {
            return !loggingInProgreess;
        }

        public bool CanLogIn()
        {
            return !loggingInProgreess;
        }

        public bool CanShowCompanyList()
        {
            return false;
        }

        public void PasswordBoxEditKeyDown(KeyEventArgs e)
        {
            SetCapsLockState();
        }

        public void PasswordBoxEditGotFocus(RoutedEventArgs e)
        {
            SetCapsLockState();
        }

        public void PasswordBoxEditLostFocus(RoutedEventArgs e)
        {
            // The Caps Lock warning is hidden whenever the password box loses focus.
            IsCapsLockToggled = false;
        }

        public void ControlLoaded(RoutedEventArgs e)
        {
            // The as-cast passes null when e.Source is not a UserControl.
            helpService.SetHelpID(e.Source as System.Windows.Controls.UserControl, 139103L);
        }

        private void RememberLogin()
        {
            Settings.Default.IntegratedLogin = IntegratedLogin;
            // With integrated login no user name is remembered, so the next dialog relies on the
            // IntegratedLogin flag alone.
            Settings.Default.RememberedLogin = IntegratedLogin ? String.Empty : UserName;
            Settings.Default.Save();
        }

        private void SetCapsLockState()
        {
            var capsLockState = Keyboard.GetKeyStates(Key.CapsLock);
            // Caps Lock counts as on when toggled, whether or not the key is held down: Toggled
            // and Down|Toggled both give true, and Down alone gives false.
            IsCapsLockToggled = capsLockState == KeyStates.Toggled || capsLockState == (KeyStates.Down | KeyStates.Toggled);
        }
    }
}
