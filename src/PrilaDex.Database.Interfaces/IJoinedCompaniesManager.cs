using System.Collections.Generic;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// The companies joined to the program (their databases), and the one that is open.
    /// </summary>
    public interface IJoinedCompaniesManager
    {
        JoinedCompanyRecord CurrentCompany { get; }

        IEnumerable<JoinedCompanyRecord> GetJoinedCompanies();

        void OpenCompany(JoinedCompanyRecord company);

        void CloseCompany();

        /// <summary>Removes the company of the server and database from the joined companies.</summary>
        void DetachCompany(string location, string databaseName);
    }
}
