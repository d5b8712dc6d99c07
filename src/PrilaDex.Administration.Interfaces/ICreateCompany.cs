using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>Creates the database of a new company from the data of the add-company wizard (CreateCompany).</summary>
    public interface ICreateCompany
    {
        /// <summary>True when the company was created; else the summary's log tells why. <paramref name="isDemo"/>: a demonstration company (the wizard's demo way: its database only).</summary>
        bool CompanyCreate(IAddCompanyData data, bool isDemo);
    }
}
