using System.Collections.Generic;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Gives the companies that the company list shows; the host supplies it.
    /// </summary>
    public interface ICompanyDataListService
    {
        ICollection<ICompanyInfo> GetCompanyInfoCollection();
    }
}
