using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Administration.Interfaces.Services;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// The companies joined to the program (the administration's company list) and the one that is
    /// open; opening and closing one opens and closes its database.
    /// </summary>
    public class JoinedCompaniesManager : IJoinedCompaniesManager
    {
        private readonly ICompanyService companyService;
        private readonly DatabaseManager databaseManager;
        private readonly List<JoinedCompanyRecord> detached = new List<JoinedCompanyRecord>();

        public JoinedCompaniesManager(ICompanyService companyService, DatabaseManager databaseManager)
        {
            this.companyService = companyService;
            this.databaseManager = databaseManager;
        }

        public JoinedCompanyRecord CurrentCompany { get; private set; }

        public IEnumerable<JoinedCompanyRecord> GetJoinedCompanies() =>
            companyService.GetCompanyInfoCollection()
                .Select(c => new JoinedCompanyRecord { Location = c.ServerName, DatabaseName = c.DatabaseName, CompanyName = c.CompanyName })
                .Where(c => !detached.Any(d => Same(d, c.Location, c.DatabaseName)))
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
            detached.Add(new JoinedCompanyRecord { Location = location, DatabaseName = databaseName });
        }

        private static bool Same(JoinedCompanyRecord c, string location, string databaseName) =>
            string.Equals(c.Location, location, StringComparison.OrdinalIgnoreCase)
            && string.Equals(c.DatabaseName, databaseName, StringComparison.OrdinalIgnoreCase);
    }
}
