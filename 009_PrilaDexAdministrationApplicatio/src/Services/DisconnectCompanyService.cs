/*
 * Unlinks a company's database. DisconnectCompany builds a configured-database descriptor from the
 * company info, stores it, and calls FCompany.UnlinkCompany inside a CompanyDisconnectingScope.
 * Any exception becomes false.
 */
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;

namespace PrilaDex.Administration.ApplicationLayer.Services;

public class DisconnectCompanyService : IDisconnectCompanyService
{
    public IConfiguredDatabaseInfo ConfiguredDatabaseInfo
    {
        get; set;
    }

    #region Public Methods
    public bool DisconnectCompany(ICompanyInfo companyInfo)
    {
        // companyInfo must be non-null, because it is read here before the try block.
        ConfiguredDatabaseInfo = new CConfiguredDatabaseInfo(companyInfo.ServerName, companyInfo.DatabaseName, companyInfo.CompanyName, false);
        try
        {
            var result = new CResult("DisconnectCompany");
            // The scope is disposed when the block ends, on the return as well as on an exception.
            using (new CompanyDisconnectingScope())
            {
                result.Check(FCompany.UnlinkCompany(ConfiguredDatabaseInfo));

                return result.Success;
            }
        }
        catch
        {
            return false;
        }
    }

    public bool DisconnectAndDeleteCompany(ICompanyInfo companyInfo)
    {
        return true;
    }
    #endregion
}
