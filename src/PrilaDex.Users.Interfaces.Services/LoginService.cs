using System;
using System.Linq;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Database.Interfaces;
using PrilaDex.Users.Interfaces.DTO;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.Users.Interfaces.Services
{
    /// <summary>
    /// The logged-on user of the program. The shell logs the user on once the company database is
    /// open (the launch flow's LoginToApplicationRequested) and off when the session ends; a company
    /// change (<see cref="ILoginService2"/>) logs the same user on to the company it opened.
    /// </summary>
    public class LoginService : ILoginService, ILoginService2
    {
        private readonly IAdministrationStateManager stateManager;
        private readonly IJoinedCompaniesManager companies;
        private readonly ICompanyService companyService;

        public LoginService(IAdministrationStateManager stateManager, IJoinedCompaniesManager companies, ICompanyService companyService)
        {
            this.stateManager = stateManager;
            this.companies = companies;
            this.companyService = companyService;
            FLoginService.LoginRequired += (s, e) => LoginRequired?.Invoke(this, e);
        }

        public User CurrentUser { get; private set; }

        public event EventHandler UserLoggedOn;

        public event EventHandler UserLoggingOff;

        public event EventHandler UserLoggedOff;

        /// <summary>Raised when the core needs a logged-on user and none is (FLoginService.LoginRequired).</summary>
        public event EventHandler LoginRequired;

        public bool IsUserLoggedOn() => CurrentUser != null;

        public void LogOn(User user)
        {
            if (IsUserLoggedOn())
                LogOff();
            CurrentUser = user ?? throw new ArgumentNullException(nameof(user));
            UserLoggedOn?.Invoke(this, EventArgs.Empty);
        }

        public void LogOff()
        {
            if (!IsUserLoggedOn())
                return;
            UserLoggingOff?.Invoke(this, EventArgs.Empty);
            CurrentUser = null;
            UserLoggedOff?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Logs the user on to the open company through the host's log-on to it (LoginToCmnRequested: the shell's
        /// launch flow checks the login in the company's database, asking for the password where the log-on needs
        /// one), then as the program's user. The host opens the application with the change's token itself.
        /// </summary>
        public void AuthenticateUser(string login, bool activeDirectory, string token)
        {
            var company = companies.CurrentCompany ?? throw new InvalidOperationException("Nie otwarto żadnej firmy.");
            var companyInfo = companyService.GetCompanyInfoCollection().FirstOrDefault(c =>
                    string.Equals(c.ServerName, company.Location, StringComparison.OrdinalIgnoreCase) && string.Equals(c.DatabaseName, company.DatabaseName, StringComparison.OrdinalIgnoreCase))
                ?? new CompanyInfo { ServerName = company.Location, DatabaseName = company.DatabaseName, CompanyName = company.CompanyName };
            var result = stateManager.FireLoginToCmnRequested(this, new LoginToCmnRequiredEventArgs(companyInfo) { UserName = login, IntegratedLogin = activeDirectory });
            CResult.Verify(FLoginService.GetCurrentUserIdWithoutLogon(out IIdentifier userId));
            if (!result.Result || userId == null)
                throw new UnauthorizedAccessException("Nie zalogowano użytkownika " + login + " do firmy " + company.DatabaseName + ".");
            LogOn(new User
            {
                Id = userId.IntId,
                Login = result.UserName,
                Authentication = result.IntegratedLogin ? AuthenticationMode.ActiveDirectory : AuthenticationMode.Password,
            });
        }

        /// <summary>Logs the user off, from the program and from the company's database.</summary>
        public void ResetAuthenticatedUser()
        {
            LogOff();
            FLoginService.LogOff();
        }
    }
}
