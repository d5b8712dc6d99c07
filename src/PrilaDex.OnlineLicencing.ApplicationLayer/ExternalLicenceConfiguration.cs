using System.Collections.Generic;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using PrilaDex.OnlineLicencing.SQL.Infrastructure;

namespace PrilaDex.OnlineLicencing.ApplicationLayer
{
    /// <summary>
    /// Where a company takes its licences from: its own, or those of another company database of the
    /// multi-company list (the external licence). Only the choice is recorded; the licences themselves
    /// are checked where they are used, as before.
    /// </summary>
    public class ExternalLicenceConfiguration
    {
        public const string UseExternalLicenceKey = "OnlineLicencing.UseExternalLicence";
        public const string ExternalLicenceDatabaseKey = "OnlineLicencing.ExternalLicenceDatabase";

        private readonly IUserConfigurationService userConfigurationService;
        private readonly DatabaseConfigurationService databaseConfigurationService;
        private readonly IPowerToysValidator powerToysValidator;

        public ExternalLicenceConfiguration(IUserConfigurationService userConfigurationService,
            DatabaseConfigurationService databaseConfigurationService, IPowerToysValidator powerToysValidator)
        {
            this.userConfigurationService = userConfigurationService;
            this.databaseConfigurationService = databaseConfigurationService;
            this.powerToysValidator = powerToysValidator;
        }

        /// <summary>Records the choice; with the external licence, the unique name of the database whose licences are used.</summary>
        public void Save(bool useExternalLicence, MultiCompanyDatabaseRecord database)
        {
            databaseConfigurationService.SetValues(new Dictionary<string, string>
            {
                { UseExternalLicenceKey, useExternalLicence.ToString() },
                { ExternalLicenceDatabaseKey, useExternalLicence ? database.UniqueName : null },
            });
        }
    }
}
