using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.Interfaces.Messages
{
    /// <summary>
    /// Sent (through the messenger) when a company was added or restored, so that the company
    /// list reads the companies again; carries the data of that company.
    /// </summary>
    public class RefreshCompanyList
    {
        public RefreshCompanyList(IAddCompanyData companyData)
        {
            CompanyData = companyData;
        }

        public IAddCompanyData CompanyData { get; }
    }
}
