/*
 * Lets the user edit the email and password of the organization super-user credential stored in
 * companiesConfiguration, and tests them against IAudytorService. The constructor loads the stored
 * credential into the backing fields. The Email and Password setters set HasChanges on the first
 * real edit, and CanClose reads that flag to decide whether to ask about saving. TestConnection
 * and TestConnectionAsync each log in with the current field values, look the user up by email and
 * accept only the OrganizationAdmin role, reporting through the navigator.
 * IsAudytorConfigurationExist reads the stored credential, not the edited fields.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Accountancies.BusinessServices.Resources;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using Microsoft.Practices.Prism.Logging;
using PrilaDex.App.Interfaces;
using PrilaDex.Audytor.Client;
using PrilaDex.Audytor.Client.Models;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Common.Wpf.Commands;
using Symfonia.Common.Defs;

namespace Accountancies.ApplicationServices.ViewModels
{
    [POCOViewModel(
        ImplementINotifyPropertyChanging = true,
        ImplementIDataErrorInfo = true)]
    public partial class AudytorConfigurationViewModel : IInformClose
    {
        /// <summary>
        /// Reset to false at the start of every CanClose call and set to true only when the user
        /// answered Yes and SaveChanges ran, so callers can tell a save-and-close from other
        /// closes.
        /// </summary>
        public bool exit;
        private string email = string.Empty;
        private string password = string.Empty;
        private IShellNavigator navigator;
        private IAudytorService audytorService;
        private Companies.Interfaces.Services.ICompaniesConfiguration companiesConfiguration;
        private ILoggerFacade loggerFacade;
        /// <summary>
        /// When true, CanClose returns true at once and skips the unsaved-changes prompt.
        /// </summary>
        private bool forceClose;
        /// <summary>
        /// When true, a successful connection test returns true without the success message; error
        /// messages are shown either way.
        /// </summary>
        private bool saveTarget;

        public AudytorConfigurationViewModel(IShellNavigator navigator,
                                                Companies.Interfaces.Services.ICompaniesConfiguration companiesConfiguration,
                                                IAudytorService audytorService,
                                               ILoggerFacade loggerFacade)
        {
            this.navigator = navigator;
            this.companiesConfiguration = companiesConfiguration;
            this.audytorService = audytorService;
            this.loggerFacade = loggerFacade;
            // Falls back to an empty NetworkCredential when none is stored, so OldCredential is
            // never null after construction.
            OldCredential = companiesConfiguration.AudytorOrganizationSuperUserCredential ?? new NetworkCredential();

            if (OldCredential != null)
            {
                // Writes the backing fields, not the properties, so loading the stored values does
                // not mark the form as changed; null parts become empty strings so the setters'
                // comparisons start from strings.
                email = OldCredential.UserName ?? string.Empty;
                password = OldCredential.Password ?? string.Empty;
            }
        }

        public virtual bool? DialogResult { get; set; }

        /// <summary>
        /// Becomes true on the first Email or Password assignment that actually changes the value;
        /// assigning the same text again leaves it unchanged.
        /// </summary>
        public bool HasChanges { get; private set; }

        public Action<bool> ForceShowErrors { get; set; }

        [ValidationByProperty]
        public virtual string Email
        {
            get { return email; }
            set
            {
                if (email != value)
                {
                    email = value;
                    if (!HasChanges)
                    {
                        HasChanges = true;
                    }
                }
            }
        }

        public virtual string EmailError { get; set; }

        [ValidationByProperty]
        public virtual string Password
        {
            get { return password; }
            set
            {
                if (password != value)
                {
                    password = value;
                    if (!HasChanges)
                    {
                        HasChanges = true;
                    }
                }
            }
        }

        /// <summary>
        /// Set around the login and user lookup in TestConnectionAsync and cleared in a finally, so
        /// the indicator goes away even when those calls throw.
        /// </summary>
        public virtual bool ShowWaitIndicator { get; set; }

        public virtual string PasswordError { get; set; }

        /// <summary>
        /// Holds the credential read at construction; only its user name and password are copied
        /// into the editable fields.
        /// </summary>
        private NetworkCredential OldCredential { get; set; }

        public string HeaderInfo
        {
            get { return "Połączenie z Symfonia e-Audytor"; }
        }

        /// <summary>
        /// Each get builds a new RelayCommand whose can-execute is always true; the same applies to
        /// the other commands here.
        /// </summary>
        public System.Windows.Input.ICommand SaveChangesCommand
        {
            get
            {
                return new RelayCommand(x => SaveChanges(), x => true);
            }
        }

        public System.Windows.Input.ICommand NavigateCommand
        {
            get
            {
                return new RelayCommand(x => Navigate(), x => true);
            }
        }

        /// <summary>
        /// Opens the link held in the Resources class through Process.Start, which passes it to
        /// whatever the system has registered for that kind of URI.
        /// </summary>
        private void Navigate()
        {
            System.Diagnostics.Process.Start(Resources.SageAudytorUri);
        }

        public bool HasErrors { get; set; }

        /// <summary>
        /// Forced close, no changes and a No answer return true. Cancel, or closing the message
        /// box, returns false and keeps the dialog open. Yes runs SaveChanges, sets exit and
        /// returns true.
        /// </summary>
        public bool CanClose()
        {
            exit = false;
            if (forceClose)
            {
                return true;
            }

            if (HasChanges)
            {
                MessageBoxResult result = DXMessageBox.Show(
                    Accountancies.BusinessServices.Resources.StatementResource.ModifiedDateWhetherSave, Accountancies.BusinessServices.Resources.StatementResource.ApplicationName,
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                if (result == MessageBoxResult.Yes)
                {
                    string errorMessage = null;
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        navigator.ShowError(errorMessage);
                        return false;
                    }

                    SaveChanges();
                    exit = true;

                    return true;
                }

                if (result == MessageBoxResult.No)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        public System.Windows.Input.ICommand TestConnectionCommand
        {
            get
            {
                return new RelayCommand(x => TestConnection(), x => true);
            }
        }

        /// <summary>
        /// Opens a session under a fresh GUID, logs in with the entered credential and looks up the
        /// user by the entered email. It returns true only when the user is found with the
        /// OrganizationAdmin role. A missing user, a wrong role or any exception shows an error and
        /// returns false. The finally block logs out when the session reports a logged-in user,
        /// then closes the session.
        /// </summary>
        private bool TestConnection()
        {
            AudytorSession session = null;
            try
            {
                session = audytorService.OpenSession(Guid.NewGuid().ToString());
                audytorService.Login(new NetworkCredential(Email, Password));

                User user;
                if (audytorService.TryGetUser(Email, out user))
                {
                    if (user.Role == UserRole.OrganizationAdmin)
                    {
                        if (!saveTarget)
                        {
                            navigator.ShowInfo("Połączenie z Symfonia e-Audytor działa prawidłowo.");
                        }

                        return true;
                    }

                    navigator.ShowError("Konto nie posiada wystarczających uprawnień.\r\nWprowadź adres e-mail i hasło użytkownika w roli „Administrator organizacji”.");
                }
                else
                {
                    navigator.ShowError("Niepoprawne parametry połączeniowe do Symfonia e-Audytor.\r\nSprawdź adres e-mail/hasło.");
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes to the log; the user sees only a connection hint
                // followed by ex.Message.
                loggerFacade.Log(ex.ToString(), Category.Exception, Priority.High);
                navigator.ShowError("Nie można połączyć się z Symfonia e-Audytor.\r\nSprawdź połączenie z Internetem.\r\n" + ex.Message);
            }
            finally
            {
                if (session.UserLoggedId)
                {
                    audytorService.Logout();
                }

                audytorService.CloseSession(session.SessionId);
            }

            return false;
        }

        /// <summary>
        /// The command's string parameter is ignored; each execution runs TestConnectionAsync with
        /// the current Email and Password.
        /// </summary>
        public IAsyncCommand TestConnectionAsyncCommand
        {
            get
            {
                return new AsyncCommand<string>(x => TestConnectionAsync(), x => true);
            }
        }

        /// <summary>
        /// Async variant. It wraps the session in AsyncAudytorSessionScope inside a using block, so
        /// the scope is disposed on every exit path, including exceptions. The wrong role returns
        /// false after an error message; any exception returns false after showing its message.
        /// </summary>
        private async Task<bool> TestConnectionAsync()
        {
            try
            {
                using (var scope = new AsyncAudytorSessionScope(audytorService, new NetworkCredential(Email, Password)))
                {
                    ConditionalValue<User> user;
                    try
                    {
                        this.ShowWaitIndicator = true;

                        await Task.Factory.StartNew(() => Thread.Sleep(5000));

                        await scope.LoginAsync();
                        user = await scope.AudytorClient.TryGetUserAsync(Email);
                    }
                    finally
                    {
                        this.ShowWaitIndicator = false;
                    }

                    if (user.HasValue)
                    {
                        if (user.Value.Role == UserRole.OrganizationAdmin)
                        {
                            if (!saveTarget)
                            {
                                navigator.ShowInfo("Połączenie z Symfonia e-Audytor działa prawidłowo.");
                            }
                        }
                        else
                        {
                            navigator.ShowError("Konto nie posiada wystarczających uprawnień.\r\nWprowadź adres e-mail i hasło użytkownika w roli „Administrator organizacji”.");
                            return false;
                        }
                    }
                }
            }
            catch (AggregateException ex)
            {
                // Faulted tasks can surface wrapped in AggregateException; the inner message is
                // shown when present, and without one the method returns false silently.
                if (ex.InnerException != null)
                {
                    navigator.ShowError(ex.InnerException.Message);
                }
                return false;
            }
            catch (Exception ex)
            {
                navigator.ShowError(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when a credential is stored and both its user name and password are
        /// non-empty.
        /// </summary>
        public bool IsAudytorConfigurationExist()
        {
            NetworkCredential userCredential = companiesConfiguration.AudytorOrganizationSuperUserCredential;
            if (userCredential != null && !string.IsNullOrEmpty(userCredential.UserName) && !string.IsNullOrEmpty(userCredential.Password))
            {
                return true;
            }

            return false;
        }
    }
}
