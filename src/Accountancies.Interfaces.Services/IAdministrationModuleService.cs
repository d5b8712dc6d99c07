using System.Collections.Generic;
using Accountancies.BusinessServices.Enums;
using Accountancies.Companies.Interfaces.Services;
using PrilaDex.Accountancies.ComponentERP.Data;

namespace Accountancies.Interfaces.Services
{
    /// <summary>
    /// The administration helper of one product line: starts it and asks it to convert a company
    /// database, add the administrator account, describe a company or list the joined companies.
    /// </summary>
    public interface IAdministrationModuleService
    {
        ModuleProductLineEnum ProductLine { get; }

        bool IsInitialized { get; }

        void Initialize(bool fullInitialize);

        void ConvertCompany(IAdministrationParameters parameters);

        void CreateAccAdminAcount(IAdministrationParameters parameters);

        void GetCompanyInfo(IAdministrationParameters parameters, out string name, out string shortcut, out string nip, out string systemVersion);

        void GetCompanyInfoExt(IAdministrationParameters parameters, out string name, out string shortcut, out string nip, out string systemVersion, out string divided2Database, out EnabledModuleReminder[] enabledModules);

        void GetDatabaseInfo(IAdministrationParameters parameters, out string userName, out string userPassword, out bool userIntegrated, out string saUserName, out string saUserPassword, out bool saUserIntegrated);

        void GetJoinedCompanies(IAdministrationParameters parameters, bool getExtendedCompanyData, bool tryEnterCompany, out List<JoinedCompanyInfo> joinedCompanies, bool clearCache);

        void RemoveInformationFromCache(IAdministrationParameters parameters);
    }
}
