using System.Collections.Generic;
using PrilaDex.Administration.BusinessLayer.Models;

namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>
    /// What the pages of the add-company wizard gather: server and database, accounts, company data,
    /// backup file, licence registration, and the summary shown at the end.
    /// </summary>
    public interface IAddCompanyData
    {
        ServerDataModel DServerDataModel { get; set; }

        ILogParametersModel DLogParametersModel { get; set; }

        CompanyDataModel DCompanyDataModel { get; set; }

        BackupDataModel DBackupDataModel { get; set; }

        CompanySummaryModel DCompanySummaryModel { get; set; }

        LicenceRegistrationModel LicenceRegistrationModel { get; set; }

        /// <summary>The parts of the data that the chosen route's pages fill, in page order.</summary>
        List<ISummaryModel> CompanyDataList { get; }
    }
}
