using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Administration.Interfaces.Services;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// The companies joined to the program (the administration's company list) and the one that is
    /// open; opening and closing one opens and closes its database. A company's modules are those
    /// registered in its database (SSCommon.STModulesVersions), read when first asked for; detaching
    /// a company unlinks it (FCompany.UnlinkCompany: its kept parameters go, the database stays).
    /// </summary>
    public class JoinedCompaniesManager : IJoinedCompaniesManager
    {
        private readonly ICompanyService companyService;
        private readonly DatabaseManager databaseManager;

        public JoinedCompaniesManager(ICompanyService companyService, DatabaseManager databaseManager)
        {
            this.companyService = companyService;
            this.databaseManager = databaseManager;
        }

        public JoinedCompanyRecord CurrentCompany { get; private set; }

        public IEnumerable<JoinedCompanyRecord> GetJoinedCompanies() =>
            companyService.GetCompanyInfoCollection()
                .Select(c => new JoinedCompanyRecord
                {
                    Location = c.ServerName,
                    DatabaseName = c.DatabaseName,
                    CompanyName = c.CompanyName,
                    ReadSelectedModules = () => RegisteredModules(c.ServerName, c.DatabaseName),
                })
                .ToList();

        public void OpenCompany(JoinedCompanyRecord company)
        {
            CloseCompany();
            if (CurrentCompany != null)
                return;
            databaseManager.Open(company);
            CurrentCompany = company;
        }

        public void CloseCompany()
        {
            if (CurrentCompany != null && databaseManager.Close())
                CurrentCompany = null;
        }

        public void DetachCompany(string location, string databaseName)
        {
            if (CurrentCompany != null && Same(CurrentCompany, location, databaseName))
                CloseCompany();
            CResult.Verify(FCompany.UnlinkCompany(new CConfiguredDatabaseInfo(location, databaseName, null)));
        }

        /// <summary>The codes of the modules registered in the company's database, on its kept user parameters.</summary>
        private static IList<string> RegisteredModules(string location, string databaseName)
        {
            var modules = new List<string>();
            CResult.Verify(FDALPluginForteAppsDRUT.GetMainPluginParameters(new CConfiguredDatabaseInfo(location, databaseName, null),
                out DALPluginParameterHolderList parameters, FDALPluginForteAppsDRUT.EncryptSymmetric));
            if (parameters == null)
                return modules;
            using (var connection = new SqlConnection(parameters.BuildConnectionString(false)))
            using (var command = new SqlCommand("IF OBJECT_ID('SSCommon.STModulesVersions') IS NOT NULL SELECT DISTINCT [Code] FROM SSCommon.STModulesVersions", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        modules.Add(reader.GetString(0));
            }
            return modules;
        }

        private static bool Same(JoinedCompanyRecord c, string location, string databaseName) =>
            string.Equals(c.Location, location, StringComparison.OrdinalIgnoreCase)
            && string.Equals(c.DatabaseName, databaseName, StringComparison.OrdinalIgnoreCase);
    }
}
