using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>Creates the databases of a new company from the data of the add-company wizard (a host service).</summary>
    public interface ICreateCompany
    {
        /// <summary>True when the company was created; <paramref name="isDemo"/> fills it with demonstration data.</summary>
        bool CompanyCreate(IAddCompanyData data, bool isDemo);
    }
}
