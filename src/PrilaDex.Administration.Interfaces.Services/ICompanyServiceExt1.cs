using System.Collections.Generic;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// A company list that can be read again from the servers.
    /// </summary>
    public interface ICompanyServiceExt1 : ICompanyService
    {
        /// <summary>The companies; read again from the servers when update is true.</summary>
        ICollection<ICompanyInfo> GetCompanyInfoCollection(bool update);
    }
}
