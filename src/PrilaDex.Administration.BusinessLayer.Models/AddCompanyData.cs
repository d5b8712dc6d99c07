/*
 * Holds the state that the add-company wizard's pages share. Each page reads and writes its own
 * sub-model here, and the creating step fills the summary model that the last page shows. Every
 * sub-model starts as an empty instance, so a page that reads one before any other page has
 * written it gets an object rather than null.
 */
using System.Collections.Generic;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>The data of the add-company wizard, shared by its pages.</summary>
    public class AddCompanyData : IAddCompanyData
    {
        public ServerDataModel DServerDataModel { get; set; } = new ServerDataModel();

        public ILogParametersModel DLogParametersModel { get; set; } = new LogParametersModel();

        public CompanyDataModel DCompanyDataModel { get; set; } = new CompanyDataModel();

        public BackupDataModel DBackupDataModel { get; set; } = new BackupDataModel();

        public CompanySummaryModel DCompanySummaryModel { get; set; } = new CompanySummaryModel();

        public LicenceRegistrationModel LicenceRegistrationModel { get; set; } = new LicenceRegistrationModel();

        public List<ISummaryModel> CompanyDataList { get; } = new List<ISummaryModel>();
    }
}
