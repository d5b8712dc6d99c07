using System.Collections.Generic;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Lists the companies (implemented by CompanyListService).
    /// </summary>
    public interface ICompanyService
    {
        ICollection<ICompanyInfo> GetCompanyInfoCollection();
    }
}
