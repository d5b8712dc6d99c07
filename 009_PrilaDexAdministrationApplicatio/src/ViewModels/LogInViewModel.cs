/*
 * Drives a login dialog in which the user picks either Windows integrated login or a typed user
 * name and password for the already selected company, then starts the login attempt. LogIn copies
 * the server, database and credentials into event arguments and hands them to the LoginRequested
 * handler, which does the actual work. A true result sends a close message, sets DialogResult and
 * saves the login choice to the application settings. Failures are shown through the company UI
 * service or dropped quietly for cancellations. A shared in-progress flag disables Cancel and
 * LogIn while an attempt runs.
 */
namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using DevExpress.Mvvm.DataAnnotations;
    using Newtonsoft.Json;
    using PrilaDex.Administration.ApplicationLayer.Cache;
    using PrilaDex.Administration.ApplicationLayer.Properties;
    using PrilaDex.App.Interfaces;
    using PrilaDex.Administration.Interfaces;
    using PrilaDex.Administration.Interfaces.Messages;
    using PrilaDex.Administration.Interfaces.Services;
    using PrilaDex.Database.Interfaces.Exceptions;
    using PrilaDex.Users.Interfaces.Exceptions;
    using Symfonia.Common.DAL;
    using Symfonia.Common.Subjects.Company;
    using System;
    using System.Security.Principal;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;


    [POCOViewModel]
    public class LogInViewModel
    {
        private readonly ICompanyListUIService companyUIService;
        /// <summary>
        /// Holds the last name typed while integrated login was off, so switching integrated login
        /// off again restores it; it stays null if integrated login was on from the start.
        /// </summary>
        private string lastUserName;
        private bool loggingInProgreess;
        private readonly IHelpOnline helpService;
        private readonly IApplicationInfo applicationInfo;

        public event LoginRequiredEventHandler LoginRequested;

        public LogInViewModel(ICompanyListUIService companyUIService, IApplicationInfo applicationInfo, IHelpOnline helpService, ICompanyInfo selectedCompany, string applicationReadableVersion)
        {
            this.SelectedCompany = selectedCompany;
            this.companyUIService = companyUIService;
            this.helpService = helpService;
            this.applicationInfo = applicationInfo;

            // When created through the DevExpress POCO proxy, these assignments fire the change
            // callbacks below: turning integrated login on fills in the Windows account name,
            // while setting UserName records it as lastUserName.
            if (Settings.Default.IntegratedLogin)
                this.IntegratedLogin = Settings.Default.IntegratedLogin;
            else
                this.UserName = Settings.Default.RememberedLogin;

            CompanyToOpenCache.AddOrRefresh(selectedCompany, false);
            this.Version = applicationReadableVersion;
        }

        public virtual bool IntegratedLogin { get; set; }

        public virtual bool? DialogResult { get; set; }

        public virtual string UserName { get; set; }

        public virtual string Password { get; set; }

        public virtual string Version { get; set; }

        public virtual ICompanyInfo SelectedCompany { get; set; }

        public virtual bool IsCapsLockToggled { get; set; }

        /// <summary>
        /// Called by the POCO proxy after IntegratedLogin changes. Turning it on replaces the name
        /// with the current Windows identity and blanks the password; turning it off puts back the
        /// remembered typed name.
        /// </summary>
        public void OnIntegratedLoginChanged()
        {
            if (this.IntegratedLogin)
            {
                this.UserName = WindowsIdentity.GetCurrent().Name;
                this.Password = string.Empty;
            }
            else
                this.UserName = this.lastUserName;
        }

        public void OnUserNameChanged()
        {
            if (!this.IntegratedLogin)
                this.lastUserName = this.UserName;
        }

        public void LogIn()
        {
            bool? result = null;
            // An empty name stops here before the in-progress flag is set, so the commands stay
            // enabled.
            if (string.IsNullOrEmpty(this.UserName))
            {
                companyUIService.ShowErrorDialog(PrilaDex.Administration.ApplicationLayer.Properties.Resources.UserNameEmpty);
                return;
            }

            try
            {
                this.loggingInProgreess = true;

                // Commands are re-queried so that CanCancel and CanLogIn disable the buttons
                // during the attempt; the outer finally re-enables them on every exit path.
                this.RaiseCanExecuteChanged(x => x.Cancel());
                this.RaiseCanExecuteChanged(x => x.LogIn());
                this.RaiseCanExecuteChanged(x => x.ShowCompanyListOnce());

                if (this.LoginRequested != null)
                {
                    var e = new LoginRequiredEventArgs();

                    e.Server = this.SelectedCompany.ServerName;
                    e.Database = this.SelectedCompany.DatabaseName;
                    e.IntegratedLogin = this.IntegratedLogin;
                    e.UserName = this.UserName;
                    e.Password = this.Password;

                    try
                    {
                        // With several subscribers, only the last handler's return value is kept.
                        // The selected company is saved whenever the handler returns without
                        // throwing, whatever its result.
                        result = this.LoginRequested(this, e);
                        Settings.Default.DefaultCompanyInfo = JsonConvert.SerializeObject(this.SelectedCompany);
                        Settings.Default.Save();
                    }
                    catch (CompanyUpgradeActionCanceledException) { return; }
                    catch (CompanyActionInstallOrUpgradeCancelException) { return; }
                    catch (LoginException lex)
                    {
                        // Licence messages are shown as information rather than as errors.
                        if (lex.MessageType == PrilaDex.Common.Interfaces.MessageType.Licence)
                        {                            
                            companyUIService.ShowInfoDialog(lex.Message);                          
                        }
                        else
                            companyUIService.ShowErrorDialog(lex.Message);
                        return;
                    }
                    catch (IncompatibleBusinessLineDatabaseException) { return; }
                    catch (Exception ex) when (ex.InnerException is ModulesInstallOrUpgradeNeededException)
                    {
                        companyUIService.ShowErrorDialog(ex.Message);
                        return;
                    }
                    catch (Exception ex)
                    {
                        companyUIService.ShowErrorDialog(ex.Message);
                        return;
                    }
                    finally
                    {
                        // Only a true result closes the dialog. If the settings save throws after
                        // the handler returned true, the error dialog still appears and this block
                        // still completes the login.
                        if (result == true)
                        {
                            Messenger.Default.Send(new CloseWindowWithoutLogin(true));
                            this.DialogResult = true;
                            this.RememberLogin();
                        }
                    }
                }
                else
                    this.DialogResult = null;
            }
            finally
            {
                this.loggingInProgreess = false;

                this.RaiseCanExecuteChanged(x => x.Cancel());
                this.RaiseCanExecuteChanged(x => x.LogIn());
                this.RaiseCanExecuteChanged(x => x.ShowCompanyListOnce());
            }
        }

        /// <summary>
        /// Clears the company-to-open cache, then closes the window with a false result.
        /// </summary>
        public void Cancel()
        {
            CompanyToOpenCache.Clear();

            Messenger.Default.Send(new CloseWindowWithoutLogin(false));
            this.DialogResult = false;
        }

        public bool CanCancel()
        {
            return !this.loggingInProgreess;
        }

        public bool CanLogIn()
        {
            return !this.loggingInProgreess;
        }

        /// <summary>
        /// Stores the flag before cancelling, so the flag persists even though the dialog closes as
        /// cancelled.
        /// </summary>
        public void ShowCompanyListOnce()
        {
            Settings.Default.ShowCompanyListOnce = true;
            Settings.Default.Save();
            this.Cancel();
        }

        /// <summary>
        /// Always false, so anything bound to this check stays disabled.
        /// </summary>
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

        /// <summary>
        /// The Caps Lock warning is shown only while the password box has focus.
        /// </summary>
        public void PasswordBoxEditLostFocus(RoutedEventArgs e)
        {
            IsCapsLockToggled = false;
        }

        public void ControlLoaded(RoutedEventArgs e)
        {
            this.helpService.SetHelpID(e.Source as UserControl, 139103L);
        }        

        private void RememberLogin()
        {
            Settings.Default.IntegratedLogin = this.IntegratedLogin;
            // The integrated name is not stored, since it is read again from the Windows identity
            // on the next start.
            Settings.Default.RememberedLogin = this.IntegratedLogin ? string.Empty : this.UserName;
            Settings.Default.Save();
        }

        /// <summary>
        /// Masks the Caps Lock state with Toggled and Down. Toggled alone gives true, both flags
        /// together give true, and Down alone gives false, so only the toggle bit decides the
        /// result.
        /// </summary>
        private void SetCapsLockState()
        {
            const KeyStates toggledLocks = KeyStates.Toggled | KeyStates.Down;
            var capsLockStatus = Keyboard.GetKeyStates(Key.CapsLock);
            IsCapsLockToggled = ((capsLockStatus & toggledLocks) == KeyStates.Toggled)
                             || ((capsLockStatus & toggledLocks) == toggledLocks);
        }

        /// <summary>
        /// True only when the module code is exactly "STF" and the application info, cast to
        /// IProductLineInfo, reports the Payroll product line; the cast throws if that interface is
        /// not implemented.
        /// </summary>
        private bool IsSage50STF()
        {
            return applicationInfo.ModuleCode.Equals("STF")
                   && ((IProductLineInfo)applicationInfo).ProductLine == ProductLineType.Payroll;
        }
    }
}
