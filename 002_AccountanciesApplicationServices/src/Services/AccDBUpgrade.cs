/*
 * Runs any pending migrations through a migration context, disposes that context, then clears the
 * accountancies context's default connection string.
 */
using Accountancies.DAL;
using Accountancies.Interfaces.Services;
namespace Accountancies.ApplicationServices.Services
{
  public class AccDBUpgrade : IAccDBUpgrade
  {
    public void RunMigration()
    {
      using (MigrationAccountanciesDbContext accountanciesDbContext = new MigrationAccountanciesDbContext(true))
        accountanciesDbContext.UpdateMigrations();
      AccountanciesDbContext.ClearDefaultConnectionString();
    }
  }
}
