using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using PrilaDex.Common.SQL.DAL;

namespace Accountancies.DAL
{
    /// <summary>
    /// The context the database upgrade runs in. With useAdministratorConnection the
    /// administrator's (SA) connection becomes the default connection of every context made
    /// until AccountanciesDbContext.ClearDefaultConnectionString, so the migrator's own contexts
    /// run with it too.
    /// </summary>
    public class MigrationAccountanciesDbContext : AccountanciesDbContext
    {
        public MigrationAccountanciesDbContext()
            : this(false)
        {
        }

        public MigrationAccountanciesDbContext(bool useAdministratorConnection)
            : base(SetDefault(useAdministratorConnection))
        {
        }

        private static string SetDefault(bool useAdministratorConnection)
        {
            if (useAdministratorConnection)
                DefaultConnectionString = ConnectionStringSupplier.SAConnectionString;
            return DefaultConnectionString ?? ConnectionStringSupplier.ConnectionString;
        }

        /// <summary>
        /// Applies every pending change of the model to the database of this context's
        /// connection.
        /// </summary>
        public void UpdateMigrations()
        {
            var configuration = new AccountanciesMigrationsConfiguration
            {
                TargetDatabase = new DbConnectionInfo(Database.Connection.ConnectionString, "System.Data.SqlClient")
            };
            new DbMigrator(configuration).Update();
        }
    }

    /// <summary>
    /// Automatic migrations of the program's tables; no column is dropped by them.
    /// </summary>
    internal sealed class AccountanciesMigrationsConfiguration : DbMigrationsConfiguration<AccountanciesDbContext>
    {
        public AccountanciesMigrationsConfiguration()
        {
            AutomaticMigrationsEnabled = true;
            AutomaticMigrationDataLossAllowed = false;
            ContextKey = "Accountancies.DAL.AccountanciesDbContext";
        }
    }
}
