namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Disconnects a company from the company list, and deletes its database on request.
    /// </summary>
    public interface IDisconnectCompanyService
    {
        bool DisconnectCompany(ICompanyInfo companyInfo);

        bool DisconnectAndDeleteCompany(ICompanyInfo companyInfo);
    }
}
