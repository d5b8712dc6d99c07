/*
 * Contract for reaching each product line's administration helper, starting and stopping the
 * helpers, and listing joined companies across them.
 */
using System.Collections.Generic;
using Accountancies.BusinessServices.Enums;
using Accountancies.Interfaces.Services;
using PrilaDex.Accountancies.ComponentERP.Data;

namespace Accountancies.Interfaces.Repositories
{
    /// <summary>
    /// The administration helpers of all product lines.
    /// </summary>
    public interface IAdministrationModuleServicesRepository
    {
        void Initialize(bool fullInitialize, bool synchronize);

        void Deinitialize();

        IAdministrationModuleService GetService(ModuleProductLineEnum productLine);

        /// <summary>
        /// Like the per-line GetJoinedCompanies, but takes no IAdministrationParameters; the
        /// companies come back in the out list.
        /// </summary>
        void GetJoinedCompanies(bool getExtendedCompanyData, bool tryEnterCompany, out List<JoinedCompanyInfo> joinedCompanies, bool clearCache);
    }
}
