/*
 * Converts configured databases into ICompanyInfo objects, hands them to an IConnectToCloudWizard
 * and returns the wizard's result. The agent wizard call is passed straight through. Each database
 * contributes its name, server, firm name and a two-part system version. Databases that also
 * implement IConfiguredDatabaseCompanyInfo add company details and a mapped status.
 */
using System.Collections.Generic;
using PrilaDex.Company.Interfaces;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects.Interfaces;

namespace PrilaDex.Company.ApplicationLayer.Services
{
    public class ConnectToCloudWizardCMN : IConnectToCloudWizardCMN
    {
        private IConnectToCloudWizard connectToCloudWizard;

        public ConnectToCloudWizardCMN(IConnectToCloudWizard connectToCloudWizard)
        {
            this.connectToCloudWizard = connectToCloudWizard;
        }

        public bool ShowConnectionWizzard(IEnumerable<IConfiguredDatabaseInfo> firmList)
        {
            var list = new List<ICompanyInfo>();
            // The whole sequence is converted before the wizard is shown, keeping input order.
            foreach (var firm in firmList)
            {
                var info = ConfiguredDatabaseInfoToCompanyInfo(firm);
                list.Add(info);
            }
            return connectToCloudWizard.ShowConnectionWizzard(list);
        }

        public bool ShowAgentConnectionWizzard()
        {
            return connectToCloudWizard.ShowAgentConnectionWizzard();
        }
        

        private ICompanyInfo ConfiguredDatabaseInfoToCompanyInfo(IConfiguredDatabaseInfo configuredDatabaseInfo)
        {
            var result = new CompanyInfo
            {
                DatabaseName = configuredDatabaseInfo.DatabaseName,
                ServerName = configuredDatabaseInfo.ServerName,
                CompanyName = configuredDatabaseInfo.FirmName,
                DatabaseVersion = configuredDatabaseInfo.SystemVersion.ToString(2)
            };
            if (configuredDatabaseInfo is IConfiguredDatabaseCompanyInfo companyInfo)
            {
                // When the richer interface is present, CompanyName set from FirmName above is
                // overwritten with the company-level name.
                result.CompanyFullName = companyInfo.CompanyFullName;
                result.CompanyNIP = companyInfo.CompanyNIP;
                result.CompanyName = companyInfo.CompanyName;
                result.ArchCompanyId = companyInfo.ArchCompanyId;
                // Archival maps to Readonly and Failure to Invalid. Statuses not listed leave
                // Status at its default, and plain IConfiguredDatabaseInfo entries never get a
                // Status at all.
                switch (companyInfo.DataBaseStatus)
                {
                    case DatabaseStatus.New:
                        result.Status = PrilaDex.Company.Interfaces.Services.CompanyStatus.New;
                        break;
                    case DatabaseStatus.Archival:
                        result.Status = PrilaDex.Company.Interfaces.Services.CompanyStatus.Readonly;
                        break;
                    case DatabaseStatus.Failure:
                        result.Status = PrilaDex.Company.Interfaces.Services.CompanyStatus.Invalid;
                        break;
                    case DatabaseStatus.OK:
                        result.Status = PrilaDex.Company.Interfaces.Services.CompanyStatus.Ok;
                        break;
                }
            }
            return result;
        }
    }
}
