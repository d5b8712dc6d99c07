/*
 * Builds the view model for switching licence source on one company database. The company's server
 * and credentials become connection strings. Those feed a SQL lock service and a database
 * configuration service, which join the user configuration and validator in an
 * ExternalLicenceConfiguration. The view model is created through DevExpress ViewModelSource. Two
 * private helpers supply the connection strings and a fixed database state.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Providers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.LockService.ApplicationLayer;
using PrilaDex.LockService.Infrastructure.DAL;
using PrilaDex.OnlineLicencing.ApplicationLayer;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.OnlineLicencing.Interfaces.Providers;
using PrilaDex.OnlineLicencing.SQL.ApplicationLayer.Adapters;
using PrilaDex.OnlineLicencing.SQL.ApplicationLayer.ViewModels;
using PrilaDex.OnlineLicencing.SQL.Infrastructure;
using System.Collections.Generic;
using System.Security;

namespace PrilaDex.Administration.ApplicationLayer
{
    public class SwitchLicenceManager
    {

        public static SwitchLicenceSourceViewModel SwitchLicenceSourceViewModel(IMultiCompanyDatabaseList multiCompanyDatabaseList,
            List<MultiCompanyDatabaseRecord> companyWithMultiLicence,
            IShowMessage showMessage,
            IUserConfigurationService userConfigurationService,
            IPowerToysValidator powerToysValidator,
            ICryptographyService cryptographyService,
            ICompanyInfo company)
        {

            // One provider instance serves both the lock manager and the database configuration
            // service, so both work on the same company database.
            var connectionStringProvider = new SwitchLicenseConnectionStringProvider(company);

            ILockService baseLockService = new LockServiceAdapter(new SqlLockService(
                new SqlLockManager(connectionStringProvider, null)));
           
            var databaseConfigurationService = new DatabaseConfigurationService(
                connectionStringProvider as IConnectionStringProvider,
                cryptographyService,
                new SwitchLicenceDatabaseStateProvider(),
                baseLockService);

            var externalLicenceConfiguration = new ExternalLicenceConfiguration(
                userConfigurationService,
                databaseConfigurationService,
                powerToysValidator);

            // ViewModelSource.Create takes the constructor call as an expression and returns a
            // generated POCO view model built with these arguments.
            return ViewModelSource.Create<SwitchLicenceSourceViewModel>(() =>
                new SwitchLicenceSourceViewModel(externalLicenceConfiguration,
                    multiCompanyDatabaseList,
                    companyWithMultiLicence,
                    showMessage));
        }

        /// <summary>
        /// Builds the admin and user connection strings once in the constructor and keeps them only
        /// as SecureString. The getters convert them back to plain strings on each read.
        /// </summary>
        private class SwitchLicenseConnectionStringProvider : IConnectionStringProvider, Database.Interfaces.IConnectionStringProvider
        {
            private readonly SecureString adminConnectionString;
            private readonly SecureString userConnectionString;
            public SwitchLicenseConnectionStringProvider(ICompanyInfo companyInfo)
            {
                // With a null companyInfo both fields stay null, and both getters then return null
                // through the ?. operator.
                if (companyInfo != null)
                {
                    // The plain password is inserted into the string and the result is converted
                    // back to SecureString. For example, server srv and database db give
                    // "Server=srv;Database=db;User Id=<admin>;Password=<pwd>;".
                    adminConnectionString = $"Server={companyInfo.ServerName};Database={companyInfo.DatabaseName};User Id={companyInfo.DbAdminName};Password={companyInfo.DbAdminPassword.ConvertToUnsecureString()};".ConvertToSecureString();
                    userConnectionString = $"Server={companyInfo.ServerName};Database={companyInfo.DatabaseName};User Id={companyInfo.DbUserName};Password={companyInfo.DbUserPassword.ConvertToUnsecureString()};".ConvertToSecureString();
                }
            }

            public string AdministrationConnectionString => adminConnectionString?.ConvertToUnsecureString();

            public string ConnectionString => userConnectionString?.ConvertToUnsecureString();           
        }

        /// <summary>
        /// Fixed state for licence switching: the database is always reported as open and
        /// processing, and neither event is raised here.
        /// </summary>
        private class SwitchLicenceDatabaseStateProvider : IDatabaseStateProvider
        {
            public bool IsDatabaseOpened => true;

            public bool DatabaseProcessing => true;

            public event System.EventHandler DatabaseClosed;
            public event System.EventHandler DatabaseOpened;
        }
    }
}
