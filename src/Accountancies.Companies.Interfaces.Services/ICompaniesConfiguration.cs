using System.Net;

namespace Accountancies.Companies.Interfaces.Services
{
    public interface ICompaniesConfiguration
    {
        /// <summary>
        /// The stored e-Audytor organization administrator login; null when none is stored.
        /// </summary>
        NetworkCredential AudytorOrganizationSuperUserCredential { get; set; }
    }
}
