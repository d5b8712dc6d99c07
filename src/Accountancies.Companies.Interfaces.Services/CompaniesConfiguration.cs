using System.Net;
using Symfonia.Common.Defs;

namespace Accountancies.Companies.Interfaces.Services
{
    /// <summary>
    /// The e-Audytor organisation administrator's log-on, kept for every user of the program on this
    /// computer (FConfig, scope App), its password encrypted as the program keeps the company
    /// databases' passwords (FCrypt.Symmetric).
    /// </summary>
    public class CompaniesConfiguration : ICompaniesConfiguration
    {
        private const string CredentialEntry = "AudytorOrganizationSuperUserCredential";

        public NetworkCredential AudytorOrganizationSuperUserCredential
        {
            get
            {
                CResult.Verify(FConfig.EntityExists(CredentialEntry, ConfigEntryScope.App, out bool exists));
                if (!exists)
                    return null;
                CResult.Verify(FConfig.GetEntityValue(CredentialEntry, ConfigEntryScope.App, out string[] stored));
                if (stored == null)
                    return null;
                string password = stored[1];
                CResult.Verify(FCrypt.Symmetric.DecryptString(ref password));
                return new NetworkCredential(stored[0], password);
            }
            set
            {
                string[] stored = null;
                if (value != null)
                {
                    string password = value.Password;
                    CResult.Verify(FCrypt.Symmetric.EncryptString(ref password));
                    stored = new[] { value.UserName, password };
                }
                CResult.Verify(FConfig.SetEntityValue(CredentialEntry, stored, ConfigEntryScope.App));
                CResult.Verify(FConfig.SaveConfig(ConfigEntryScope.App));
            }
        }
    }
}
