/*
 * Holds the signed-in user name and raises UserChanged each time it is set. ChangeUserAsync reads
 * the name from the lazily created auth session manager, optionally verifying the company's NIP
 * and ArchCompanyId first. On any failure it clears the user and then rethrows.
 */
using System;
using System.Threading.Tasks;
using PrilaDex.Common.Application;
using PrilaDex.Company.Interfaces.Services;
using Symfonia.Authorization.Application.Interfaces;

namespace PrilaDex.Company.ApplicationLayer.Services
{
    public class CurrentUserSymfoniaIdService : ICurrentUserSymfoniaIdService
    {
        private readonly IArchCompanyIdVerifierService _archCompanyIdVerifierService;
        private readonly ICompanyDataService _companyDataService;
        private readonly Lazy<IAuthSessionManager> _authSessionManager;

        public CurrentUserSymfoniaIdService(IArchCompanyIdVerifierService archCompanyIdVerifierService,
            ICompanyDataService companyDataService, Lazy<IAuthSessionManager> authSessionManager)
        {
            _archCompanyIdVerifierService = archCompanyIdVerifierService;
            _companyDataService = companyDataService;
            _authSessionManager = authSessionManager;
        }

        public string UserName { get; private set; }

        public event EventHandler UserChanged;

        public void SetUser(string email)
        {
            // Null or whitespace becomes an empty string, so after SetUser the name is never null.
            UserName = string.IsNullOrWhiteSpace(email) ? string.Empty : email;
            UserChanged?.Invoke(this, EventArgs.Empty);
        }

        public async Task ChangeUserAsync(bool verifyToken = false)
        {
            try
            {
                // Verification runs only when no user is set yet and the caller asks for it. When
                // a name is already present, verifyToken has no effect.
                if (string.IsNullOrWhiteSpace(UserName) && verifyToken)
                {
                    var companyData = _companyDataService.GetCompanyData();
                    await _archCompanyIdVerifierService.VerifyAsync(companyData.Nip, companyData.ArchCompanyId);
                }

                // The Lazy value is first touched here, on the first user change, not at
                // construction.
                UserName = await _authSessionManager.Value.GetCurrentUserNameAsync();
                // Raises UserChanged; a null or blank name from the manager is stored as an empty
                // string.
                SetUser(UserName);
            }
            catch (Exception)
            {
                // Clears the name and notifies listeners before the original exception reaches the
                // caller.
                SetUser(null);
                throw;
            }
        }
    }
}
