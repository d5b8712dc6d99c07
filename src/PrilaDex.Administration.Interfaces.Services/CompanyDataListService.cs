using System.Collections.Generic;
using System.Linq;
using PrilaDex.Administration.BusinessLayer.Models;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The companies that the company list shows: the company databases joined to the program (whose
    /// parameters FDALPluginForteAppsDRUT keeps), each known by its database's name.
    /// </summary>
    public class CompanyDataListService : ICompanyDataListService
    {
        public ICollection<ICompanyInfo> GetCompanyInfoCollection()
        {
            CResult.Verify(FDALPluginForteAppsDRUT.GetConfiguredDatabases(out List<IConfiguredDatabaseInfo> databases));
            return databases.Select(d => (ICompanyInfo)new CompanyInfo
            {
                ServerName = d.ServerName,
                DatabaseName = d.DatabaseName,
                CompanyName = d.FirmName ?? d.DatabaseName,
            }).ToList();
        }
    }
}
